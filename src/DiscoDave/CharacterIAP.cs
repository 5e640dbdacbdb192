/*
 * Pairs a character with its store product. Both fields are public and can be reassigned after
 * construction.
 */
using FENBENOR.IAP;
using UnityEngine.Purchasing;

namespace DiscoDave
{
    public struct CharacterIAP
    {
        public CharacterData CharacterData;
        public ShopProduct ShopProduct;

        public CharacterIAP(CharacterData data, ShopProduct shopProduct)
        {
            CharacterData = data;
            ShopProduct = shopProduct;
        }
    }
}
