/*
 * Fills a popup's labels and wires its buttons. Show sets the texts, keeps the callback and points
 * each WindowWidget below at OnButtonClick. OnButtonClick destroys the popup and calls back only
 * for Confirm_Button.
 */
using System;
using UnityEngine;
using UIFrameWork;

namespace com.sytelor
{
    /// <summary> A popup; any button closes it, Confirm_Button also runs the callback. </summary>
    public class MessageBox : MonoBehaviour
    {
        private Action _callback;

        public int BackgroundWidth
        {
            set { GetComponent<UISprite>().width = value; }
        }

        public void Show(string title, string content, string button, Action callback)
        {
            SetText("Title_Label", title);
            SetText("Content_Label", content);
            SetText("Confirm_Button", button);
            _callback = callback;
            foreach (WindowWidget widget in GetComponentsInChildren<WindowWidget>())
                widget.OnMouseClick = OnButtonClick;
        }

        private void SetText(string child, string text)
        {
            // A null text keeps the prefab's text. A non-null text for a child the popup lacks
            // throws, since FindChild then returns null.
            if (text != null)
                GameUtility.FindChild(transform, child).GetComponent<UILabel>().text = text;
        }

        private void OnButtonClick(WindowWidget button)
        {
            Destroy(gameObject);
            if (button.gameObject.name == "Confirm_Button" && _callback != null)
                _callback();
        }
    }
}
