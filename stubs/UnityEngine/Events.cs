// Stand-in for UnityEngine.Events: UnityEvent keeps its listeners (Instantiate points those inside a copy at the copy).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [SerializeField] List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        /// <summary>
        /// Counts every listener here, including those added by AddListener, while Unity counts
        /// only the Inspector's persistent ones.
        /// </summary>
        public int GetPersistentEventCount() { return calls.Count; }
        public void Invoke()
        {
            foreach (var call in calls.ToArray())
            {
                if (call.Target is Object o && !o) continue;
                try { call(); }
                catch (Exception e) { Messages.Report(e); }
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [SerializeField] List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 arg)
        {
            foreach (var call in calls.ToArray())
            {
                try { call(arg); }
                catch (Exception e) { Messages.Report(e); }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Application.LoadLevelAsync(sceneBuildIndex); }
        /// <summary>
        /// The name here is the build index as text, while Unity gives the scene's own name.
        /// </summary>
        public static Scene GetActiveScene() { return new Scene { buildIndex = Application.loadedLevel, name = Application.loadedLevel.ToString() }; }
    }
}
