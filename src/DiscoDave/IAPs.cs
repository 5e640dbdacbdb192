/*
 * Declares every store product the game sells: an ad removal, a coin multiplier and one unlock per
 * purchasable character. Each product carries a short Id plus full Apple and Google store ids,
 * which are identical strings here. Every product is NonConsumable, so a purchase stays owned
 * rather than being used up. All is the list Main hands to ShopProducts when building the Shop,
 * and CharacterIAPs pairs the character products with GameCharacters entries by field. Adding a
 * product means declaring a field here, listing it in All, and adding a CharacterIAPs pair if it
 * unlocks a character.
 */
using FENBENOR.IAP;
using UnityEngine.Purchasing;

namespace DiscoDave
{
    public static class IAPs
    {
        /// <summary>
        /// Product whose ids are all empty. It is used by CharacterIAPs.Empty and is not listed in
        /// All, so it is not among the products Main hands to the Shop.
        /// </summary>
        public static ShopProduct Empty = new ShopProduct()
        {
            Id = string.Empty,
            AppleId = string.Empty,
            GoogleId = string.Empty,
            ProductType = ProductType.NonConsumable
        };
        /// <summary>
        /// Non-character product. It is listed in All but appears in no CharacterIAPs pair.
        /// </summary>
        public static ShopProduct AdRemoval = new ShopProduct()
        {
            Id = "adremoval",
            AppleId = "com.seldetra.discodave.adremoval",
            GoogleId = "com.seldetra.discodave.adremoval",
            ProductType = ProductType.NonConsumable
        };

        /// <summary>
        /// Second non-character product, also listed in All without a character pair.
        /// </summary>
        public static ShopProduct CoinMultiplier = new ShopProduct()
        {
            Id = "coinmultiplier",
            AppleId = "com.seldetra.discodave.coinmultiplier",
            GoogleId = "com.seldetra.discodave.coinmultiplier",
            ProductType = ProductType.NonConsumable
        };

        /// <summary>
        /// Character products follow one pattern: Id is the lowercase field name, and both store
        /// ids add the same dotted prefix to it. Wizzard below is the only product whose Id differs
        /// from its field name.
        /// </summary>
        public static ShopProduct AmazonWarrior = new ShopProduct()
        {
            Id = "amazonwarrior",
            AppleId = "com.seldetra.discodave.amazonwarrior",
            GoogleId = "com.seldetra.discodave.amazonwarrior",
            ProductType = ProductType.NonConsumable
        };
        public static ShopProduct Cleopatria = new ShopProduct()
        {
            Id = "cleopatria",
            AppleId = "com.seldetra.discodave.cleopatria",
            GoogleId = "com.seldetra.discodave.cleopatria",
            ProductType = ProductType.NonConsumable
        };
        public static ShopProduct CopterGupta = new ShopProduct()
        {
            Id = "coptergupta",
            AppleId = "com.seldetra.discodave.coptergupta",
            GoogleId = "com.seldetra.discodave.coptergupta",
            ProductType = ProductType.NonConsumable
        };
        public static ShopProduct Dafin = new ShopProduct()
        {
            Id = "dafin",
            AppleId = "com.seldetra.discodave.dafin",
            GoogleId = "com.seldetra.discodave.dafin",
            ProductType = ProductType.NonConsumable
        };
        public static ShopProduct Dino = new ShopProduct()
        {
            Id = "dino",
            AppleId = "com.seldetra.discodave.dino",
            GoogleId = "com.seldetra.discodave.dino",
            ProductType = ProductType.NonConsumable
        };
        public static ShopProduct Flamingo = new ShopProduct()
        {
            Id = "flamingo",
            AppleId = "com.seldetra.discodave.flamingo",
            GoogleId = "com.seldetra.discodave.flamingo",
            ProductType = ProductType.NonConsumable
        };
        public static ShopProduct FunkyFrank = new ShopProduct()
        {
            Id = "funkyfrank",
            AppleId = "com.seldetra.discodave.funkyfrank",
            GoogleId = "com.seldetra.discodave.funkyfrank",
            ProductType = ProductType.NonConsumable
        };
        public static ShopProduct Lion = new ShopProduct()
        {
            Id = "lion",
            AppleId = "com.seldetra.discodave.lion",
            GoogleId = "com.seldetra.discodave.lion",
            ProductType = ProductType.NonConsumable
        };
        public static ShopProduct MercurialFreddie = new ShopProduct()
        {
            Id = "mercurialfreddie",
            AppleId = "com.seldetra.discodave.mercurialfreddie",
            GoogleId = "com.seldetra.discodave.mercurialfreddie",
            ProductType = ProductType.NonConsumable
        };
        public static ShopProduct Penguin = new ShopProduct()
        {
            Id = "penguin",
            AppleId = "com.seldetra.discodave.penguin",
            GoogleId = "com.seldetra.discodave.penguin",
            ProductType = ProductType.NonConsumable
        };
        public static ShopProduct Picard = new ShopProduct()
        {
            Id = "picard",
            AppleId = "com.seldetra.discodave.picard",
            GoogleId = "com.seldetra.discodave.picard",
            ProductType = ProductType.NonConsumable
        };

        public static ShopProduct ProperLady = new ShopProduct()
        {
            Id = "properlady",
            AppleId = "com.seldetra.discodave.properlady",
            GoogleId = "com.seldetra.discodave.properlady",
            ProductType = ProductType.NonConsumable
        };
        public static ShopProduct PunkRockPenny = new ShopProduct()
        {
            Id = "punkrockpenny",
            AppleId = "com.seldetra.discodave.punkrockpenny",
            GoogleId = "com.seldetra.discodave.punkrockpenny",
            ProductType = ProductType.NonConsumable
        };
        public static ShopProduct Skeleton = new ShopProduct()
        {
            Id = "skeleton",
            AppleId = "com.seldetra.discodave.skeleton",
            GoogleId = "com.seldetra.discodave.skeleton",
            ProductType = ProductType.NonConsumable
        };
        public static ShopProduct Skrixell = new ShopProduct()
        {
            Id = "skrixell",
            AppleId = "com.seldetra.discodave.skrixell",
            GoogleId = "com.seldetra.discodave.skrixell",
            ProductType = ProductType.NonConsumable
        };
        public static ShopProduct TechnoViking = new ShopProduct()
        {
            Id = "technoviking",
            AppleId = "com.seldetra.discodave.technoviking",
            GoogleId = "com.seldetra.discodave.technoviking",
            ProductType = ProductType.NonConsumable
        };
        public static ShopProduct TinaTurntable = new ShopProduct()
        {
            Id = "tinaturntable",
            AppleId = "com.seldetra.discodave.tinaturntable",
            GoogleId = "com.seldetra.discodave.tinaturntable",
            ProductType = ProductType.NonConsumable
        };
        public static ShopProduct UndeadPunk = new ShopProduct()
        {
            Id = "undeadpunk",
            AppleId = "com.seldetra.discodave.undeadpunk",
            GoogleId = "com.seldetra.discodave.undeadpunk",
            ProductType = ProductType.NonConsumable
        };
        public static ShopProduct Witch = new ShopProduct()
        {
            Id = "witch",
            AppleId = "com.seldetra.discodave.witch",
            GoogleId = "com.seldetra.discodave.witch",
            ProductType = ProductType.NonConsumable
        };
        /// <summary>
        /// Id is wonkywizzard, not wizzard, so code that derives a product id from the field or
        /// character name would not find it. CharacterIAPs avoids this by referencing the field
        /// directly.
        /// </summary>
        public static ShopProduct Wizzard = new ShopProduct()
        {
            Id = "wonkywizzard",
            AppleId = "com.seldetra.discodave.wonkywizzard",
            GoogleId = "com.seldetra.discodave.wonkywizzard",
            ProductType = ProductType.NonConsumable
        };

        /// <summary>
        /// Twenty-two products: the two non-character products first, then the twenty character
        /// unlocks in alphabetical order of field name. All must stay below the fields, because
        /// static initializers run in text order and any field declared later would still hold its
        /// default value when read here.
        /// </summary>
        public static ShopProduct[] All = new ShopProduct[]{
            AdRemoval, CoinMultiplier,
            AmazonWarrior, Cleopatria, CopterGupta, Dafin, Dino, Flamingo, FunkyFrank, Lion, MercurialFreddie,
            Penguin, Picard, ProperLady, PunkRockPenny, Skeleton, Skrixell, TechnoViking, TinaTurntable, UndeadPunk,
            Witch, Wizzard 
        };

        /// <summary>
        /// Shared zero-length array that callers can use instead of allocating a new empty array
        /// each time.
        /// </summary>
        public static ShopProduct[] None = new ShopProduct[0];
    }
}
