/*
 * Holds one playable character's display name, label text and prefab resource path. Equality
 * compares only Id, which the constructor copies from the name, so Description and PrefabPath play
 * no part in it.
 */
using System;

namespace DiscoDave
{
    public struct CharacterData : IEquatable<CharacterData>
    {

        public CharacterData(string name, string description, string prefabPath)
        {
            Id = name;
            Name = name;
            Description = description;
            PrefabPath = prefabPath;
        }

        public string Id { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public string PrefabPath { get; private set; }

        public bool Equals(CharacterData other)
        {
            return Id.Equals(other.Id);
        }
    }
}
