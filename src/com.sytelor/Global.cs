using UnityEngine;

namespace com.sytelor
{
    public static class Global
    {
        public static StoreModel Store;
        public static GameObject UIRoot;
        /// <summary> The default thumbnail. </summary>
        public static Texture Thumbnail;
    }

    public static class AppConfig
    {
        /// <summary> Whether the paving frame may rotate. </summary>
        public static bool IsEnableTileRotation;
        /// <summary> The store's web server. </summary>
        public static string ServerUrl = "http://localhost:5080/";
    }
}
