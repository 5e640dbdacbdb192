/*
 * Declares a snap-state value and an int event; the concrete subclass lets the event serialize in
 * the inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace DiscoDave
{
	public struct ScrollState
	{
		public bool Snapped{get;set;}
		public int SnappedItemIndex{get;set;}	
	}

	[Serializable]
	public class ScrollFocusEvent : UnityEvent<int>
	{

	}
}
