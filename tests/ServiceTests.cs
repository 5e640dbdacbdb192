/*
 * Exercises game services outside the menus: analytics events, prefs persistence, receipt
 * validation against a local HTTP server, the screenshot key and the animated scene effects. Each
 * test starts a session and reads its results from Output, the prefs store, files on disk or the
 * effect components.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using FENBENOR;
using FENBENOR.IAP;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace DiscoDave.Tests {
    public class ServiceTests : GameTest {
        [Serializable]
        public class Saved {
            public int Level;
            public string Name;
        }

        [Fact]
        public void AnalyticsLogScreenVisitsGameOverStatsAndTheSessionAtQuit() {
            Start();
            Run("tap MainMenuScreen.PlayButtonHandler", "key LeftArrow", "wait 1");
            MoveTo(t => t.ColorIndex != Target());
            Run("wait 1", "quit");

            // Keeps only analytics lines and cuts 22 characters: the 21-character
            // "Analytics.CustomEvent" prefix plus the one character after it.
            var events = Output.ToString().Split('\n').Where(l => l.StartsWith("Analytics.CustomEvent")).Select(l => l.Substring(22)).ToArray();
            Assert.Equal(5, events.Length);
            Assert.Equal("ScreenNavigation {screen: MainMenu}", events[0]);
            Assert.Equal("ScreenNavigation {screen: Gameplay}", events[1]);
            Assert.StartsWith("GameOverStats {score: 0, comboCount: 0, ", events[2]);
            Assert.Contains("characterId: Disco Dave, tutorial: 0}", events[2]);
            Assert.Equal("ScreenNavigation {screen: GameOver}", events[3]);
            // The quit event counts visits to each screen, with 0 for screens never opened.
            Assert.Equal("ScreenNavigationStats {MainMenu: 1, Gameplay: 1, Pause: 0, GameOver: 1, CharacterIAP: 0, CharacterUnlock: 0, Shop: 0, FreeGift: 0, RewardedVideo: 0}", events[4]);
        }

        [Fact]
        public void PersistenceStoresAndLooksUpAValueAcrossSessions() {
            Start();
            new PrefsPersistence().Store("saved", new Saved { Level = 3, Name = "Dave" });
            Run("quit");
            // A fresh start with no prefs JSON must still find the value stored before quitting.
            Start(prefsJson: null);

            var utils = new PersistenceUtils(new PrefsPersistence());
            var found = utils.Lookup<Saved>("saved");
            Assert.True(found.Exists);
            Assert.Equal((3, "Dave"), (found.Data.Level, found.Data.Name));
            var missing = utils.Lookup<Saved>("other");
            Assert.False(missing.Exists);
            // A missing key gives Exists false and null Data rather than throwing.
            Assert.Null(missing.Data);
        }

        [Fact]
        public void ReceiptValidatorsReadTheServersStatusHeader() {
            Start();
            // Binding to port 0 makes the system pick a free port. Its number is read, then the
            // port is released for the HttpListener.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
            port.Stop();
            using var server = new HttpListener();
            server.Prefixes.Add(url);
            server.Start();
            string header = null, request = null;
            // For the rest of the test, the server records each request's path, query and body. It
            // adds the status header only when one is set.
            Task.Run(() => {
                while (true) {
                    var context = server.GetContext();
                    request = context.Request.Url.PathAndQuery + " " + new StreamReader(context.Request.InputStream).ReadToEnd();
                    if (header != null) context.Response.Headers.Add("X-STATUS-CODE", header);
                    context.Response.Close();
                }
            });
            var coroutines = new Coroutines(Session.Main);
            var validators = new IReceiptValidator[] {
                new AndroidReceiptValidator(url, coroutines, new EmptyLogger()),
                new IOSReceiptValidator(new IOSUriBuilder(url + "{0}?sandbox={1}", true), coroutines) };
            var payloads = new[] {
                JsonUtility.ToJson(new Receipt { Payload = "{\"signature\":\"S\",\"json\":\"{\\\"purchaseState\\\":2}\"}" }),
                JsonUtility.ToJson(new Receipt { Payload = Convert.ToBase64String(new byte[] { 65, 66 }) }) };
            // The Android validator reshapes the payload into receipt, signature and responseCode
            // fields. The iOS validator fills the URL template with the transaction id and sandbox
            // flag, then posts the decoded payload.
            var sent = new[] { "/ {\"receipt\":\"{\\\"purchaseState\\\":2}\",\"signature\":\"S\",\"responseCode\":2}", "/T1?sandbox=True AB" };

            for (int v = 0; v < 2; v++) {
                // A 200 status means a valid receipt and 400 an invalid one. No header at all
                // counts as no server response.
                foreach (var (status, expected) in new[] { ("200", (true, true)), ("400", (true, false)), (null, (false, false)) }) {
                    header = status;
                    ValidationStatus? result = null;
                    var product = new Product(new ProductDefinition("coins", ProductType.Consumable), payloads[v], "T1");
                    validators[v].Validate(product, s => result = s);
                    // Polls up to 500 times, about 5 s of real time, advancing the game 0.1 s each
                    // pass so the coroutines can finish. If no callback arrives, result.Value
                    // throws.
                    for (int frame = 0; result == null && frame < 500; frame++) {
                        Thread.Sleep(10);
                        Run("wait 0.1");
                    }
                    Assert.Equal(expected, (result.Value.GotServerResponse, result.Value.ReceiptValid));
                    Assert.Same(product, result.Value.Product);
                    Assert.Equal(sent[v], request);
                }
            }
        }

        [Fact]
        public void TheSKeyWritesAPngOfTheConfiguredSize() {
            Start();
            // Files present before the key press are excluded, so Single picks out the screenshot
            // just written.
            var before = Directory.GetFiles(".", "*.png");
            Run("key S");

            var file = Assert.Single(Directory.GetFiles(".", "DiscoDave_*.png").Except(before));
            var png = File.ReadAllBytes(file);
            File.Delete(file);
            Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82 }, png.Take(16));
            // Width and height are the big-endian ints at offsets 16 and 20.
            Assert.Equal((1920, 1080), (BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20))));
        }

        static T Field<T>(object o, string name) {
            // Reads a non-public instance field by name. GetField returns null for a missing name,
            // so the GetValue call then throws.
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        [Fact]
        public void SceneEffectsMoveWithinTheirRanges() {
            Start();
            var ball = Active<RotateScript>().transform;
            var floor = Field<Material>(Active<HueScroll>(), "_material");
            var glow = Field<Material>(Active<HueColorChanger>(), "_mat");
            var uv = Active<RawImageUVScroll>().GetComponent<RawImage>();
            var stripe = Active<GradientColorChanger>().GetComponent<Image>();
            var last = new string[5];

            for (int s = 1; s <= 17; s++) {
                Run("wait 1");
                Color g = glow.color, c = stripe.color;
                var offsets = new[] { floor.mainTextureOffset, new Vector2(uv.uvRect.x, uv.uvRect.y) };
                // The ball turns 50 degrees per second, so after 8 s its z angle is 400 % 360 =
                // 40.
                Assert.Equal(50f * s % 360, ball.localEulerAngles.z, 0.1f);
                Assert.All(offsets, o => Assert.True(o.x >= 0 && o.x <= 1 && o.y >= 0 && o.y <= 1));
                // The glow colour keeps one channel at 1 and one at 0 at every check.
                Assert.Equal(1f, Mathf.Max(g.r, g.g, g.b), 3);
                Assert.Equal(0f, Mathf.Min(g.r, g.g, g.b), 3);
                // The stripe colour's red and blue sum to 1 at every check.
                Assert.Equal(1f, c.r + c.b, 3);
                var now = new object[] { ball.localRotation, offsets[0], offsets[1], g, c }.Select(x => x.ToString()).ToArray();
                // Every value must change between seconds. The first pass compares against nulls,
                // so it cannot fail.
                Assert.All(now.Zip(last), p => Assert.NotEqual(p.First, p.Second));
                last = now;
            }
            Assert.Equal(Vector3.one * 256, ball.localScale);
            Assert.Equal(Vector3.one * 1280 / 660, Active<ScaleByScreensize>().transform.localScale);
        }
    }
}
