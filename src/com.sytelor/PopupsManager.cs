/*
 * Creates popups from "Popups/" prefabs under Global.UIRoot and keeps alerts, loading popups and
 * confirms in a stack. Close destroys the most recently shown one still alive. Toasts are not
 * stacked and destroy themselves after two seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.sytelor
{
    /// <summary> Each popup is a prefab from Resources put under the UI root. </summary>
    public static class PopupsManager
    {
        private static List<GameObject> _popups = new List<GameObject>();

        public static void ShowAlert(string content, string button, Action callback)
        {
            ShowAlert(null, content, button, callback);
        }

        public static void ShowAlert(string title, string content, string button, Action callback)
        {
            _popups.Add(Show("Alert", title, content, button, callback));
        }

        public static void ShowLoading()
        {
            _popups.Add(Show("Loading", null, null, null, null));
        }

        internal static void ShowConfirm(string content, Action callback)
        {
            _popups.Add(Show("ConfirmWithoutTitle", null, content, null, callback));
        }

        /// <summary> Closes the last popup shown. </summary>
        public static void Close()
        {
            // Popups already destroyed, such as one closed by its own button, compare equal to
            // null in Unity. They are dropped first, so Close never picks one that is gone.
            _popups.RemoveAll(popup => popup == null);
            if (_popups.Count > 0)
            {
                UnityEngine.Object.Destroy(_popups[_popups.Count - 1]);
                _popups.RemoveAt(_popups.Count - 1);
            }
        }

        public static void ShowToastShortTime(string text)
        {
            // Toasts are not added to the list, so Close never removes one.
            UnityEngine.Object.Destroy(Show("Toast", null, text, null, null), 2f);
        }

        private static GameObject Show(string popup, string title, string content, string button, Action callback)
        {
            GameObject go = NGUITools.AddChild(Global.UIRoot, Resources.Load<GameObject>("Popups/" + popup));
            // Renaming removes the "(Clone)" suffix that Instantiate adds to the name.
            go.name = popup;
            go.GetComponent<MessageBox>().Show(title, content, button, callback);
            return go;
        }
    }
}
