using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DiscoDave
{
	public struct ScrollLayoutParams
	{
		public float ItemSpacing{get;set;}
		public float ItemNormalScale{get;set;}
		public float ItemSnappedScale{get;set;}
	}

	/// <summary>
	/// Horizontal row of items dragged with the mouse; on release it slides to the nearest item,
	/// which is centred on this transform.
	/// </summary>
	public class SnappingScroll : MonoBehaviour
	{
		/// <summary>
		/// In items per second: sliding one item over takes 0.2 s.
		/// </summary>
		private const float SNAP_SPEED = 5f;

		private Transform[] _items;
		private ScrollLayoutParams _layout;
		private float _offset;
		private float _lastMouseX;
		private bool _snapped;
		private int _snappedIndex;

		public ScrollFocusEvent OnItemFocus{get;set;}

		/// <summary>
		/// Starts unsnapped at item 0, so the first Update snaps there and invokes OnItemFocus.
		/// </summary>
		public void Init(IEnumerable<GameObject> items, ScrollLayoutParams layout)
		{
			_items = items.Select(x => x.transform).ToArray();
			foreach (Transform item in _items)
			{
				item.SetParent(transform, false);
			}
			_layout = layout;
			_offset = 0f;
			_snapped = false;
			Layout();
		}

		public ScrollState GetState()
		{
			return new ScrollState() { Snapped = _snapped, SnappedItemIndex = _snappedIndex };
		}

		void Update()
		{
			float mouseX = Input.mousePosition.x;
			if (Input.GetMouseButton(0))
			{
				// A press without movement leaves the scroll snapped, so buttons still act on it.
				if (!Input.GetMouseButtonDown(0) && mouseX != _lastMouseX)
				{
					_offset += mouseX - _lastMouseX;
					_snapped = false;
				}
			}
			else if (!_snapped)
			{
				int index = Mathf.Clamp(Mathf.RoundToInt(-_offset / _layout.ItemSpacing), 0, _items.Length - 1);
				float target = -index * _layout.ItemSpacing;
				_offset = Mathf.MoveTowards(_offset, target, _layout.ItemSpacing * SNAP_SPEED * Time.unscaledDeltaTime);
				if (_offset == target)
				{
					_snapped = true;
					_snappedIndex = index;
					OnItemFocus.Invoke(index);
				}
			}
			_lastMouseX = mouseX;
			Layout();
		}

		private void Layout()
		{
			for (int i = 0; i < _items.Length; i++)
			{
				_items[i].localPosition = new Vector3(i * _layout.ItemSpacing + _offset, 0f, 0f);
				bool snappedItem = _snapped && i == _snappedIndex;
				_items[i].localScale = Vector3.one * (snappedItem ? _layout.ItemSnappedScale : _layout.ItemNormalScale);
			}
		}
	}
}
