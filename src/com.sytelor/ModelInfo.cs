/*
 * Wraps two server calls. GetStoreInfo posts the login token to "store", optionally showing the
 * loading popup and closing it when the answer comes. OnApplyOfficialTryout posts a name and a
 * phone number to "tryout". Each callback gets a success flag and the parsed model.
 */
using System;
using System.Collections.Generic;

namespace com.sytelor
{
    public static class ModelInfo
    {
        public static void GetStoreInfo(Action<KeyValuePair<bool, StoreModel>> callback, bool showLoading)
        {
            if (showLoading)
                PopupsManager.ShowLoading();
            ModelManager.Post<StoreModel>("store", new Dictionary<string, string> { { "token", ModelManager.Token } }, storeKV =>
            {
                if (showLoading)
                    PopupsManager.Close();
                callback(storeKV);
            });
        }

        public static void OnApplyOfficialTryout(string name, string phone, Action<KeyValuePair<bool, TryoutModel>> callback)
        {
            ModelManager.Post("tryout", new Dictionary<string, string> { { "name", name }, { "phone", phone } }, callback);
        }
    }
}
