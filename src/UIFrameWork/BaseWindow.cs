/*
 * Base for every window. On Awake a subclass first sets its ID, then runs its own setup. GetWidget
 * finds a named WindowWidget anywhere below the window, depth-first.
 */
using UnityEngine;
using com.sytelor;

namespace UIFrameWork
{
    public abstract class BaseWindow : MonoBehaviour
    {
        public WindowID ID { get; protected set; }

        void Awake()
        {
            SetWindowID();
            InitWindowOnAwake();
        }

        protected abstract void SetWindowID();

        protected virtual void InitWindowOnAwake()
        {
        }

        /// <summary> The WindowWidget on the child of that name, or null. </summary>
        public WindowWidget GetWidget(string name)
        {
            Transform child = GameUtility.FindChild(gameObject, name);
            return child != null ? child.GetComponent<WindowWidget>() : null;
        }
    }
}
