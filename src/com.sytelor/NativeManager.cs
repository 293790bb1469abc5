/*
 * Hands URLs to the platform. CallPhone shows a confirm popup with the number and opens "tel:"
 * plus the number only on Confirm.
 */
using UnityEngine;

namespace com.sytelor
{
    public static class NativeManager
    {
        public static void OpenURL(string url)
        {
            Application.OpenURL(url);
        }

        /// <summary> Asks first, then dials the number. </summary>
        public static void CallPhone(string number)
        {
            PopupsManager.ShowConfirm(number, () =>
            {
                OpenURL("tel:" + number);
            });
        }
    }
}
