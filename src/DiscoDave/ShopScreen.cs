/*
 * Shop screen for two in-app products. Every time it becomes visible it re-reads store data and
 * the profile, then for each product shows either a buy button or a purchased marker. While on the
 * stack it listens for purchases and refreshes when one of its two products is bought. Init wires
 * the buttons once.
 */
using UnityEngine;
using UnityEngine.UI;
using FENBENOR;
using FENBENOR.IAP;
using Atlas;
using System;

namespace DiscoDave
{
	public class ShopScreen : MonoBehaviour, IScreen
	{
		private const string LOCKED = "LOCKED";

		[SerializeField]
		private Text _message;
		
		[SerializeField]
		private Button _coinButton;
		
		[SerializeField]
		private Button _adsButton;

		[SerializeField]
		private GameObject _purchasedCoin;

		[SerializeField]
		private GameObject _purchasedAds;

		[SerializeField]
		private Button _restoreButton;

		[SerializeField]
		private GameObject _restoreArea;

		[Dependency]
		private ScreenStack _screenStack;

		[Dependency]
		private PlayerProfile _playerProfile;

		[Dependency]
		private Shop _shop;

		public void Init()
		{
			IOC.InjectDependeciesInto(this);

			_adsButton.onClick.AddListener(BuyAdsRemove);
			_coinButton.onClick.AddListener(BuyCoinMultiplier);
			_restoreButton.onClick.AddListener(RestorePurchases);
		}

		void OnProductPurchased(string productId)
		{
			if(productId == IAPs.AdRemoval.Id || 
			   											productId == IAPs.CoinMultiplier.Id)
			{
				BecameVisible();
			}
		}

		public void AddedToStack(ScreenParams paramz)
		{
			BecameVisible();
			// Must be paired with the unsubscribe in RemovedFromStack, or refreshes pile up.
			_shop.OnProductPurchased += OnProductPurchased;
		}

		private void ConfigureButton(Button button, GameObject alternativeMessage, ShopProductMeta meta)
		{
			// A product counts as bought if the profile records it or the store reports it owned.
			bool alreadyBought = _playerProfile.HasBoughtProduct(meta.ProductId) || meta.Owned;

			button.gameObject.SetActive(!alreadyBought);
			// The button is clickable only when unbought and purchasable; unavailable products
			// show LOCKED.
			button.interactable = !alreadyBought && meta.AvailableToPurchase;

			string priceMessage = meta.AvailableToPurchase ? meta.CurrencyPrice : LOCKED;
			button.GetComponentInChildren<Text>(true).text = priceMessage;

			alternativeMessage.gameObject.SetActive(alreadyBought);
		}

		private void ConfigureCoinMultiplier()
		{
			string productId = IAPs.CoinMultiplier.Id;
			ShopProductMeta meta = _shop.GetMetaForProduct(productId);
			
			ConfigureButton(_coinButton, _purchasedCoin, meta);
		}

		private void ConfigureRemoveAds()
		{
			string productId = IAPs.AdRemoval.Id;
			ShopProductMeta meta = _shop.GetMetaForProduct(productId);

			ConfigureButton(_adsButton, _purchasedAds, meta);
		}

		private void BuyAdsRemove()
		{
			_shop.Purchase(IAPs.AdRemoval.Id);
		}

		private void BuyCoinMultiplier()
		{
			_shop.Purchase(IAPs.CoinMultiplier.Id);
			
		}

		private void RestorePurchases()
		{
			_message.text = "RESTORING...";

			Action<bool> handler = ok => 
			{ 
				// Runs whenever the shop reports the restore result.
				_message.text = ok ? "RESTORED" : "COULD NOT RESTORE";
			};

			_shop.RestorePurchases(handler);
		}

		public void RemovedFromStack()
		{
			BecameHidden();
			_shop.OnProductPurchased -= OnProductPurchased;
		}

		public void BecameVisible()
		{
			gameObject.SetActive(true);

			ConfigureRemoveAds();
			ConfigureCoinMultiplier();
			ConfigureRestorePurchases();
			// Cleared on every refresh, including one caused by a purchase event.
			_message.text = String.Empty;
		}

		private void ConfigureRestorePurchases()
		{
			// The restore area is hidden each time the screen becomes visible.
			_restoreArea.SetActive(false);
		}

		public void BecameHidden()
		{
			gameObject.SetActive(false);
		}

		public void BackButtonHandler()
		{
			_screenStack.Pop();
		}
	}
}
