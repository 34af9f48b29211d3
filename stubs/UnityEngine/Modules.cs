// Stand-ins for Unity's UI image (UnityEngine.UI), UnityEvent (UnityEngine.Events) and scene loading
// (UnityEngine.SceneManagement). The scenes are registered in code, in the place of the build settings.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public float fillAmount = 1;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent<T0>
    {
        private Action<T0> _calls;

        public void AddListener(Action<T0> call) => _calls += call;

        public void Invoke(T0 arg0) => _calls?.Invoke(arg0);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The stand-in's build settings: what builds each scene, by build index.</summary>
        public static readonly Dictionary<int, Action> BuildSettings = new();

        public static void LoadScene(int sceneBuildIndex) => Engine.Load(BuildSettings[sceneBuildIndex]);
    }
}
