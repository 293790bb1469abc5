using System;
using UnityEngine;

namespace UIFrameWork
{
    /// <summary> 窗口按钮: NGUI's click is handed on to OnMouseClick. </summary>
    public class WindowWidget : MonoBehaviour
    {
        public Action<WindowWidget> OnMouseClick;

        void OnClick()
        {
            if (OnMouseClick != null)
                OnMouseClick(this);
        }
    }
}
