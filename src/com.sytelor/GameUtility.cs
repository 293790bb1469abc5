using System;
using UnityEngine;

namespace com.sytelor
{
    public static class GameUtility
    {
        /// <summary> The first object of that name below the parent. </summary>
        public static GameObject FindChild(Transform parent, string name)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                GameObject found = child.gameObject.name == name ? child.gameObject : FindChild(child, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        public static Transform FindChild(GameObject parent, string name)
        {
            GameObject found = FindChild(parent.transform, name);
            return found != null ? found.transform : null;
        }

        /// <summary> Shows the texture fitted into size x size, keeping its aspect. </summary>
        public static void AdjustImageSize(int size, Texture texture, UITexture uiTexture)
        {
            int longer = Math.Max(texture.width, texture.height);
            uiTexture.mainTexture = texture;
            uiTexture.width = size * texture.width / longer;
            uiTexture.height = size * texture.height / longer;
        }

        /// <summary> Cuts the text to width / fontSize characters, ending in ending or "...". </summary>
        public static void LabelWrap(UILabel label, string text, string ending)
        {
            if (ending == null)
                ending = "...";
            int length = label.width / label.fontSize;
            label.text = text.Length <= length ? text : text.Substring(0, length - ending.Length) + ending;
        }
    }
}
