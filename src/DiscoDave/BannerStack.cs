/*
 * Keeps a vertical stack of banners under this object's RectTransform. Each add clones the prefab
 * inactive, appends it and recomputes every banner's position so the block stays centred on this
 * rect's height. ShowBanners later activates them all and can slide them in one after another, and
 * ShowBannersAnimDuration says how long that takes. Awake must have run before the first add,
 * because layout reads the cached RectTransform.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace DiscoDave
{
	[RequireComponent(typeof (RectTransform))]
	public class BannerStack : MonoBehaviour
	{
		[SerializeField]
		private StackableBanner _bannerPrefab;

		[SerializeField]
		private int _spacing;

		private RectTransform _rectTransform;

		[SerializeField]
		private int _maxBanners = 3;

		[SerializeField]
		private float _animDuration = 0.3f;

		[SerializeField]
		private float _animDelay = 0.1f;

		/// <summary>
		/// Order here is bottom-to-top layout order: index 0 is placed first and gets the smallest
		/// y.
		/// </summary>
		private List<StackableBanner> _banners = new List<StackableBanner>();
		
		
		void Awake()
		{
			_rectTransform = GetComponent<RectTransform>();
		}

		public void AddBanner(string text)
		{
			InnerAddBanner(text, null, null, null);
		}

		public void AddBanner(string text, Sprite buttonIcon, Action<StackableBanner> buttonAction)
		{
			InnerAddBanner(text, buttonIcon, null, buttonAction);
		}

		public void AddBanner(string text, string buttonText, Action<StackableBanner> buttonAction)
		{
			InnerAddBanner(text, null, buttonText, buttonAction);
		}

		/// <summary>
		/// All three public overloads funnel here; the unused icon or text argument is passed as
		/// null.
		/// </summary>
		void InnerAddBanner(string text, Sprite icon, string iconText, Action<StackableBanner> callback)
		{
			// Adds past the cap are dropped with a warning, not queued.
			if(_banners.Count >= _maxBanners) 
			{
				Debug.LogWarning("Trying to add to many banners, limit is: " + _maxBanners);
				return;
			}
				
			StackableBanner instance = Instantiate(_bannerPrefab);
			instance.SetParams(text, icon, iconText, callback);
			instance.transform.SetParent(this.transform, false);
			// New banners stay hidden until ShowBanners activates them.
			instance.gameObject.SetActive(false);
			_banners.Add(instance);
			LayoutBanners();
		}

		void LayoutBanners()
		{
			Vector2 pos = new Vector2(0,0);
			float height = _rectTransform.rect.height;
			float width = _rectTransform.rect.width;

			// Example: rect height 300, two 50-high banners, spacing 10 gives a total of 110 and a
			// start of 95; the first centre lands at 120, the second at 95+50+10+25 = 180.
			float startBannerOffset = (height/2) - (GetBannersHeight()/2);

			pos.x = 0;
			pos.y += startBannerOffset;
			for(int i = 0; i < _banners.Count; i++)
			{
				StackableBanner banner = _banners[i];
				RectTransform rect = banner.GetComponent<RectTransform>();

				// Spacing goes only between banners, not before the first.
				pos.y += i > 0 ? _spacing : 0;

				pos.y += rect.rect.height/2;
				rect.anchoredPosition = pos;
				pos.y += rect.rect.height/2;
			}
		}

		float GetBannersHeight()
		{
			float height = 0;

			for(int i = 0; i < _banners.Count; i++)
			{
				height += _banners[i].GetComponent<RectTransform>().rect.height;	
			}

			// With no banners (Count - 1) is negative; Max clamps the spacing term to 0.
			height += Mathf.Max(0, (_banners.Count - 1)*_spacing);

			return height;
		}

		void RemoveBanner(StackableBanner banner)
		{
			if(banner != null)
			{
				_banners.Remove(banner);
				Destroy(banner.gameObject);
			}	
		}

		public void ShowBanners(bool animateSlide)
		{
			for(int i = 0; i < _banners.Count; i++)
			{
				RectTransform rect = _banners[i].GetComponent<RectTransform>();

				// The laid-out position is saved before the slide offset so the tween can return
				// to it.
				Vector2 originalPos = new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y);

				rect.gameObject.SetActive(true);
				if(animateSlide)
				{	
					
					// Each banner starts one full width to the left and tweens back, delayed by
					// its index times _animDelay so they arrive in turn.
					rect.anchoredPosition -= new Vector2(rect.rect.width, 0);

					rect.DOAnchorPosX(originalPos.x, _animDuration).SetDelay(i * _animDelay);
				}
			}	
		}

		/// <summary>
		/// Last banner's delay plus one tween, e.g. 3 banners: 2 × 0.1 + 0.3 = 0.5 s.
		/// </summary>
		public float ShowBannersAnimDuration()
		{
			return (_banners.Count - 1)*_animDelay + _animDuration;
		}

		/// <summary>
		/// The list is emptied at once, even though Unity removes destroyed objects only at the end
		/// of the frame.
		/// </summary>
		public void Clear()
		{
			foreach(StackableBanner banner in _banners)
			{
				Destroy(banner.gameObject);
			}

			_banners.Clear();
		}
	}
}
