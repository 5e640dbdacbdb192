/*
 * Shows every character from GameCharacters.All in a snapping carousel, with its name and a button
 * that starts a game, buys the character through the shop, or reads LOCKED. Init injects
 * dependencies and wires the focus listener once. On the first visit AddedToStack builds the
 * carousel items. On every visit it refreshes each item's unlock details, lays the carousel out
 * from the screen height and subscribes to shop purchases. Focus changes and purchases both end in
 * OnItemFocus to rewrite the texts, and ButtonHandler acts on the snapped item by the same
 * GetButtonAction rule.
 */
using FENBENOR.IAP;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DiscoDave
{
	public class CharacterIAPScreen : MonoBehaviour, FENBENOR.IScreen
	{
		[SerializeField] private GameObject _snappingScrollPanel;
		[SerializeField] private SnappingScroll _snappingScroll;
		[SerializeField] private UICharacterWrapper _characterItemComponentPrefab;
		[SerializeField] private Text _characterNameText;
		[SerializeField] private Text _buttonText;
		[SerializeField] private Text _collectionInfoText;

		[Atlas.Dependency] private FENBENOR.ScreenStack _screenStack;
		[Atlas.Dependency] private FENBENOR.IAP.Shop _shop;
		[Atlas.Dependency] private CharacterUnlocker _characterUnlocker;
		[Atlas.Dependency] private PlayerProfile _playerProfile;

		/// <summary>
		/// Index i matches GameCharacters.All[i] and the carousel's item index, which OnItemFocus
		/// and ButtonHandler rely on.
		/// </summary>
		private ScrollItem[] _scrollItems;
		private ScrollFocusEvent _onItemFocus;

		private ShopPurchaseHandler _shopPurchaseHandler;

		public void Init() {
			IOC.InjectDependeciesInto(this);
			_shopPurchaseHandler = OnCharacterPurchased;
			_onItemFocus = new ScrollFocusEvent();
			_onItemFocus.AddListener(OnItemFocus);
		}
		/// <summary>
		/// Pairs a fresh instance of the character prefab, loaded from Resources by PrefabPath,
		/// with a fresh copy of the wrapper prefab. UnlockDetails stays unset until
		/// UpdateDataForScrollItem runs.
		/// </summary>
		private ScrollItem BuildScrollItem(CharacterData characterData) {
			GameObject characterPrefab = Resources.Load(characterData.PrefabPath) as GameObject;
			GameObject characterGo = Instantiate(characterPrefab);

			GameObject wrapperGo = Instantiate(_characterItemComponentPrefab.gameObject);
			UICharacterWrapper wrapper = wrapperGo.GetComponent<UICharacterWrapper>();
			wrapper.Init(characterGo);

			return new ScrollItem() {
				CharacterData = characterData,
				UICharacter = wrapper
			};
		}
		private void UpdateDataForScrollItem(ScrollItem item) {
			item.UnlockDetails = _characterUnlocker.GetCharacterUnlockDetails(item.CharacterData.Id);
		}
		private void UpdateUIForScrollItem(ScrollItem item) {
			bool unlocked = item.UnlockDetails.Unlocked;
			item.UICharacter.SetAvailable(unlocked);
		}
		private ScrollItem[] BuildScrollItems() {
			ScrollItem[] items = new ScrollItem[GameCharacters.All.Length];

			for (int i = 0; i < GameCharacters.All.Length; ++i)
				items[i] = BuildScrollItem(GameCharacters.All[i]);

			return items;
		}
		/// <summary>
		/// Reads UnlockDetails, so UpdateItems must have run first. For example, 3 unlocked out of
		/// 10 gives the label "UNLOCKED: 3/10".
		/// </summary>
		private int GetUnlockedCharactersCount(ScrollItem[] characters) {
			int result = 0;

			for (int i = 0; i < characters.Length; ++i)
				result += characters[i].UnlockDetails.Unlocked ? 1 : 0;

			return result;
		}

		public void AddedToStack(FENBENOR.ScreenParams paramz) {
			BecameVisible();

			// Items are built only on the first visit; later visits reuse them and only refresh
			// their data.
			_scrollItems = _scrollItems != null ? _scrollItems : BuildScrollItems();

			UpdateItems();

			int unlockedCharactersCount = GetUnlockedCharactersCount(_scrollItems);
			_collectionInfoText.text = string.Format("UNLOCKED: {0}/{1}", unlockedCharactersCount, _scrollItems.Length);

			var itemGameObjects = _scrollItems.Select(x => x.UICharacter.gameObject);
			// Integer arithmetic on Screen.height. At 960 pixels high, spacing is 200, normal
			// scale 120 and snapped scale 240, so the snapped item is twice the normal size.
			ScrollLayoutParams layoutParams = new ScrollLayoutParams() {
				ItemSpacing = Screen.height * 100 / 480,
				ItemNormalScale = Screen.height * 100 / 800,
				ItemSnappedScale = Screen.height * 200 / 800 
			};

			_snappingScroll.Init(itemGameObjects, layoutParams);
			_snappingScroll.OnItemFocus = _onItemFocus;

			_shop.OnProductPurchased += _shopPurchaseHandler;
		}

		public void RemovedFromStack() {
			BecameHidden();

			_shop.OnProductPurchased -= OnCharacterPurchased;
		}
		
		private void ShowSnappingScroll() { _snappingScrollPanel.SetActive(true); }
		private void HideSnappingScroll() { _snappingScrollPanel.SetActive(false); }

		/// <summary>
		/// Unlocked wins: an unlocked character always gets Play. A locked one gets Buy only when
		/// its product meta says it is available to purchase, and Locked otherwise.
		/// </summary>
		private ButtonAction GetButtonAction(CharacterUnlockDetails unlockDetails) {
			ShopProductMeta meta = unlockDetails.Meta;
			bool available = meta.AvailableToPurchase;

			return unlockDetails.Unlocked ? ButtonAction.Play : available ? ButtonAction.Buy : ButtonAction.Locked;
		}

		private void OnItemFocus(int itemIndex) {

			var item = _scrollItems[itemIndex];
			_characterNameText.text = item.CharacterData.Description;

			var meta = item.UnlockDetails.Meta;
			ButtonAction action = GetButtonAction(item.UnlockDetails);
			string buttonText = action == ButtonAction.Play ? "PLAY" : action == ButtonAction.Buy ? meta.CurrencyPrice : "LOCKED";
			_buttonText.text = buttonText;
		}

		public void ButtonHandler() {
			ScrollState state = _snappingScroll.GetState();
			// Presses while the carousel is still moving are ignored, so the action always belongs
			// to the snapped item.
			if (!state.Snapped)
				return;

			ScrollItem currentItem = _scrollItems[state.SnappedItemIndex];
			ButtonAction action = GetButtonAction(currentItem.UnlockDetails);

			// Locked has no case, so pressing on a locked character does nothing.
			switch (action) {
				case ButtonAction.Play:
					StartGame(currentItem.CharacterData.Id);
					break;
				case ButtonAction.Buy:
					_shop.Purchase(currentItem.UnlockDetails.Product.Id);
					break;
			}
		}

		public void BackButtonHandler() { _screenStack.Pop(); }

		/// <summary>
		/// PopUntil removes the screens above Scene before Gameplay is pushed.
		/// </summary>
		private void StartGame(string characterId) {
			_playerProfile.SelectedCharacterId = characterId;
			_screenStack.PopUntil(Screens.Scene);
			_screenStack.Push(Screens.Gameplay);
		}
		/// <summary>
		/// Unlocks through the unlocker first, then refreshes every item and the button text. This
		/// lets the focused character switch from its price to PLAY without being refocused.
		/// </summary>
		private void OnCharacterPurchased(string productId) {
			_characterUnlocker.IAPUnlock(productId);
			UpdateItems();
			UpdateTextOnButton();
		}
		private void UpdateTextOnButton() {
			ScrollState state = _snappingScroll.GetState();
			OnItemFocus(state.SnappedItemIndex);
		}
		private void UpdateItems() {
			foreach (var item in _scrollItems) {
				UpdateDataForScrollItem(item);
				UpdateUIForScrollItem(item);
			}
		}

		public void BecameHidden() {
			HideSnappingScroll();
			gameObject.SetActive(false);
		}

		public void BecameVisible() {
			ShowSnappingScroll();
			gameObject.SetActive(true);
		}

		private enum ButtonAction {
			Play, Buy, Locked
		}
	}
}
