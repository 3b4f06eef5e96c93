// The stand-in for the Unity engine, continued: UI and scenes.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value, maxValue = 1;
        public float normalizedValue => value / maxValue;
    }

    public class Image : Behaviour { public Color color; }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; }

    public static class SceneManager
    {
        public static List<Action> scenes = new(); // stand-in only: the build order, laid out in code
        static int active;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        /// <summary>
        /// Loads at once, within this call, unlike Unity, where the scene is loaded in the next
        /// frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Count)
            {
                Debug.Log($"Scene {sceneBuildIndex} couldn't be loaded: it is not in the build order.");
                return;
            }
            active = sceneBuildIndex;
            PlayMode.Clear();
            scenes[sceneBuildIndex]();
        }
    }
}
