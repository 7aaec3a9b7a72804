/*
 * Static helpers that build scene content in code: plain objects under a parent at a local
 * position, components on new objects, object sequences whose children are fresh objects, rows of
 * values, clips, and ready-made stars, lives and two-digit numbers. The larger builders are made
 * of the smaller ones; for example, Number calls Seq, which reaches SeqOn and then Obj for the
 * parent and each child.
 */
using System;
using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Visual;
using Scripts.Interface;
using UnityEngine;

namespace Player
{
    /// <summary>Builds what a scene holds, in code: objects, sequences, blank clips and sprites, prefabs.</summary>
    public static class Scene
    {
        public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
        {
            var go = new GameObject(name);
            // A null parent gives SetParent(null), so the object sits at the scene root; x and y
            // are set afterwards as the local position, so they count from the parent either way.
            go.transform.SetParent(parent?.transform);
            go.transform.localPosition = new Vector3(x, y);
            go.SetActive(active);
            return go;
        }

        public static T Add<T>(string name, GameObject parent = null, float x = 0, float y = 0) where T : Component, new() =>
            Obj(name, parent, x, y).AddComponent<T>();

        /// <summary>An object sequence (or a subclass) whose children are new objects of these names, showing the first.</summary>
        public static T Seq<T>(string name, GameObject parent, float x, float y, params string[] childNames) where T : ObjectSequence, new() =>
            SeqOn<T>(Obj(name, parent, x, y), childNames);

        /// <summary>Makes an existing object a sequence of new children of these names, showing the first.</summary>
        public static T SeqOn<T>(GameObject go, params string[] childNames) where T : ObjectSequence, new()
        {
            T seq = go.AddComponent<T>();
            seq.children = childNames.Select(child => Obj(child, go)).ToArray();
            // Index 0 activates the first child and deactivates the rest; with no names the array
            // is empty and nothing is shown.
            seq.setCurrentChildIndex(0);
            return seq;
        }

        public static ObjectSequence Seq(string name, GameObject parent, float x, float y, params string[] childNames) =>
            Seq<ObjectSequence>(name, parent, x, y, childNames);

        /// <summary>
        /// Calls make with 0 to count-1 in order, e.g. Row(3, f) gives [f(0), f(1), f(2)].
        /// </summary>
        public static T[] Row<T>(int count, Func<int, T> make) => Enumerable.Range(0, count).Select(make).ToArray();

        /// <summary>
        /// Numbers(0, 10) gives "0" to "9", so each child's index equals the digit it is named
        /// after.
        /// </summary>
        public static string[] Numbers(int from, int count) => Row(count, i => (from + i).ToString());

        public static AudioClip Clip(string name, float length = 1) => new AudioClip(name, length);

        public static AudioClip[] Clips(params string[] names) => names.Select(name => Clip(name)).ToArray();

        public static T Prefab<T>(T obj) where T : UnityEngine.Object => EngineHost.KeepAsPrefab(obj);

        public static ParticleSystemCleaner Stars(string name = "Stars")
        {
            GameObject go = Obj(name);
            go.AddComponent<ParticleSystem>().duration = 1;
            return Prefab(go.AddComponent<ParticleSystemCleaner>());
        }

        public static LifeHUD Lives(int count = 3)
        {
            LifeHUD hud = Add<LifeHUD>("Lives", null, -8, 4.5f);
            // Icons sit 0.6 apart from the HUD's origin; with count 3, Life1 to Life3 are at x 0,
            // 0.6 and 1.2.
            hud.lifes = Row(count, i => Obj("Life" + (i + 1), hud.gameObject, i * 0.6f));
            return hud;
        }

        /// <summary>A number shown by two digit sequences, tens and units.</summary>
        public static ObjectSequenceNumberDisplay Number(string name, float x, float y)
        {
            var display = Add<ObjectSequenceNumberDisplay>(name, null, x, y);
            // Order matters: the display fills its digits starting from the last one, so Units
            // must come last.
            display.digits = new[] { Seq("Tens", display.gameObject, -0.3f, 0, Numbers(0, 10)), Seq("Units", display.gameObject, 0.3f, 0, Numbers(0, 10)) };
            return display;
        }

        /// <summary>
        /// The closure reads Result each time it runs, so it gives null until the game has ended.
        /// </summary>
        public static Func<GameResult> Watch<T>(MainGameScript<T> game) => () => game.Result;
    }
}
