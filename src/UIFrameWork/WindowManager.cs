/*
 * Keeps one GameObject per window ID. CreateWindow instantiates the prefab under Global.UIRoot on
 * first use and afterwards only reactivates it. HideWindow deactivates the window, and CloseWindow
 * destroys it. Global.UIRoot must be set first, as GameStart's Awake does.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

namespace UIFrameWork
{
    /// <summary> Opens each window from its prefab in Resources under the UI root, or shows it again. </summary>
    public class WindowManager
    {
        public static readonly WindowManager Instance = new WindowManager();

        private Dictionary<WindowID, GameObject> _windows = new Dictionary<WindowID, GameObject>();

        public void CreateWindow(WindowID id)
        {
            GameObject window = Find(id);
            if (window == null)
            {
                // The enum name becomes the path, so WindowID_Main loads "Windows/WindowID_Main".
                window = NGUITools.AddChild(Global.UIRoot, Resources.Load<GameObject>("Windows/" + id));
                _windows[id] = window;
            }
            window.SetActive(true);
        }

        public void CloseWindow(WindowID id, Action callback)
        {
            GameObject window = Find(id);
            if (window != null)
                UnityEngine.Object.Destroy(window);
            // The callback runs at once, also when no window was open.
            if (callback != null)
                callback();
        }

        public void HideWindow(WindowID id, Action callback)
        {
            GameObject window = Find(id);
            if (window != null)
                window.SetActive(false);
            if (callback != null)
                callback();
        }

        private GameObject Find(WindowID id)
        {
            GameObject window;
            _windows.TryGetValue(id, out window);
            return window;
        }
    }
}
