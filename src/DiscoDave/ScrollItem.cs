/*
 * Groups one character with its unlock details and UI wrapper.
 */
using FENBENOR;

namespace DiscoDave
{
    class ScrollItem
    {
        public CharacterData CharacterData;
        public CharacterUnlockDetails UnlockDetails;
        public UICharacterWrapper UICharacter;
    }
}
