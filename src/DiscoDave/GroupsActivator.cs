/*
 * Maps a name to a fixed set of GameObjects so one call activates or deactivates the whole set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DiscoDave
{
	public class GroupsActivator
	{
		private Dictionary<string, GameObject[]> _groups;

		public GroupsActivator() 
		{ 
			_groups = new Dictionary<string, GameObject[]>();
		}

		public void AddGroup(string groupName, params GameObject[] gameObjects)
		{
			// Dictionary.Add throws on a duplicate name.
			_groups.Add(groupName, gameObjects);
		}

		public void SetActive(string groupName, bool value)
		{
			// An unknown name throws KeyNotFoundException.
			foreach(GameObject g in _groups[groupName])
			{
				g.SetActive(value);
			}
		}
	}
}
