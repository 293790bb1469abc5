using System;
using UnityEngine;

namespace com.sytelor
{
    public class GoodsCommonItemModel
    {
        public string goods_name;
        /// <summary> The thumbnail's address on the server. </summary>
        public string goods_thumb;
        private Texture2D _thumbnail;

        /// <summary> Downloads the thumbnail once; null when it cannot be had. </summary>
        public void GetThumbnail(Action<Texture2D> callback)
        {
            if (_thumbnail != null)
            {
                callback(_thumbnail);
                return;
            }
            CoroutineManager.Execute(ModelManager.Wait(ModelManager.Client.GetByteArrayAsync(AppConfig.ServerUrl + goods_thumb), bytes =>
            {
                if (bytes != null)
                {
                    _thumbnail = new Texture2D(2, 2);
                    _thumbnail.LoadImage(bytes);
                }
                callback(_thumbnail);
            }));
        }
    }
}
