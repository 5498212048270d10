/*
 * Drives puzzle and value components through scenes built in code and checks the state, animations
 * and transforms they produce. Load resets the engine and loads a callback that builds objects
 * with Add, With and Set. Time then advances only through Engine.Step and Engine.Run, and presses
 * only through Hold, Let and Tap, so every expected number rests on the seconds those calls pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Abandoned.Cola;
using Abandoned.Puzzles.TA1000;
using Abandoned.Puzzles.TA1000.Tbt12;
using Calnevia.Core;
using Elbenia;
using Elbenia.Components;
using FenleZo.Abandoned.Puzzles;
using FenleZo.Cola;
using Hundred.Elbenia;
using Hundred.Stages;
using Spine.Unity;
using UnityEngine;
using Xunit;
using static Example.Scenes;

namespace Tests
{
    public class PuzzlesAndValuesTests
    {
        // Our own scene, objects and serialized fields set as a scene file holds them.
        static void Load(Action build)
        {
            // Reset comes first so that scenes and objects from an earlier test do not carry into
            // this one.
            Engine.Reset();
            Engine.RegisterScene("bench", build);
            Engine.LoadScene("bench");
        }

        /// <summary>
        /// Fields come as name/value pairs, so Add&lt;T&gt;("P", "_lever", x) sets _lever to x. An
        /// odd count throws when fields[i + 1] runs past the end.
        /// </summary>
        static T Add<T>(string name, params object[] fields) where T : Component
        {
            var c = new GameObject(name).AddComponent<T>();
            for (int i = 0; i < fields.Length; i += 2) Set(c, (string)fields[i], fields[i + 1]);
            return c;
        }

        static T With<T>(string name, params Type[] types) => new GameObject(name, types).GetComponent<T>();

        static ButtonMapper Tile(Action click)
        {
            var t = With<ButtonMapper>("Tile", typeof(Button), typeof(ButtonMapper));
            t.OnClick.AddListener(click.Invoke);
            return t;
        }

        /// <summary>
        /// Hold presses at the default position and lets 0.1 s pass, and Let releases and runs the
        /// given seconds, so a default Tap advances 0.2 s.
        /// </summary>
        static void Hold(Component c) { Engine.Press(c.gameObject, default); Engine.Run(0.1f); }
        static void Let(Component c, float seconds = 0.1f) { Engine.Release(c.gameObject, default); Engine.Run(seconds); }
        static void Tap(Component c) { Hold(c); Let(c); }

        [Fact]
        public void LockOpensForThePasswordAndResetsOnAWrongOrder()
        {
            SkeletonAnimation[] b = null;
            GameObject hammer = null;
            Load(() =>
            {
                b = Enumerable.Range(0, 12).Select(i => With<SkeletonAnimation>("Spine" + i, typeof(SkeletonAnimation), typeof(Button))).ToArray();
                (hammer = new GameObject("Hammer")).SetActive(false);
                Add<PuzzleTbt22>("Puzzle", "_butons", b[..10], "_lever", b[10], "_box", b[11], "_hammer", hammer);
            });
            var done = new List<string>();
            foreach (var s in b) s.state.Complete += e => done.Add(e.Animation.Name);
            Tap(b[5]);
            // After one tap, pulling the lever while b[0] is still held plays "lever_fail", and
            // both held parts then read 0.
            Hold(b[0]);
            Hold(b[10]);
            Engine.Run(1);
            Assert.Contains("lever_fail", done);
            Assert.True(new[] { b[0], b[10] }.All(s => s.GetComponent<Button>().Value == 0));
            // b[0] is pressed first by holding it for 0.5 s, and the other nine follow, giving the
            // order 0, 5, 8, 4, 2, 9, 7, 6, 1, 3 before the lever.
            Hold(b[0]);
            Engine.Run(0.5f);
            Let(b[0]);
            foreach (var i in new[] { 5, 8, 4, 2, 9, 7, 6, 1, 3 }) Tap(b[i]);
            Tap(b[10]);
            Engine.Run(1.5f);
            Assert.Equal(new[] { "lever_sucsess", "box_release" }, done.Where(n => n.StartsWith("lever_s") || n == "box_release"));
            Assert.True(hammer.activeSelf);
            done.Clear();
            Tap(b[0]);
            Engine.Run(1);
            Assert.Empty(done);
        }

        [Fact]
        public void GearPuzzlePartsFollowTheOscillation()
        {
            Load(() =>
            {
                var puzzle = Add<PuzzleTbt12>("Puzzle");
                // Each private serialized field gets a new object named after the field, carrying
                // a component of the field's type, which lets T(name) later find the part by its
                // field name.
                foreach (var f in typeof(PuzzleTbt12).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.IsDefined(typeof(SerializeField))))
                {
                    var part = new GameObject(f.Name).AddComponent(f.FieldType);
                    // Plain Gear parts get no target, GearWithSpring takes (4, 8, 1) as _scaleTo,
                    // and every other part takes it as _to.
                    if (f.FieldType != typeof(Gear)) Set(part, f.FieldType == typeof(GearWithSpring) ? "_scaleTo" : "_to", new Vector3(4, 8, 1));
                    f.SetValue(puzzle, part);
                }
                var side = With<GearSide>("Side", typeof(SpriteRenderer), typeof(GearSide));
                Set(side, "_frames", Enumerable.Range(0, 3).Select(i => new Sprite("f" + i, 1, 1)).ToArray());
            });
            Transform T(string n) => GameObject.Find(n).transform;
            string Frame() => GameObject.Find("Side").GetComponent<SpriteRenderer>().sprite.name;
            // After PI/15 s the positions are 0.75 or 0.25 of the way from zero to (4, 8, 1), and
            // the spring scale is 0.75 of the way from one, for example 1 + 0.75 * 3 = 3.25.
            Engine.Step(Mathf.PI / 15);
            Assert.Equal(new[] { new Vector3(3, 6, 0.75f), new(1, 2, 0.25f), new(3, 6, 0.75f) }, new[] { "_stickLeft", "_stickBottom", "_tubmlerVertical" }.Select(n => T(n).localPosition));
            Assert.Equal(new Vector3(3.25f, 6.25f, 1), T("_gearTop").localScale);
            Assert.Equal(Mathf.Sin(Mathf.Sin(0.75f)), T("_gearLeft").localEulerAngles.z, 4);
            Assert.Equal(new[] { 67.5f, -50.625f, 27, -5.0625f }, new[] { "_gearHandleTop", "_gearLittleBottom", "_gearMiddle", "_gearLarge" }.Select(n => (float)Math.Round(T(n).localEulerAngles.z, 4)));
            Assert.Equal("f1", Frame());
            // Two more such steps bring the total time to PI/5, where the side sprite has moved on
            // to its third frame.
            Engine.Step(2 * Mathf.PI / 15);
            Assert.Equal(-6.75f, T("_gearLarge").localEulerAngles.z, 3);
            Assert.Equal("f2", Frame());
        }

        [Fact]
        public void ShapeIsSolvedByDifferentCorrectTilesInARow()
        {
            Htf01Puzzle puzzle = null;
            ButtonMapper[] tiles = null;
            Load(() =>
            {
                // Two correct tiles solve it. The first two tiles report ids 1 and 2, and the
                // third is the wrong tile.
                puzzle = Add<Htf01Puzzle>("Puzzle", "correctTilesCount", 2);
                tiles = new[] { Tile(() => puzzle.CorrectTilePressed(1)), Tile(() => puzzle.CorrectTilePressed(2)), Tile(puzzle.WrongTilePressed) };
            });
            // Id 1 twice, then a wrong tile, then id 2 leaves the puzzle unsolved. The next id 1
            // gives two different correct ids in a row, and Value becomes 1.
            foreach (var i in new[] { 0, 0, 2, 1 }) Tap(tiles[i]);
            Assert.Equal(0, puzzle.Value);
            Tap(tiles[0]);
            Assert.Equal(1, puzzle.Value);
        }

        [Fact]
        public void ColaValuesMapCycleSetAndSplit()
        {
            ButtonMapper button = null;
            ValueContainer[] v = null;
            Load(() =>
            {
                v = new[] { Add<ValueContainer>("Counter", "cycleValue", true, "maxValue", 5.0, "value", 5.0), Add<ValueContainer>("Set"), Add<ValueContainer>("Inverted") };
                button = Tile(() => v[0].AddValue(2));
                button.OnClickOff.AddListener(() => v[0].AddValue(-3));
                var held = button.GetComponent<Button>();
                // The inverted setter writes 4 while the tile's Button is up, and the other writes
                // 3 while it is held.
                Add<ValueSetter>("Setter", "condition", held, "value", 3, "target", v[1]);
                Add<ValueSetter>("InvertedSetter", "condition", held, "value", 4, "invertCondition", true, "bothSideSetter", false, "target", v[2]);
                v = v.Concat(Enumerable.Range(0, 4).Select(i => Add<ValueContainer>("Out" + i))).ToArray();
                Add<ValueSplitter>("Splitter", "sourceValue", Add<ValueContainer>("Source", "value", 2.5), "splittedValues", v[3..]);
            });
            // Holding runs OnClick: 5 + 2 = 7 passes maxValue, and the counter reads 0.
            Hold(button);
            Assert.Equal(new double[] { 0, 3, 0, 1, 1, 0, 0 }, v.Select(c => c.Value));
            // Releasing runs OnClickOff: 0 - 3 = -3 goes below zero, and the counter wraps to 5.
            Let(button);
            Assert.Equal(new double[] { 5, 1, 4, 1, 1, 0, 0 }, v.Select(c => c.Value));
        }

        [Fact]
        public void VariableValuesCycleClampRandomizeAndFeedFilters()
        {
            VariableValue[] v = null;
            ValueClamped clamped = null;
            GravityValue gravity = null;
            RealtimeValue clock = null;
            Transform dial = null;
            Load(() =>
            {
                var source = Add<VariableValue>("Source", "value", 3f, "clamp", false);
                clamped = Add<ValueClamped>("Clamped", "input", source);
                v = new[] { Add<VariableValue>("Follower", "input", clamped, "clamp", false), Add<VariableValue>("Cycled", "value", 1.25f, "cycle", true),
                    Add<VariableValue>("Below", "value", -0.25f, "cycle", true), Add<VariableValue>("Over", "value", 1.5f),
                    Add<VariableValue>("Random", "value", 5f, "clamp", false, "randomize", true), source };
                var half = Add<VariableValue>("Half", "value", 0.5f);
                dial = Add<RotateWithValue>("Dial", "value", Add<ValueDamper>("Damper", "value", half), "multiplier", 1f).transform;
                gravity = Add<GravityValue>("Gravity", "input", half, "gravity", 100f);
                clock = Add<RealtimeValue>("Clock");
            });
            Engine.Step();
            // After one step, 3 passed through the clamp gives 1, cycling 1.25 gives 0.25 and
            // -0.25 gives 0.75, and 1.5 clamps to 1.
            Assert.Equal(new[] { 1, 0.25f, 0.75f, 1 }, v.Take(4).Select(x => x.Get()));
            Assert.InRange(v[4].Get(), 0, 1);
            Assert.Equal(-0.0095f, dial.localEulerAngles.z, 4);
            Assert.Equal(0.6f, gravity.Get(), 4);
            // Setting the clamped value reaches the unclamped source as 0, so after three seconds
            // both Follower and Source read 0.
            clamped.SetValue(-2);
            Engine.Run(3);
            Assert.Equal(new[] { 0f, 0f }, new[] { v[0].Get(), v[5].Get() });
            Assert.Equal(-0.5f, dial.localEulerAngles.z, 1);
            Engine.Step(3600);
            // The clock reads the fraction of the day with stepped time added: (seconds today +
            // 3600) / 86400.
            Assert.Equal((DateTime.Now.TimeOfDay.TotalSeconds + 3600) / 86400, clock.Get(), 0.001);
        }

        [Fact]
        public void DistanceTurnsADialAndGridSnapsOnceLetGo()
        {
            DistanceValue near = null, far = null;
            Transform dial = null;
            TouchInteractable touch = null;
            VariableValue slider = null;
            Load(() =>
            {
                var target = new GameObject("Target").transform;
                target.position = new Vector3(2.5f, 0);
                near = Add<DistanceValue>("Near", "target", target);
                // The target sits 2.5 away, past Far's maximum of 2, and Far reads 0.
                far = Add<DistanceValue>("Far", "target", target, "inverted", true, "clamped", true, "maximum", 2f);
                dial = Add<RotateWithValue>("Dial", "value", near).transform;
                touch = Add<TouchInteractable>("Touch");
                slider = Add<VariableValue>("Slider", "value", 0.62f);
                Add<GridValue>("Grid", "input", slider, "button", touch, "buttonActiveState", true);
            });
            Hold(touch);
            Assert.Equal(0.62f, slider.Get());
            // The grid leaves the slider alone while it is held. Once let go, the slider moves
            // toward 0.6: near 0.61 after 0.25 s, and there after a further 0.5 s.
            Let(touch, 0.25f);
            Assert.Equal(0.61f, slider.Get(), 2);
            Engine.Run(0.5f);
            Assert.Equal(0.6f, slider.Get(), 4);
            Assert.Equal(-90, dial.localEulerAngles.z, 3);
            Assert.Equal(0, far.Get());
            near.SetValue(0.5f);
            Assert.Equal(0.5f, near.Get(), 4);
        }

        [Fact]
        public void CounterCountsEntriesAndElbeniaValueMapsItsRange()
        {
            VariableValue input = null;
            ValueCounter counter = null;
            Load(() => counter = Add<ValueCounter>("Counter", "input", input = Add<VariableValue>("Lever"), "count", 2));
            Engine.Step();
            // With count 2, each rise of the input to 1 adds 0.5, while staying at 1 or dropping
            // to 0 adds nothing, and the third rise stays at 1.
            Assert.Equal(new[] { 0.5f, 0.5f, 0.5f, 1, 1, 1 }, new[] { 1f, 1f, 0f, 1f, 0f, 1f }.Select(v => { input.SetValue(v); Engine.Step(); return counter.Get(); }));
            // Maps 0..1 onto 10..20: 10 + 0.25 * 10 = 12.5, Real 15 gives 0.5, and values past
            // either end clamp.
            var e = new ElbeniaValue(0.25f, 10, 20);
            Assert.Equal(12.5f, e.Real);
            e.Real = 15;
            Assert.Equal(0.5f, e.Value);
            e.Real = 25;
            Assert.Equal(1, e.Value);
            e.Value = -1;
            Assert.Equal(10, e.Real);
        }

        [Fact]
        public void MemoryKeepsValuesByNameAndThresholdBandsTheCurve()
        {
            Memory memory = null;
            Load(() => memory = Add<Memory>("Memory"));
            memory.Set("door", 1);
            // A second Set under the same name replaces the first value.
            memory.Set("door", 0.5f);
            Assert.True(memory.Has("door") && !memory.Has("key"));
            Assert.Equal(0.5f, memory.Get("door"));
            Assert.Throws<KeyNotFoundException>(() => memory.Get("key"));
            var t = new Calnevia.Core.Threshold();
            // With the default threshold, 0.995 is in and 0.5 is out, and Epsilon accepts 0.005
            // but not 0.02.
            Assert.True(t.In(0.995f) && t.Out(0.5f) && t.Epsilon(0.005f) && !t.Epsilon(0.02f));
            // A curve falling from 1 to 0 turns the inputs around, so 0.005 is now in and 0.995
            // out.
            t.curve = AnimationCurve.Linear(0, 1, 1, 0);
            Assert.True(t.In(0.005f) && t.Out(0.995f));
            t.including = false;
            Assert.True(t.Out(0.005f) && t.In(0.5f));
        }
    }
}
