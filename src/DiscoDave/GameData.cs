/*
 * Builds playable characters: it finds a CharacterData by id, loads its prefab from Resources,
 * instantiates it beside a copy of the holder prefab, and hands the holder's Character component
 * the model's root and four limb transforms.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace DiscoDave {
    public class GameData {
        const string LEFT_ARM = "LeftArm";
        const string RIGHT_ARM = "RightArm";
        const string LEFT_LEG = "LeftLeg";
        const string RIGHT_LEG = "RightLeg";

        IEnumerable<CharacterData> _allCharacters;
        Character _characterHolderPrefab;

        public GameData(
            IEnumerable<CharacterData> allCharacters,
            Character characterPrefab
        ) {
            _allCharacters = allCharacters;
            _characterHolderPrefab = characterPrefab;
        }

        public GameObject PrefabForCharacter(CharacterData character) {
            string prefabPath = character.PrefabPath;
            // The as cast yields null if the path loads nothing or loads an asset that is not a
            // GameObject.
            return Resources.Load(prefabPath) as GameObject;
        }

        public Character BuildCharacter(string characterId) {
            // The first entry with a matching Id wins; an unknown id gives null.
            var charData = _allCharacters.FirstOrDefault(x => x.Id.Equals(characterId));
            return BuildCharacter(charData);
        }

        public Character BuildCharacter(CharacterData data) {
            GameObject prefab = PrefabForCharacter(data);
            GameObject characterGo = UnityEngine.Object.Instantiate(prefab);

            // The holder is a separate instance; the model is not parented to it here.
            GameObject holder = UnityEngine.Object.Instantiate(_characterHolderPrefab.gameObject);
            Character character = holder.GetComponent<Character>();

            Transform trans = characterGo.transform;

            // bind body parts
            Transform leftArm = trans.Find(LEFT_ARM);
            Transform rightArm = trans.Find(RIGHT_ARM);
            Transform leftLeg = trans.Find(LEFT_LEG);
            Transform rightLeg = trans.Find(RIGHT_LEG);

            // update character with body parts
            character.Init(trans, leftArm, rightArm, leftLeg, rightLeg);

            return character;
        }
    }
}
