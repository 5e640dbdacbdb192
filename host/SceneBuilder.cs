/*
 * Assembles the game's scene by reflection, out of empty GameObjects. Build makes inactive
 * Prefabs, Main and Canvas roots and gives each IScreen field of Main its own panel. It then adds
 * board and character templates, a camera and effects. Fill gives each still-null serialized
 * reference of the game's own components an object of the right kind. WireButtons binds each
 * screen handler to a button and records it in Handlers, which Session uses to tap. Main and
 * Canvas are activated only at the end, so their components wake with every reference already set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace DiscoDave.Host {
    /// <summary>
    /// Builds in code the game's scene as the engine would load it: Main, the UI panels, the board
    /// and character prefabs, the camera and the scene effects, every serialized reference filled.
    /// </summary>
    public static class SceneBuilder {
        /// <summary>
        /// DeclaredOnly lets Fields walk each base class itself. GetFields never returns private
        /// fields of base classes, so a single call would miss them.
        /// </summary>
        const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// CheatsScreen methods that get buttons even though their names do not end in Handler.
        /// </summary>
        static readonly string[] CHEATS = { "ResetData", "AddCoins", "UnlockCharacters", "ActivateFPSCounter" };
        /// <summary>
        /// Handlers whose button field breaks the naming rule in WireButtons, or that drive more
        /// than one button.
        /// </summary>
        static readonly Dictionary<string, string[]> BUTTON_FIELDS = new Dictionary<string, string[]> {
            ["CharacterUnlockScreen.PickButtonHandler"] = new[] { "_unlockButton" },
            ["GiftScreen.BackButtonHandler"] = new[] { "_backButton", "_continueButton" },
        };

        /// <summary>
        /// Parent of all templates. It stays inactive, so templates run no scripts of their own and
        /// are only copied.
        /// </summary>
        static Transform _templates;

        /// <summary>
        /// Each button the scene wires to a screen's handler, with that handler as Type.Method.
        /// </summary>
        public static readonly Dictionary<Button, string> Handlers = new Dictionary<Button, string>();

        /// <summary>
        /// Order matters. Screens must exist before Fill, and Fill must come before WireButtons,
        /// which reads the filled button fields. The reparenting at the end needs the children that
        /// Fill and WireButtons create.
        /// </summary>
        public static Main Build(BuildConfigType config) {
            _templates = Inactive("Prefabs").transform;
            var mainGo = Inactive("Main");
            var main = mainGo.AddComponent<Main>();
            Set(main, "_buildConfigType", config);

            var ui = Inactive("Canvas");
            ui.AddComponent<RectTransform>();
            var logo = Child(ui.transform, "LogoAnimation").AddComponent<LogoAnimation>();
            Set(logo, "_speed", 2f);
            // The shown points sit on the screen, the hidden ones above its top.
            foreach (var (field, y) in new[] { ("_logoShown", 0.75f), ("_ballShown", 0.6f), ("_logoHidden", 1.2f), ("_ballHidden", 1.2f) }) {
                var point = Child(logo.transform, field).transform;
                // Screen.width / 2 is integer division. On an 800x600 screen, _logoShown lands at
                // (400, 450) and the hidden points at y 720.
                point.position = new Vector3(Screen.width / 2, Screen.height * y, 0);
                Set(logo, field, point);
            }
            // Each field of Main whose type implements IScreen gets a panel under the Canvas named
            // after the field; Build later finds panels by these names.
            foreach (var field in Fields(main.GetType()).Where(f => typeof(FENBENOR.IScreen).IsAssignableFrom(f.FieldType))) {
                var panel = Child(ui.transform, field.Name);
                // The panel is deactivated before the screen is added. The screen's Awake then
                // waits for its own panel to activate, not for the Canvas.
                panel.SetActive(false);
                var screen = panel.AddComponent(field.FieldType);
                field.SetValue(main, screen);
                // Only these two screens take the logo animation. The game-over screen gets a
                // fixed 1 s score animation.
                if (screen is MainMenuScreen || screen is GameplayScreen) {
                    Set(screen, "_logoAnimation", logo);
                }
                if (screen is GameOverScreen) {
                    Set(screen, "_scoreAnimationLength", 1f);
                }
            }
            var scene = Inactive("Scene");
            Set(main, "_sceneParent", scene);
            Set(main, "_boardPrefab", BoardPrefab().gameObject);
            Set(main, "_characterPrefab", Template("CharacterHolder").AddComponent<Character>().gameObject);

            var camera = Child(scene.transform, "Main Camera");
            // The MainCamera tag is what Camera.main looks up.
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.AddComponent<ScreenshotTaker>();
            AddEffects(scene.transform, ui.transform);

            // Fill runs over a ToList snapshot because it adds children and components while it
            // works.
            Fill(main);
            foreach (var c in AllComponents(ui.transform).Concat(AllComponents(scene.transform)).ToList()) {
                Fill(c);
            }

            // Handlers is static, so it is cleared on each build; otherwise it would keep buttons
            // from an earlier scene.
            Handlers.Clear();
            // true includes inactive objects, since every screen panel is still inactive here.
            foreach (var screen in ui.GetComponentsInChildren<FENBENOR.IScreen>(true)) {
                WireButtons((MonoBehaviour)screen);
            }
            // With a plain name, Find searches direct children only. Objects that Fill created
            // flat under the panel are moved into their containers. false keeps their local
            // transform values.
            var menu = ui.transform.Find("_mainMenuPanel");
            foreach (var stat in new[] { "_highScore", "_coins" }) {
                menu.Find(stat).SetParent(menu.Find("_statsBanner"), false);
            }
            var shop = ui.transform.Find("_shopPanel");
            shop.Find("_restoreButton").SetParent(shop.Find("_restoreArea"), false);
            var characters = ui.transform.Find("_characterSelectionScreen");
            characters.Find("_buttonText").SetParent(characters.Find("Button"), false);

            // Canvas is activated first, then Main, whose Awake can now reach the UI.
            ui.SetActive(true);
            mainGo.SetActive(true);
            return main;
        }

        static Board BoardPrefab() {
            var board = Template("Board").AddComponent<Board>();
            var tile = Template("Tile");
            // The tags Tile and Coin match the keys Game passes to its InteractionHandler.
            tile.tag = "Tile";
            tile.AddComponent<MeshRenderer>();
            Set(board, "_tilePrefab", tile.AddComponent<Tile>());
            var coin = Template("Coin");
            coin.tag = "Coin";
            coin.AddComponent<MeshRenderer>();
            Set(board, "_coinPrefab", coin);
            var lights = new SquareLight[4];
            for (int i = 0; i < lights.Length; i++) {
                var light = Child(board.transform, "Light" + i);
                // Board.Awake reads each light's Renderer material, so every light needs a
                // MeshRenderer.
                light.AddComponent<MeshRenderer>();
                lights[i] = light.AddComponent<SquareLight>();
            }
            Set(board, "_lights", lights);
            var tone = Child(board.transform, "ToneChanger").AddComponent<ToneChanger>();
            Set(tone, "_normalColor", Color.white);
            Set(tone, "_tonedColor", Color.gray);
            Set(tone, "_toneTransitionTime", 0.5f);
            Set(board, "_toneChanger", tone);
            // The tile template sits under the templates root, not under the board, so it is
            // filled on its own.
            foreach (var c in AllComponents(board.transform).ToList()) {
                Fill(c);
            }
            Fill(tile.GetComponent<Tile>());
            return board;
        }

        /// <summary>
        /// A screen's public handlers, and the cheats, get the buttons that call them: the screen's
        /// own field for that button (a GameObject gets a Button), else a new child named after the
        /// handler; the main menu's buttons but play sit under its buttons parent.
        /// </summary>
        static void WireButtons(MonoBehaviour screen) {
            // Only public instance methods declared on the screen's own type count, not inherited
            // ones.
            foreach (var method in screen.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name.EndsWith("Handler") || screen is CheatsScreen && CHEATS.Contains(m.Name))) {
                string handler = screen.GetType().Name + "." + method.Name;
                string name = method.Name.Replace("Handler", "");
                // PlayHandler gives name Play and field _playButton. BackButtonHandler gives
                // BackButton and _backButton, with no second suffix. The cheat AddCoins gives
                // _addCoinsButton.
                string field = "_" + char.ToLower(name[0]) + name.Substring(1) + (name.EndsWith("Button") ? "" : "Button");
                // Reads each listed field's value, turns a component into its GameObject, and
                // drops missing fields and null values.
                var objects = (BUTTON_FIELDS.GetValueOrDefault(handler) ?? new[] { field })
                    .Select(f => Fields(screen.GetType()).FirstOrDefault(x => x.Name == f)?.GetValue(screen))
                    .Select(v => v is Component c ? c.gameObject : v as GameObject).Where(go => go != null).ToList();
                // With no usable field, a child named after the handler is made. On the main menu
                // every handler except PlayButton goes under _buttonsParent.
                if (objects.Count == 0) {
                    var parent = screen is MainMenuScreen && name != "PlayButton" ? screen.transform.Find("_buttonsParent") : screen.transform;
                    objects.Add(Child(parent, name));
                }
                foreach (var go in objects) {
                    var button = go.GetComponent<Button>() ?? go.AddComponent<Button>();
                    // The delegate is bound to this screen instance, and Handlers maps the button
                    // back to Type.Method for Session's tap command.
                    button.onClick.AddListener((UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), screen, method));
                    Handlers[button] = handler;
                }
            }
        }

        /// <summary>
        /// The first commit's scene-effect scripts, each on an object of the kind it animates.
        /// </summary>
        static void AddEffects(Transform scene, Transform ui) {
            var ball = Child(scene, "DiscoBall");
            ball.AddComponent<MeshRenderer>();
            ball.AddComponent<MaterialInstancer>();
            ball.AddComponent<RotateScript>();
            ball.AddComponent<ScreenSizeScaler>();
            var floor = Child(scene, "Floor").AddComponent<HueScroll>();
            Set(floor, "_offsetSpeed", new Vector2(0.1f, 0.05f));
            var glow = Child(scene, "Glow").AddComponent<HueColorChanger>();
            Set(glow, "_saturation", 1f);
            Set(glow, "_value", 1f);
            var background = Child(ui, "Background");
            Set(background.AddComponent<RawImageUVScroll>(), "_offsetSpeed", new Vector2(0.05f, 0.1f));
            var stripe = Child(ui, "Stripe").AddComponent<GradientColorChanger>();
            var gradient = new Gradient();
            // Red to blue, fully opaque at both ends.
            gradient.SetKeys(
                new[] { new GradientColorKey(Color.red, 0), new GradientColorKey(Color.blue, 1) },
                new[] { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) });
            Set(stripe, "_gradient", gradient);
            Child(ui, "Title").AddComponent<ScaleByScreensize>();
        }

        /// <summary>
        /// A null serialized reference gets what a scene would hold: a child with that component
        /// (a template for a *Prefab field), an empty child, a 0→1 curve, a blank asset.
        /// </summary>
        static void Fill(Component c) {
            // Components from other assemblies, such as Camera, Button or Text, are left
            // untouched.
            if (c.GetType().Assembly != typeof(Main).Assembly) {
                return;
            }
            // Serialized here means public or marked SerializeField, across the whole chain that
            // Fields walks.
            foreach (var field in Fields(c.GetType()).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField)))) {
                var type = field.FieldType;
                var value = field.GetValue(c);
                // Unity objects compare through their overloaded null check, so a destroyed object
                // also counts as unset. Other values use a plain null test, so value types are
                // always skipped.
                if (value is UnityEngine.Object o ? o != null : value != null) {
                    continue;
                }
                // An empty array keeps loops over the field running zero times. Board's _lights is
                // already set, so it is skipped.
                if (type.IsArray) {
                    field.SetValue(c, Array.CreateInstance(type.GetElementType(), 0));
                } else if (type == typeof(GameObject)) {
                    field.SetValue(c, Child(c.transform, field.Name));
                } else if (typeof(Component).IsAssignableFrom(type)) {
                    // A field ending in Prefab gets an object under the inactive templates root;
                    // any other field gets a child of the component's own object. A component of
                    // that type already on the object is reused.
                    var go = field.Name.EndsWith("Prefab") ? Template(field.Name) : Child(c.transform, field.Name);
                    // Renderer cannot be added as such, so a MeshRenderer goes in its place.
                    var part = go.GetComponent(type) ?? go.AddComponent(type == typeof(Renderer) ? typeof(MeshRenderer) : type);
                    if (part is Button) {
                        // Buttons get a child Text, which Session's click command can match by its
                        // text.
                        Child(go.transform, "Text").AddComponent<Text>();
                    }
                    field.SetValue(c, part);
                    foreach (var inner in AllComponents(go.transform).ToList()) {
                        Fill(inner);
                    }
                } else if (type == typeof(AnimationCurve)) {
                    // Linear from (0,0) to (1,1), so evaluating at t returns t.
                    field.SetValue(c, AnimationCurve.Linear(0, 0, 1, 1));
                } else if (type == typeof(Material)) {
                    field.SetValue(c, new Material(Shader.Find("Standard")) { name = field.Name });
                } else if (type == typeof(Gradient) || type == typeof(Sprite) || type == typeof(AudioClip)) {
                    // Any other null field type, such as a string, stays null.
                    field.SetValue(c, Activator.CreateInstance(type));
                }
            }
        }

        static IEnumerable<FieldInfo> Fields(Type type) {
            // Walks from the type up to but not including MonoBehaviour, derived fields first, so
            // Unity's own base fields are never returned.
            for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType) {
                foreach (var field in type.GetFields(FIELDS)) {
                    yield return field;
                }
            }
        }

        static IEnumerable<Component> AllComponents(Transform t) {
            return t.GetComponentsInChildren<Component>(true);
        }

        static void Set(object target, string field, object value) {
            // First throws when no field has that name, so a renamed field fails during the build.
            Fields(target.GetType()).First(f => f.Name == field).SetValue(target, value);
        }

        static GameObject Inactive(string name) {
            var go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        static GameObject Child(Transform parent, string name) {
            var go = new GameObject(name);
            // false keeps the child's local position at zero under its parent.
            go.transform.SetParent(parent, false);
            return go;
        }

        static GameObject Template(string name) {
            return Child(_templates, name);
        }
    }
}
