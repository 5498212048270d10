/*
 * Covers mesh-building visuals, text styles, touch areas, color fades, named UI messages and a set
 * of scene and screen helpers. Load resets the engine and registers the test scene "t" plus an
 * empty "next" scene that SceneLoading switches to. It then loads "t" and runs one step, so
 * components have woken and drawn once. Pointer replays a short script of presses, releases,
 * moves, touch counts and hit-list changes against one object, stepping after each pointer action.
 * Event wraps a callback in a UnityEvent so it can be placed in serialized fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Abandoned.Helpers;
using FenleZo;
using FenleZo.Abandoned.UI;
using Hundred.Visual;
using Prefabs;
using Prefabs.Styles.Behaviours;
using Ui;
using Ui.Animators;
using Ui.Listeners;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static Example.Scenes;

namespace Tests
{
    public class VisualsAndUiTests
    {
        // Scene "t" holds the objects as its file would: fields set before they wake.
        static void Load(Action build)
        {
            Engine.Reset();
            Engine.RegisterScene("t", build);
            Engine.RegisterScene("next", () => { });
            Engine.LoadScene("t");
            Engine.Step();
        }

        // d/u/m: press/release/move at (x, 100), then step; t: touch count; x: drop Under's top.
        static void Pointer(GameObject go, string script)
        {
            foreach (var s in script.Split(' '))
            {
                // Every token is parsed for its number, so t and x need one too. For d, u and m
                // the number is the x of a point at y 100, and for t it is the touch count.
                var p = new Vector2(float.Parse(s[1..]), 100);
                if (s[0] == 't') Engine.TouchCount = (int)p.x;
                if (s[0] == 'x') Engine.Under.RemoveAt(0);
                if (s[0] is 't' or 'x') continue;
                if (s[0] == 'd') Engine.Press(go, p); else if (s[0] == 'u') Engine.Release(go, p); else Input.Move(p);
                Engine.Step();
            }
        }

        static UnityEvent Event(UnityAction call)
        {
            var e = new UnityEvent();
            e.AddListener(call);
            return e;
        }

        [Fact]
        public void StripVisualsRebuildEveryFrameAndTheRopeOnlyWhenItsHeightChanges()
        {
            Component[] strips = null;
            StraightRopeVisual rope = null;
            Load(() =>
            {
                strips = new[] { typeof(LinerVisual), typeof(MeshLabVisual), typeof(WireRenderer) }.Select(t => new GameObject("Strip").AddComponent(t)).ToArray();
                rope = new GameObject("Rope").AddComponent<StraightRopeVisual>();
                Set(rope, "height", 2f);
                Set(rope, "width", 1f);
            });
            foreach (var s in strips)
            {
                var m = s.GetComponent<MeshFilter>().mesh;
                // Each strip has 21 vertex pairs: that gives 42 vertices and colors, and 20 quads
                // of two triangles each give 120 indices.
                Assert.Equal((42, 42, 120), (m.vertices.Length, m.colors32.Length, m.triangles.Length));
                // The first quad's two triangles share the edge 1-2.
                Assert.Equal(new[] { 0, 1, 2, 3, 2, 1 }, m.triangles.Take(6));
                Assert.Equal(new Vector3(0, 1), m.vertices[20]);
                Assert.Equal(new Color32(0, 255, 255, 255), m.colors32[20]);
                // Setting mul to 0 moves vertex 20 from (0, 1) to (0, -1) on the next step, which
                // shows the mesh is rebuilt every frame.
                Set(s, "mul", 0f);
                Engine.Step();
                Assert.Equal(new Vector3(0, -1), m.vertices[20]);
                Assert.Equal(new Vector2(6, 1), m.uv[41]);
            }
            var rm = rope.GetComponent<MeshFilter>().mesh;
            // The rope is one quad of width 1 centred on x, running from height 2 down to 0, and
            // its uv runs from 0 to minus the height.
            Assert.Equal(new[] { -0.5f, 2, 0.5f, 2, 0.5f, 0, -0.5f, 0 }, rm.vertices.SelectMany(v => new[] { v.x, v.y }));
            Assert.Equal(new[] { 0, -2f, 1, -2, 1, 0, 0, 0 }, rm.uv.SelectMany(v => new[] { v.x, v.y }));
            Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, rm.triangles);
            // Moving the transform leaves the vertices alone, and only a new height rebuilds them.
            rope.transform.localPosition = new Vector3(0, 1);
            Engine.Step();
            Assert.Equal(2f, rm.vertices[0].y);
            Set(rope, "height", 3f);
            Engine.Step();
            Assert.Equal(new[] { 3f, 3f, 0f, 0f }, rm.vertices.Select(v => v.y));
        }

        [Fact]
        public void StylesComeFromTheAssetByAspectAreCachedAndApplied()
        {
            // Cached statically: "Header" is first looked up here, on a wide screen.
            Engine.SetScreen(2560, 1080);
            Assert.Equal(36, PrefabStyles.Text("Header").size);
            Engine.SetScreen(1920, 1080);
            TextStyleBehaviour b = null;
            Load(() =>
            {
                b = new GameObject("Styled", typeof(Image)).AddComponent<TextStyleBehaviour>();
                b.background = b.GetComponent<Image>();
                b.label = new GameObject("Label", typeof(Text)).GetComponent<Text>();
                Set(b, "textStyle", "Body");
            });
            Assert.Equal((Color.white, 20, new Color(0, 0, 0, 0.5f)), (b.label.color, b.label.fontSize, b.background.color));
            Assert.Null(PrefabStyles.Text("Missing"));
            b.Set("Hall", "Header");
            // Header still has size 36 from the lookup cached on the wide screen, and its
            // background is clear.
            Assert.Equal(("Hall", new Color(1, 0.85f, 0.4f), 36, Color.clear), (b.label.text, b.label.color, b.label.fontSize, b.background.color));
            b.Set("Attic");
            // Set with text only keeps the Header style from the previous call.
            Assert.Equal(("Attic", 36), (b.label.text, b.label.fontSize));
        }

        [Fact]
        public void TouchAreasTurnThePointerIntoPressDragReleaseAndClick()
        {
            // Each case runs for both area types and pairs a pointer script with the expected
            // event log.
            foreach (var type in new[] { typeof(TouchArea), typeof(UITouchArea) })
                foreach (var (mode, script, expected) in new[]
                {
                    ("delta", "d110 m130 m135 u135 d110 u110", "P110,100 D20,0 D5,0 R110,100 P110,100 R110,100 C110,100"),
                    ("local", "d110 m130 m135 u135 d110 u110", "P10,0 D30,0 D35,0 R110,100 P10,0 R110,100 C110,100"),
                    ("multi", "d110 t2 m110 t1 m140 t0 u140", "P110,100 R110,100"),
                    ("region", "d110 u110 x0 d110 u110", "R110,100 P100,100 R100,100 C100,100"),
                })
                {
                    Component area = null;
                    var log = new List<string>();
                    Load(() =>
                    {
                        area = new GameObject("Area", typeof(RectTransform)).AddComponent(type);
                        area.transform.position = new Vector3(100, 100);
                        // Only "local" turns sendDelta off. It reports press and drag relative to
                        // the area at (100, 100), so 110 becomes 10, while "delta" drags report
                        // the step, 130 - 110 = 20 and then 5.
                        Set(area, "sendDelta", mode != "local");
                        // Only "region" adds a camera and a hit list of Other, Touch and the
                        // area's own collider. While Other is first, the press is ignored and only
                        // the release is logged; after x0, a full press, release and click follow.
                        if (mode != "region") return;
                        new GameObject("Camera", typeof(Camera)).tag = "MainCamera";
                        Engine.Under.AddRange(new[] { new GameObject("Other"), new GameObject("Touch"), area.gameObject.AddComponent<Collider>().gameObject });
                    });
                    foreach (var e in new[] { "onPress", "onDrag", "onRelease", "onClick" })
                        Set(area, e, (Action<Vector2>)(p => log.Add($"{e[2]}{p.x},{p.y}")));
                    // In "multi", moving with two touches drags nothing, and the release after
                    // moving to 140 brings no click.
                    Pointer(area.gameObject, script);
                    Assert.Equal(expected, string.Join(" ", log));
                }
        }

        [Fact]
        public void RecolorFadesAllGraphicsTogetherThenCallsBack()
        {
            Recolor r = null;
            Image[] g = null;
            var calls = new List<string>();
            Load(() =>
            {
                g = new[] { new GameObject("A").AddComponent<Image>(), new GameObject("B").AddComponent<Image>() };
                r = new GameObject("Fade").AddComponent<Recolor>();
                Set(r, "graphics", g);
                Set(r, "from", new[] { Color.clear, Color.black });
                Set(r, "to", new[] { Color.white, Color.red });
                Set(r, "onPlay", Event(() => calls.Add("play")));
                Set(r, "onReverse", Event(() => calls.Add("reverse")));
            });
            // Halfway through, both graphics share one progress: A's alpha going from clear to
            // white equals B's red going from black to red.
            Engine.Run(0.5f);
            Assert.InRange(g[0].color.a, 0.1f, 0.9f);
            Assert.Equal(g[0].color.a, g[1].color.r);
            Assert.Empty(calls);
            // The play ends by 1.1 s and calls onPlay once.
            Engine.Run(0.6f);
            Assert.Equal((Color.white, Color.red, "play"), (g[0].color, g[1].color, string.Join(" ", calls)));
            r.Reverse();
            Engine.Run(1.1f);
            Assert.Equal((Color.clear, Color.black, "play reverse"), (g[0].color, g[1].color, string.Join(" ", calls)));
            // With playOnEnable off, re-enabling the object does not start another play.
            Set(r, "playOnEnable", false);
            r.gameObject.SetActive(false);
            r.gameObject.SetActive(true);
            Engine.Run(1.1f);
            Assert.Equal((Color.clear, "play reverse"), (g[0].color, string.Join(" ", calls)));
        }

        [Fact]
        public void MessagesSentByNameReachTheListeners()
        {
            var heard = new List<string>();
            Load(() =>
            {
                var a = new GameObject("A").AddComponent<UiMessageListener>();
                Set(a, "subscribe", "open");
                Set(a, "callback", Event(() => heard.Add("open")));
                var b = new GameObject("B").AddComponent<UiMessageStringListener>();
                var e = new UiMessageStringListener.StringEvent();
                e.AddListener(heard.Add);
                Set(b, "subscribe", "title");
                Set(b, "callback", e);
            });
            // Sending by name reaches the listener subscribed to that name, and the string form
            // also passes its argument.
            EventManager.Send("open");
            EventManager.Send("title", "Hall");
            Assert.Equal(new[] { "open", "Hall" }, heard);
        }

        [Fact]
        public void SceneAndScreenHelpers()
        {
            ScreenRatio ratio = null;
            SpriteHelper glow = null;
            Load(() =>
            {
                ratio = new GameObject("Bg", typeof(RectTransform), typeof(Image)).AddComponent<ScreenRatio>();
                ratio.GetComponent<Image>().sprite = new Sprite("bg", 540, 300);
                glow = new GameObject("Glow").AddComponent<SpriteHelper>();
                glow.prefab = Engine.Prefab("Spark");
                glow.prefab.transform.localScale = Vector3.one * 2;
            });
            var rect = (RectTransform)ratio.transform;
            var set = new[] { new PrefabForAspectRatio { prefab = glow.gameObject }, new PrefabForAspectRatio { startAspectRatio = 2, prefab = ratio.gameObject } };
            Assert.Equal(1036.36f, rect.sizeDelta.x, 2);
            // At 1920x1080 the entry starting at the default aspect wins, and at 2560x1080 the
            // entry with startAspectRatio 2 wins.
            Assert.Same(glow.gameObject, JalbeRel.GetAspectRatioPrefab(set));
            Engine.SetScreen(2560, 1080);
            Engine.Step();
            // The background width follows the screen: 2560/1920 turns 1036.36 into 1381.82, and
            // 1381.82/767.68 keeps the sprite's 540/300 = 1.8.
            Assert.Equal(1381.82f, rect.sizeDelta.x, 2);
            Assert.Equal(767.68f, rect.sizeDelta.y, 2);
            Assert.Same(ratio.gameObject, JalbeRel.GetAspectRatioPrefab(set));
            Engine.SetScreen(1920, 1080);
            // The spark is not spawned on load. Enabling the object makes one child clone at scale
            // one despite the prefab's scale of 2, and disabling the object removes it.
            Assert.Equal(0, glow.transform.childCount);
            glow.gameObject.SetActive(false);
            glow.gameObject.SetActive(true);
            var spark = glow.transform.GetChild(0);
            Assert.Equal(("/Glow/Spark(Clone)", Vector3.one), (JalbeRel.GetObjectPath(spark), spark.localScale));
            glow.gameObject.SetActive(false);
            Assert.Equal(0, glow.transform.childCount);

            var icon = new GameObject("Icon").AddComponent<IconSetup>();
            icon.image = icon.gameObject.AddComponent<Image>();
            icon.Setup(ratio.GetComponent<Image>().sprite);
            Assert.Equal("bg", icon.image.sprite.name);
            var slider = new GameObject("Slider").AddComponent<SliderController>();
            slider.sliderImage = slider.gameObject.AddComponent<Image>();
            slider.Inc();
            Assert.Equal(1f, slider.Value);
            slider.Value = 0.05f;
            slider.Dec();
            Assert.Equal(0f, slider.Value);
            var button = new GameObject("Button", typeof(Button)).GetComponent<Button>();
            var got = new List<int>();
            // The second Listen passes 2 to its callback, and Unlisten removes both listeners, so
            // the second click adds nothing.
            button.Listen(() => got.Add(1));
            button.Listen(got.Add, 2);
            Engine.Click(button.gameObject);
            button.Unlisten();
            Engine.Click(button.gameObject);
            Assert.Equal(new[] { 1, 2 }, got);
            // SceneLoading runs once without its coroutine option and once with it.
            foreach (var co in new[] { false, true })
            {
                SceneLoading loading = null;
                Load(() =>
                {
                    loading = new GameObject("Loading").AddComponent<SceneLoading>();
                    Set(loading, "_delay", 0.5f);
                    Set(loading, "_level", "next");
                    Set(loading, "_coroutine", co);
                });
                Engine.Run(0.45f);
                Assert.Equal("t", Engine.ActiveSceneName);
                Engine.Run(0.2f);
                // With a delay of 0.5, the scene is still "t" at 0.45 s and "next" by 0.65 s.
                // Progress then reads 0.45 with the coroutine and 0 without it.
                Assert.Equal(("next", co ? 0.45f : 0f), (Engine.ActiveSceneName, loading.Progress));
            }
        }
    }
}
