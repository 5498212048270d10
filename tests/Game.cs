/*
 * Test helpers over the static Engine: Start resets it before loading a scene, Get reads a binding
 * from the scene's Zenject container, and Click finds an object by path and clicks it. Tests in
 * this assembly run one at a time so they never drive the shared engine at once.
 */
using System;
using System.IO;
using Example;
using UnityEngine;
using Zenject;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Starts the example's scenes on a fresh engine and data folder, as the start does.
    public static class Game
    {
        public static void Start(string scene = "ta1", float seconds = 0.5f)
        {
            Engine.Reset();
            // A fresh GUID names each temp data folder, so saves left by one test are not read by
            // the next.
            Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid().ToString("N"));
            Scenes.Register();
            Engine.LoadScene(scene);
            Engine.Run(seconds);
        }

        public static T Get<T>() => UnityEngine.Object.FindObjectOfType<SceneContext>().Container.Resolve<T>();

        public static GameObject Find(string path) => GameObject.Find(path);

        public static void Click(string path, float seconds = 0.5f)
        {
            // A path that finds nothing throws an ArgumentException naming that path instead of
            // clicking null.
            Engine.Click(Find(path) ?? throw new ArgumentException(path));
            Engine.Run(seconds);
        }
    }
}
