/*
 * Checks menu and store rules on objects built directly, without starting a session: free gifts,
 * the coin lottery, character unlocks, the shop's purchase and validation flow, ad network choice
 * and interstitial pacing, and how the profile reads stored prefs. Net and Store are test doubles:
 * Net reports Ready as ad availability and counts shows, and Store answers validation from its Got
 * and Valid flags and records confirmations, log lines and delivered products. The constructor
 * wires a Shop and a CharacterUnlocker to that Store and a new profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FENBENOR;
using FENBENOR.IAP;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace DiscoDave.Tests {
    public class MenuRuleTests : GameTest {
        class Net : IInterstitialAds, IVideoAds, IAds {
            public bool Ready;
            public int Shown;
            public bool HasAd() => Ready;
            public void ShowAd() => Shown++;
            /// <summary>
            /// Counts the show and calls done at once, so a rewarded video completes synchronously.
            /// </summary>
            public void ShowAd(Action done) { Shown++; done(); }
            public bool HasInterstitial() => Ready;
            public void ShowInterstitial() => Shown++;
            public bool HasRewardedVideo() => Ready;
            public void ShowRewardedVideo(Action done) => ShowAd(done);
        }

        class Store : IReceiptValidator, IPurchaseConsumer, FENBENOR.ILogger {
            public bool Got = true, Valid = true;
            public List<bool> Confirmed = new List<bool>();
            public List<string> Lines = new List<string>();
            public List<string> Bought = new List<string>();
            public void Validate(Product p, Action<ValidationStatus> done) => done(new ValidationStatus(p) { GotServerResponse = Got, ReceiptValid = Valid });
            public void Confirm(IStoreController c, Product p, bool valid) => Confirmed.Add(valid);
            public void Log(string line) => Lines.Add(line);
        }

        readonly PlayerProfile _profile = new PlayerProfile(GameCharacters.DiscoDave.Id);
        readonly Store _store = new Store();

        readonly Shop _shop;
        readonly CharacterUnlocker _unlocker;

        public MenuRuleTests() {
            _shop = new Shop(new ShopProducts(IAPs.All), _store, _store, new AndroidPurchaseRestorer(), _store);
            // Bought records every product the shop reports as purchased, including a repeat
            // report of an owned one.
            _shop.OnProductPurchased += _store.Bought.Add;
            _unlocker = new CharacterUnlocker(_shop, _profile, CharacterIAPs.All, GameCharacters.All);
        }

        [Fact]
        public void FreeGifterGivesTheFirstAtOnceInTensFrom20To90ThenWaitsTheInterval() {
            var gifter = new FreeGifter(_profile, TimeSpan.FromHours(1), 25, 98);
            Assert.True(gifter.GetGiftStatus().Available);
            // ConsumeFreeGift is called 300 times without waiting, and the distinct amounts seen
            // must be exactly 20, 30, 40, 50, 60, 70, 80 and 90.
            var coins = Enumerable.Range(0, 300).Select(_ => gifter.ConsumeFreeGift().Coins).Distinct().OrderBy(c => c);
            Assert.Equal(new[] { 20, 30, 40, 50, 60, 70, 80, 90 }, coins);
            var status = gifter.GetGiftStatus();
            Assert.False(status.Available);
            // After a gift is taken, the next one must be between 59 minutes and one hour away,
            // matching the interval passed in.
            Assert.InRange(status.UntilAvailable, TimeSpan.FromMinutes(59), TimeSpan.FromHours(1));
            // Setting the next gift one tick before DateTime.Now makes it available again.
            _profile.SetNextFreeGift(DateTime.Now.Ticks - 1);
            Assert.True(gifter.GetGiftStatus().Available);
        }

        [Fact]
        public void LotteryDrawsAnyButTheFirstCharacterAndCostsAHundredCoins() {
            _profile.Coins = 99;
            var details = _unlocker.GetLotteryUnlockDetails();
            Assert.False(details.EnoughCoinsForUnlock);
            // With 99 coins one more coin is reported as needed, so the lottery costs 100.
            Assert.Equal(1, details.RequiredCoinsForNextUnlock);
            _profile.Coins = 100;
            Assert.True(_unlocker.GetLotteryUnlockDetails().EnoughCoinsForUnlock);
            var drawn = Enumerable.Range(0, 500).Select(_ => _unlocker.UnlockRandom().Character).Distinct().ToList();
            // Five hundred draws must cover every character except the first in
            // GameCharacters.All, and no other.
            Assert.Equal(GameCharacters.All.Skip(1).OrderBy(c => c.Id), drawn.OrderBy(c => c.Id));
            // Drawing alone unlocks nothing; only CoinsUnlock does.
            Assert.Equal(0, _profile.GetUnlockedCharactersCount(GameCharacters.All));
            var draw = _unlocker.UnlockRandom();
            Assert.True(draw.IsNew);
            _unlocker.CoinsUnlock(draw);
            // Unlocking the draw takes the 100 coins, leaving 0.
            Assert.Equal(0, _profile.Coins);
            Assert.True(_profile.HasUnlockedCharacter(draw.Character.Id));
            _unlocker.CoinsUnlock(new LotteryExtraction { Character = GameCharacters.Empty });
            // A CoinsUnlock for GameCharacters.Empty must leave the balance at 0 without throwing.
            Assert.Equal(0, _profile.Coins);
        }

        [Fact]
        public void CharactersUnlockByTheirProductOrStoreOwnershipButNotByAnUnknownProduct() {
            _unlocker.IAPUnlock(IAPs.Lion.Id);
            _unlocker.IAPUnlock("unknown");
            // The Lion product unlocks exactly one character, and the unknown id unlocks none.
            Assert.Equal(1, _profile.GetUnlockedCharactersCount(GameCharacters.All));
            Assert.True(_unlocker.GetCharacterUnlockDetails(GameCharacters.Lion.Id).Unlocked);
            Assert.False(_unlocker.GetCharacterUnlockDetails(GameCharacters.Dino.Id).Unlocked);
            StandardPurchasingModule.AcceptPayments = true;
            _shop.Purchase(IAPs.Dino.Id);
            // With AcceptPayments on, buying the Dino product through the shop must unlock Dino,
            // since the unlocker was built on that same Shop.
            Assert.True(_unlocker.GetCharacterUnlockDetails(GameCharacters.Dino.Id).Unlocked);
        }

        [Fact]
        public void ShopIgnoresPurchasesBeforeInitialisationAndOfUnknownProducts() {
            StandardPurchasingModule.AcceptPayments = true;
            _shop.Purchase("unknown");
            // Initialising with a null controller and extensions leaves the shop uninitialised, as
            // the cancelled AdRemoval purchase below shows.
            _shop.OnInitialized(null, null);
            _shop.Purchase(IAPs.AdRemoval.Id);
            Assert.Contains("Product not found: unknown", _store.Lines);
            Assert.Contains("Buy cancelled. Shop not initialized.", _store.Lines);
            Assert.Empty(_store.Bought);
            var meta = _shop.GetMetaForProduct(IAPs.AdRemoval.Id);
            Assert.False(meta.AvailableToPurchase);
            // Without a controller the product's meta is not purchasable and its price reads "$0".
            Assert.Equal("$0", meta.CurrencyPrice);
        }

        [Fact]
        public void ShopReportsAnOwnedNonConsumableWithoutBuyingItAgain() {
            StandardPurchasingModule.AcceptPayments = true;
            _shop.Purchase(IAPs.AdRemoval.Id);
            _shop.Purchase(IAPs.AdRemoval.Id);
            // Buying AdRemoval twice reports both as bought, but only the first is validated and
            // confirmed; the second is logged as already owned.
            Assert.Equal(new[] { IAPs.AdRemoval.Id, IAPs.AdRemoval.Id }, _store.Bought);
            Assert.Single(_store.Confirmed);
            Assert.Contains("Product already owned adremoval", _store.Lines);
            Assert.True(_shop.GetMetaForProduct(IAPs.AdRemoval.Id).Owned);
        }

        [Theory]
        [InlineData(true, true, "True", 1)]
        [InlineData(true, false, "False", 0)]
        [InlineData(false, false, "", 0)]
        public void ShopConfirmsAnsweredValidationsAndDeliversOnlyValidOnes(bool got, bool valid, string confirmed, int bought) {
            _store.Got = got;
            _store.Valid = valid;
            StandardPurchasingModule.AcceptPayments = true;
            _shop.Purchase(IAPs.CoinMultiplier.Id);
            // Rows: an answered valid receipt is confirmed True and delivered; an answered invalid
            // one is confirmed False and not delivered; with no server response nothing is
            // confirmed or delivered.
            Assert.Equal(confirmed, string.Join(",", _store.Confirmed));
            Assert.Equal(bought, _store.Bought.Count);
        }

        [Fact]
        public void AdsPickANetworkWithAnAdElseTheEmptyOne() {
            Net none = new Net(), ready = new Net { Ready = true };
            // Only ready has an interstitial, and the rewarded list holds only none, which is
            // never ready.
            var ads = new Ads(new[] { none, ready, none }, new[] { none });
            for (int i = 0; i < 10; i++) {
                Assert.True(ads.HasInterstitial());
                ads.ShowInterstitial();
            }
            // All ten interstitials go to ready, none of them to the unready network listed before
            // it.
            Assert.Equal(10, ready.Shown);
            Assert.Equal(0, none.Shown);
            bool watched = false;
            Assert.False(ads.HasRewardedVideo());
            ads.ShowRewardedVideo(() => watched = true);
            // With no rewarded video available, done is never called and no network shows
            // anything.
            Assert.False(watched);
            Assert.Equal(0, none.Shown);
        }

        [Fact]
        public void InterstitialsCountEveryRequestEvenWithoutAnAd() {
            var net = new Net { Ready = true };
            var interstitials = new InterstitialAds(net, _profile, 3);
            for (int i = 1; i <= 6; i++) {
                net.Ready = i != 3;
                interstitials.ShowInterstitial();
            }
            // Six requests, with an ad ready on all but the third, must yield exactly one show, so
            // readiness alone does not decide when an ad appears.
            Assert.Equal(1, net.Shown);
        }

        [Fact]
        public void ProfileCountsAProductBoughtOnlyAtOneButACharacterUnlockedAtAnyValue() {
            PlayerPrefs.SetInt("Product.adremoval", 2);
            // A stored value of 2 for "Product.adremoval" does not count as bought.
            Assert.False(_profile.HasBoughtProduct(IAPs.AdRemoval.Id));
            PlayerPrefs.SetInt("Character." + GameCharacters.Lion.Id, 0);
            // Any stored value under the character's key, even 0, counts as unlocked.
            Assert.True(_profile.HasUnlockedCharacter(GameCharacters.Lion.Id));
        }
    }
}
