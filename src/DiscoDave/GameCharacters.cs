/*
 * Static catalogue of every playable character. Each entry is built from a display name, an
 * uppercase label split across lines with a newline, and a resource path under Characters/. All
 * lists all 21 characters and is passed to both GameData and CharacterUnlocker, while
 * CharacterIAPs pairs every character except DiscoDave with a product. Because Id equals the
 * display name, renaming a character also changes its Id.
 */
namespace DiscoDave
{
    public static class GameCharacters
    {
        /// <summary>
        /// Blank entry with empty strings. It is paired with IAPs.Empty in CharacterIAPs.Empty and
        /// left out of All.
        /// </summary>
        public static CharacterData Empty = new CharacterData(string.Empty, string.Empty, string.Empty);

        /// <summary>
        /// Starting character. Main passes its Id to the PlayerProfile constructor and unlocks it
        /// on every start, and it has no entry in CharacterIAPs.
        /// </summary>
        public static CharacterData DiscoDave = new CharacterData("Disco Dave", "DISCO\nDAVE", "Characters/DiscoDave");
        public static CharacterData AmazonWarrior = new CharacterData("Grindy Gladiatrix", "GRINDY\nGLADIATRIX", "Characters/AmazonWarrior");
        public static CharacterData Cleopatria = new CharacterData("Cobra Cleo", "COBRA\nCLEO", "Characters/Cleopatria");
        public static CharacterData CopterGupta = new CharacterData("Copter Gupta", "COPTER\nGUPTA", "Characters/CopterGupta");
        public static CharacterData Dafin = new CharacterData("Dancy Daphne", "DANCY\nDAPHNE", "Characters/Dafin");
        public static CharacterData Dino = new CharacterData("Dynamite Dino", "DYNAMITE\nDINO", "Characters/Dino");
        public static CharacterData Flamingo = new CharacterData("Flamboyant Flamingo", "FLAMBOYANT\nFLAMINGO", "Characters/Flamingo");
        public static CharacterData FunkyFrank = new CharacterData("Funky Frank", "FUNKY\nFRANK", "Characters/FunkyFrank");
        public static CharacterData Lion = new CharacterData("Litefeet Leo", "LITEFEET\nLEO", "Characters/Lion");
        public static CharacterData MercurialFreddie = new CharacterData("Mercurial Freddie", "MERCURIAL\nFREDDIE", "Characters/MercurialFreddie");
        public static CharacterData Penguin = new CharacterData("Frosty Fahrenheit", "FROSTY\nFAHRENHEIT", "Characters/Penguin");
        public static CharacterData Picard = new CharacterData("Jolly Jean-Luc", "JOLLY\nJEAN-LUC", "Characters/Picard");
        public static CharacterData ProperLady = new CharacterData("Cherry Poppins", "CHERRY\nPOPPINS", "Characters/ProperLady");
        public static CharacterData PunkRockPenny = new CharacterData("Pogo Penny", "POGO\nPENNY", "Characters/PunkRockPenny");
        public static CharacterData Skeleton = new CharacterData("Skillful Skellington", "SKILLFUL\nSKELLINGTON", "Characters/Skeleton");
        /// <summary>
        /// The name is a single word, so the label has no newline: Skrixell becomes SKRIXELL.
        /// </summary>
        public static CharacterData Skrixell = new CharacterData("Skrixell", "SKRIXELL", "Characters/Skrixell");
        public static CharacterData TechnoViking = new CharacterData("Techno Viking", "TECHNO\nVIKING", "Characters/TechnoViking");
        public static CharacterData TinaTurntable = new CharacterData("Tina Turntable", "TINA\nTURNTABLE", "Characters/TinaTurntable");
        public static CharacterData UndeadPunk = new CharacterData("Anarchy Abercrombie", "ANARCHY\nABERCROMBIE", "Characters/UndeadPunk");
        public static CharacterData Witch = new CharacterData("Waltzy Witch", "WALTZY\nWITCH", "Characters/Witch");
        /// <summary>
        /// The field name and path use the Wizzard spelling while the display name uses Wizard; the
        /// Id follows the display name.
        /// </summary>
        public static CharacterData Wizzard = new CharacterData("Wonky Wizard", "WONKY\nWIZARD", "Characters/Wizzard");

        /// <summary>
        /// Static initializers run in text order, so All must stay below the character fields;
        /// moved above them, it would copy default structs whose strings are null. The entries are
        /// struct copies, so reassigning a field later does not change All. It holds 21 entries,
        /// with DiscoDave first.
        /// </summary>
        public static CharacterData[] All = new CharacterData[] {
                DiscoDave,
                AmazonWarrior,
                Lion,
                CopterGupta,
                Cleopatria,
                Picard,
                Dafin,
                Dino,
                FunkyFrank,
                PunkRockPenny,
                Flamingo,
                MercurialFreddie,
                ProperLady,
                Penguin,
                Skeleton,
                TinaTurntable,
                Wizzard,
                UndeadPunk,
                Witch,
                Skrixell,
                TechnoViking
            };
    }
}
