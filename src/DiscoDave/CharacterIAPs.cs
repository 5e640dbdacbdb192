/*
 * Static table that links each purchasable character to its store product. Main passes it to
 * CharacterUnlocker together with the full character list.
 */
namespace DiscoDave
{
    public static class CharacterIAPs
    {
        /// <summary>
        /// Pairs the blank character with the blank product. It is not part of All.
        /// </summary>
        public static CharacterIAP Empty = new CharacterIAP(GameCharacters.Empty, IAPs.Empty);

        /// <summary>
        /// Holds twenty pairs, one for each character in GameCharacters.All except DiscoDave, which
        /// Main always unlocks in InitPlayerProfile instead. The order here differs from
        /// GameCharacters.All, so the two arrays do not line up by index. Pairs are matched by
        /// field, not by id text; for example, Wizzard maps to the product whose Id is
        /// wonkywizzard.
        /// </summary>
        public static CharacterIAP[] All = new CharacterIAP[] {
            new CharacterIAP(GameCharacters.AmazonWarrior,  IAPs.AmazonWarrior),
            new CharacterIAP(GameCharacters.Cleopatria,     IAPs.Cleopatria),
            new CharacterIAP(GameCharacters.CopterGupta,    IAPs.CopterGupta),
            new CharacterIAP(GameCharacters.Dafin,          IAPs.Dafin),
            new CharacterIAP(GameCharacters.Flamingo,       IAPs.Flamingo),
            new CharacterIAP(GameCharacters.FunkyFrank,     IAPs.FunkyFrank),
            new CharacterIAP(GameCharacters.Lion,           IAPs.Lion),
            new CharacterIAP(GameCharacters.MercurialFreddie,IAPs.MercurialFreddie),
            new CharacterIAP(GameCharacters.Picard,         IAPs.Picard),
            new CharacterIAP(GameCharacters.Dino,           IAPs.Dino),
            new CharacterIAP(GameCharacters.PunkRockPenny,  IAPs.PunkRockPenny),
            new CharacterIAP(GameCharacters.ProperLady,     IAPs.ProperLady),
            new CharacterIAP(GameCharacters.Penguin,        IAPs.Penguin),
            new CharacterIAP(GameCharacters.Skeleton,       IAPs.Skeleton),
            new CharacterIAP(GameCharacters.TinaTurntable,  IAPs.TinaTurntable),
            new CharacterIAP(GameCharacters.Wizzard,        IAPs.Wizzard),
            new CharacterIAP(GameCharacters.UndeadPunk,     IAPs.UndeadPunk),
            new CharacterIAP(GameCharacters.Witch,          IAPs.Witch),
            new CharacterIAP(GameCharacters.Skrixell,       IAPs.Skrixell),
            new CharacterIAP(GameCharacters.TechnoViking,   IAPs.TechnoViking)
        };

    }
}
