// Stand-in for Unity, written for this game: the UI texts and images, and scene loading.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI {

    public class Text : Component {
        public string text;
    }

    public class Image : Component {
        float fill = 1;

        public float fillAmount {
            get => fill;
            set => fill = Math.Clamp(value, 0, 1);
        }
    }
}

namespace UnityEngine.SceneManagement {

    public static class SceneManager {
        internal static readonly List<Transform> roots = new List<Transform>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        // Host-side: the code that builds the scene of that name.
        public static void AddScene(string sceneName, Action build) => builders[sceneName] = build;

        // Destroys the scene and builds the named one.
        public static void LoadScene(string sceneName) {
            if (!builders.TryGetValue(sceneName, out Action build)) {
                throw new ArgumentException($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
            }
            foreach (Transform root in roots.ToList()) Object.Destroy(root.gameObject);
            build();
        }
    }
}
