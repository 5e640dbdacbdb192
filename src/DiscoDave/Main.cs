/*
 * Unity component that builds the whole game at startup and then handles suspension and the back
 * key. Awake creates an IoC container and registers services into it one by one, with each Init
 * step resolving what earlier steps registered, so the call order there is a dependency order. The
 * build config, read early, switches analytics, cheats and profile wiping, and supplies the ad,
 * gift, reward and rate-us thresholds. At runtime, pause, focus loss and the back key all route
 * through Suspend, which saves the profile and pushes the Pause screen over gameplay. A purchase
 * handler set up last updates the profile, unlocks characters and logs revenue.
 */
using Atlas;
using FENBENOR;
using FENBENOR.IAP;
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

namespace DiscoDave
{
    public class Main : MonoBehaviour
    {
        /// <summary>
        /// Identifiers passed to the leaderboard, rate-us and ad provider setups below.
        /// </summary>
        private string leaderboardID = "LEADERBOARD_ID";
        private string rateUsURL = "market://details?id=com.seldetra.discodave";
        private string adColonyAppId = "ADCOLONY_APP_ID";
        private string adColonyZoneId = "ADCOLONY_ZONE_ID";
        private string vungleAppId = "VUNGLE_APP_ID";
        private string vungleReportingApiId = "VUNGLE_REPORTING_API_ID";

        /// <summary>
        /// Android implementations of the purchase, restore and leaderboard services. They are
        /// created with the component and passed into Shop and Leaderboards during Awake.
        /// </summary>
        private IPurchaseConsumer PurchaseConsumer = new AndroidPurchaseConsumer();
        private IPurchaseRestorer PurchaseRestorer = new AndroidPurchaseRestorer();
        private ILeaderboardsAPI leaderboardsAPI = new AndroidLeaderboarsAPI();
        /// <summary>
        /// Static, so one logger and one IAds are shared by every Main instance; Ads is assigned in
        /// InitAdProviders.
        /// </summary>
        private static FENBENOR.ILogger logger = new ConsoleLogger();
        private static IAds Ads;

        /// <summary>
        /// Scene references assigned in the Inspector. Each panel is registered with its ScreenId
        /// in InitScreenStack.
        /// </summary>
        [SerializeField]
        MainMenuScreen _mainMenuPanel;
        [SerializeField]
        GameplayScreen _gameplayPanel;
        [SerializeField]
        PauseScreen _pausePanel;
        [SerializeField]
        GameOverScreen _gameOverPanel;
        [SerializeField]
        CharacterIAPScreen _characterSelectionScreen;
        [SerializeField]
        CharacterUnlockScreen _loterryPanel;
        [SerializeField]
        ShopScreen _shopPanel;
        [SerializeField]
        GiftScreen _giftPanel;
        [SerializeField]
        CheatsScreen _cheatsPanel;
        [SerializeField]
        RewardedVideoScreen _rewardedVideoPanel;
        [SerializeField]
        TutorialControlsScreen _tutorialControlsPanel;
        [SerializeField]
        TutorialColorsScreen _turorialColorsPanel;
        [SerializeField]
        TutorialCombosScreen _tutorialCombosPanel;

        /// <summary>
        /// _boardPrefab is instantiated once in InitGame. _characterPrefab is never instantiated
        /// here; only its Character component is handed to GameData. _sceneParent is wrapped as the
        /// Scene screen.
        /// </summary>
        [SerializeField]
        GameObject _boardPrefab;
        [SerializeField]
        GameObject _characterPrefab;
        [SerializeField]
        GameObject _sceneParent;

        [SerializeField]
        DiscoAudio _discoAudio;
        [SerializeField]
        FPSCounter _fpsCounter;

        /// <summary>
        /// Chosen in the Inspector and turned into _buildConfig by BuildConfigChooser before any
        /// step that reads config.
        /// </summary>
        [SerializeField]
        BuildConfigType _buildConfigType;

        /// <summary>
        /// Set during Awake and kept for the suspend, quit, back-key and purchase handlers at
        /// runtime.
        /// </summary>
        PlayerProfile _playerProfile;
        ScreenStack _screenStack;
        NavigationAnalytics _navigationAnalytics;
        BuildConfig _buildConfig;
        Game _game;

        void Awake()
        {
            // Keeps this object alive across scene loads; InitCoroutines builds Coroutines on it.
            DontDestroyOnLoad(gameObject);
            // The container must exist before any Register or Resolve call below.
            InitAtlas();
            InitAppSettings();

            // The order matters. Config comes before analytics and every config read, and
            // analytics before the screen stack, which resolves IAnalytics. Coroutines come before
            // the game and the stack, and the shop before the unlocker. Ads come before rewarded
            // videos and interstitials, the profile before every step that takes _playerProfile,
            // and audio before the game and the music.
            InitGameConfig();
            InitAnalytics();
            InitCoroutines();
            InitShop();
            InitAdProviders();
            InitLeaderboards();
            InitPlayerProfile();
            InitGameData();
            InitAudio();
            InitGame();
            // The screen stack is built after the game, so InitTutorial, called next, can use both
            // _game and _screenStack.
            InitScreenStack();

            InitTutorial();
            InitCharacterUnlocker();
            InitFreeGifter();
            InitRewardedVideos();
            InitRateUs();
            InitInterstitials();
            InitFPSCounter();
            // Screens are initialised and the first screens pushed only after all the services
            // above are registered.
            InitScreens();
            InitCheatsStatus();

            // Purchase handling is hooked up last, once the Shop, the unlocker and analytics
            // exist.
            MonitorPurchases();
            PlayMusic();
        }

        private void InitRewardedVideos()
        {
            IAds ads = AtlasExtensions.Resolve<IAds>();
            // The number of coins a rewarded video grants comes from the build config.
            var rewardedVideos = new RewardedVideos(ads, _playerProfile, _buildConfig.RewardedVideoCoins);
            AtlasExtensions.RegisterSingleton<RewardedVideos>(rewardedVideos);
        }

        private void InitFPSCounter()
        {
            AtlasExtensions.RegisterSingleton<FPSCounter>(_fpsCounter);
        }

        private void InitCheatsStatus()
        {
            _gameOverPanel.ChangeCheatsVisibility(_buildConfig.EnableCheats);
        }


        /// <summary>
        /// Needs _screenStack and the registered IAnalytics, so it is called at the end of
        /// InitScreenStack. OnApplicationQuit asks the tracker built here to log the session.
        /// </summary>
        private void MonitorScreenStack()
        {
            IAnalytics analytics = AtlasExtensions.Resolve<IAnalytics>();
            _navigationAnalytics = new NavigationAnalytics(_screenStack, analytics);
        }

        private void InitGameConfig()
        {
            _buildConfig = BuildConfigChooser.Config(_buildConfigType);
        }

        private void InitInterstitials()
        {
            IAds ads = AtlasExtensions.Resolve<IAds>();
            // Interstitials share the same IAds instance as rewarded videos; the skip count comes
            // from config.
            AtlasExtensions.RegisterSingleton<InterstitialAds>(new InterstitialAds(ads, _playerProfile, _buildConfig.InterstitialSkips));
        }

        private void PlayMusic()
        {
            var audio = AtlasExtensions.Resolve<DiscoAudio>();
            audio.PlayMenuMusic();
        }

        private void InitAppSettings()
        {
            // Keeps the screen from dimming during play, and stops the app from running while it
            // is in the background.
            UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
            Application.runInBackground = false;
        }

        private void MonitorPurchases()
        {
            var shop = AtlasExtensions.Resolve<Shop>();
            var characterUnlocker = AtlasExtensions.Resolve<CharacterUnlocker>();
            // The as cast gives null when EmptyAnalytics was registered. That happens only when
            // EnableAnalytics is false, which is the same flag logPurchase checks before using the
            // value.
            var unityAnalytics = AtlasExtensions.Resolve<IAnalytics>() as UnityAnalytics;

            Action<string> logPurchase = (productId) =>
            {
                if (_buildConfig.EnableAnalytics)
                {
                    // The amount and currency code come from the Shop's metadata for that product
                    // id.
                    var meta = shop.GetMetaForProduct(productId);
                    unityAnalytics.LogTransaction(productId, meta.CurrencyAmount, meta.CurrencyCode);
                }
            };

            shop.OnProductPurchased += (productId) =>
            {
                // The profile records the purchase before the unlocker runs, and logging comes
                // last, so an exception while logging cannot undo the unlock.
                _playerProfile.BoughtProduct(productId);
                characterUnlocker.IAPUnlock(productId);

                logPurchase(productId);
            };
        }

        void OnApplicationQuit()
        {
            // Saves progress first, then logs the session through the tracker built in
            // MonitorScreenStack.
            _playerProfile.Save();
            _navigationAnalytics.LogSession();
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Losing focus counts as suspending; regaining focus does nothing.
        /// </summary>
        void OnApplicationFocus(bool focused)
        {
            HandleSuspension(!focused);
        }

        /// <summary>
        /// If both this and OnApplicationFocus fire for one suspension, Suspend runs twice.
        /// </summary>
        void OnApplicationPause(bool paused)
        {
            HandleSuspension(paused);
        }

        void HandleSuspension(bool suspending)
        {
            if (suspending)
            {
                Suspend();
            }
        }

        void Suspend()
        {
            _playerProfile.Save();

            // The Pause check comes before the Gameplay check, so the Pause pushed in this call is
            // not also cancelled in it. For example, with Gameplay on top, the first call pushes
            // Pause, and a second call finds Pause on top and only calls CancelResuming.
            var topScreen = _screenStack.Top();
            if (topScreen.Id.Equals(Screens.Pause))
            {
                var pauseScreen = topScreen.Screen as PauseScreen;
                pauseScreen.CancelResuming();
            }
            if (topScreen.Id.Equals(Screens.Gameplay))
            {
                _screenStack.Push(Screens.Pause);
            }
        }

        private void InitRateUs()
        {
            RateUs rateUs = new RateUs(rateUsURL);
            // The rate-us wrapper gets the profile and the minimum score from config.
            AtlasExtensions.RegisterSingleton<DiscoRateUs>(new DiscoRateUs(rateUs, _playerProfile, _buildConfig.RateUsMinScore));
        }

        private void InitAnalytics()
        {
            string cId = string.Empty;

            // Reads the device's Android ID through JNI by passing the current activity's content
            // resolver to Settings.Secure.getString. This runs whether or not analytics is
            // enabled; only UnityAnalytics receives the id.
            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
            AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
            cId = secure.CallStatic<string>("getString", contentResolver, "android_id");

            IAnalytics analytics = _buildConfig.EnableAnalytics ? new UnityAnalytics(cId) : new EmptyAnalytics();
            AtlasExtensions.RegisterSingleton<IAnalytics>(analytics);
        }

        private void InitCharacterUnlocker()
        {
            var shop = AtlasExtensions.Resolve<Shop>();
            // The unlocker gets both the purchasable pairs and the full list, which also contains
            // the starting character, who has no product.
            AtlasExtensions.RegisterSingleton<CharacterUnlocker>(new CharacterUnlocker(shop, _playerProfile, CharacterIAPs.All, GameCharacters.All));
        }

        private void InitFreeGifter()
        {
            FreeGifter gifter = new FreeGifter(_playerProfile, _buildConfig.FreeGiftUnlockTime, _buildConfig.FreeGiftMinCoins, _buildConfig.FreeGiftMaxCoins);
            AtlasExtensions.RegisterSingleton<FreeGifter>(gifter);
        }

        private void InitScreens()
        {
            // Every screen gets Init before the first push.
            foreach (var screen in _screenStack.Screens())
            {
                screen.Init();
            }

            // Scene is pushed first so that it sits beneath MainMenu.
            _screenStack.Push(Screens.Scene);
            _screenStack.Push(Screens.MainMenu);
        }

        private void InitGameData()
        {
            var gameData = new GameData(GameCharacters.All, _characterPrefab.GetComponent<Character>());
            AtlasExtensions.RegisterSingleton<GameData>(gameData);
        }

        private void InitAtlas()
        {
            // A single container instance is set as the IoC container, the dependency injector and
            // the service locator.
            var iocContainer = new AtlasIoCContainer();
            Atlas.AtlasExtensions.SetIocContainer(iocContainer);
            Atlas.AtlasExtensions.SetDependencyInjector(iocContainer);
            Atlas.AtlasExtensions.SetServiceLocator(iocContainer);
        }

        private void InitAudio()
        {
            AtlasExtensions.RegisterSingleton<DiscoAudio>(_discoAudio);
        }

        private void InitGame()
        {
            // The board object is created from the prefab here, and the Game takes its Board
            // component.
            var boardGo = Instantiate(_boardPrefab);
            var board = boardGo.GetComponent<Board>();
            var audio = AtlasExtensions.Resolve<DiscoAudio>();
            var coroutines = AtlasExtensions.Resolve<Coroutines>();
            _game = new Game(board, coroutines, audio);
            AtlasExtensions.RegisterSingleton<Game>(_game);
        }

        private void InitPlayerProfile()
        {
            // Constructed with DiscoDave's Id, which equals its display name.
            _playerProfile = new PlayerProfile(GameCharacters.DiscoDave.Id);

            if (_buildConfig.ClearPlayerProfileOnStart)
            {
                // Wiping runs before the unlock below, so even a cleared profile has DiscoDave
                // unlocked.
                _playerProfile.Clear();
            }
            _playerProfile.UnlockCharacter(GameCharacters.DiscoDave.Id);

            AtlasExtensions.RegisterSingleton<PlayerProfile>(_playerProfile);
        }

        private void InitTutorial()
        {
            // Players who have already played the tutorial get EmptyTutorial, so ITutorial
            // resolves either way.
            if (!_playerProfile.PlayedTutorial)
            {
                var coroutines = AtlasExtensions.Resolve<Coroutines>();
                var discoTutorial = new DiscoTutorial(_game, _playerProfile, _screenStack, coroutines);
                AtlasExtensions.RegisterSingleton<ITutorial>(discoTutorial);
            }
            else
            {
                AtlasExtensions.RegisterSingleton<ITutorial>(new EmptyTutorial());
            }
        }

        private void InitCoroutines()
        {
            // Coroutines is given this MonoBehaviour, which survives scene loads because of
            // DontDestroyOnLoad.
            AtlasExtensions.RegisterSingleton<Coroutines>(new Coroutines(this));
        }

        private void InitScreenStack()
        {
            var coroutines = AtlasExtensions.Resolve<Coroutines>();

            // Four property sets built from two flags; the screens below reuse them by name.
            var baseScreenDepth = new ScreenProperties(true, false);
            var overlayNoQueueScreenDepth = new ScreenProperties(false, false);
            var baseScreenDepthFromBack = new ScreenProperties(true, true);
            var overlayNoQueueScreenDepthFromBack = new ScreenProperties(false, true);

            // Maps each ScreenId to its panel. Scene and RewardedVideo use the base properties,
            // the gameplay, menu and tutorial panels use overlayNoQueue, and the character,
            // unlock, shop, cheats and gift screens use the FromBack variant.
            var screens = new ScreenData[] {
                new ScreenData(Screens.Scene,new SceneScreen(_sceneParent), baseScreenDepth),
                new ScreenData(Screens.MainMenu,_mainMenuPanel, overlayNoQueueScreenDepth),
                new ScreenData(Screens.Gameplay,_gameplayPanel,overlayNoQueueScreenDepth),
                new ScreenData(Screens.Pause,_pausePanel,overlayNoQueueScreenDepth),
                new ScreenData(Screens.GameOver,_gameOverPanel,overlayNoQueueScreenDepth),
                new ScreenData(Screens.TutorialControls,_tutorialControlsPanel,overlayNoQueueScreenDepth),
                new ScreenData(Screens.TutorialRules,_turorialColorsPanel,overlayNoQueueScreenDepth),
                new ScreenData(Screens.TutorialCombos,_tutorialCombosPanel,overlayNoQueueScreenDepth),
                new ScreenData(Screens.CharacterIAP,_characterSelectionScreen,overlayNoQueueScreenDepthFromBack),
                new ScreenData(Screens.CharacterUnlock,_loterryPanel,overlayNoQueueScreenDepthFromBack),
                new ScreenData(Screens.Shop,_shopPanel,overlayNoQueueScreenDepthFromBack),
                new ScreenData(Screens.Cheats,_cheatsPanel,overlayNoQueueScreenDepthFromBack),
                new ScreenData(Screens.Gift,_giftPanel,overlayNoQueueScreenDepthFromBack),
                new ScreenData(Screens.RewardedVideo,_rewardedVideoPanel,baseScreenDepth)
            };

            _screenStack = new ScreenStack(screens, coroutines);
            AtlasExtensions.RegisterSingleton<ScreenStack>(_screenStack);

            // Runs after the stack is assigned, because the navigation tracker needs it.
            MonitorScreenStack();
        }

        private void InitAdProviders()
        {
            IInterstitialAds[] interstitialAds = new IInterstitialAds[] { new ChartboostInterstitialAds() };
            // One interstitial provider and three video providers, passed to Ads in this order.
            IVideoAds[] videoAds = new IVideoAds[] { new AdColonyVideoAds(adColonyAppId, adColonyZoneId), new VungleVideoAds(vungleAppId, string.Empty), new UnityVideoAds() };
            Ads = new Ads(interstitialAds, videoAds);
            AtlasExtensions.RegisterSingleton<IAds>(Ads);
        }

        private void InitLeaderboards()
        {
            // The API is initialised before authentication is attempted.
            leaderboardsAPI.Init();
            Leaderboards leaderboards = new Leaderboards(leaderboardsAPI, leaderboardID, logger);
            leaderboards.Authenticate();
            AtlasExtensions.RegisterSingleton<Leaderboards>(leaderboards);
        }

        private void InitShop()
        {
            EmptyReceiptValidator debugValidator = new EmptyReceiptValidator();
            // The Shop gets all 22 products from IAPs.All, plus the purchase consumer, restorer
            // and logger.
            ShopProducts shopProducts = new ShopProducts(IAPs.All);
            Shop shop = new Shop(shopProducts, debugValidator, PurchaseConsumer, PurchaseRestorer, logger);

            AtlasExtensions.RegisterSingleton<Shop>(shop);
        }

        void Update()
        {
            HandleBackButton();
        }

        private void HandleBackButton()
        {
            // In Unity, Escape also reports the Android back button. Suspend runs first, so every
            // press saves the profile. During gameplay it pushes Pause, and Pause's
            // HandlesBackButton flag, as the new top screen, decides whether anything is popped.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Suspend();
                if (_screenStack.Top().Properties.HandlesBackButton)
                {
                    _screenStack.Pop();
                }
            }
        }
    }
}
