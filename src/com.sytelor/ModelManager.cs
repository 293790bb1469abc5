/*
 * Talks to the web server at AppConfig.ServerUrl. Post sends a form over the shared HttpClient,
 * and a coroutine polls the task each frame. The JSON answer becomes a model handed to the
 * callback along with a success flag. OnLogin keeps the token for later requests and saves the
 * login on success. OnLogout clears the token and fires onLogoutEvent. Callbacks run inside the
 * coroutine, not on the HTTP task.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace com.sytelor
{
    public static class ModelManager
    {
        public static Action onLogoutEvent;

        internal static string Token;
        internal static readonly HttpClient Client = new HttpClient();

        public static void OnLogin(string account, string password, bool keepPassword, Action<KeyValuePair<bool, TokenModel>> callback)
        {
            Post<TokenModel>("login", new Dictionary<string, string> { { "account", account }, { "password", password } }, tokenKV =>
            {
                if (tokenKV.Key)
                {
                    Token = tokenKV.Value.token;
                    // With keepPassword false the password is saved as null, so only the account
                    // is remembered.
                    new LoginInfo { Account = account, Password = keepPassword ? password : null, KeepPassword = keepPassword }.Save();
                }
                callback(tokenKV);
            });
        }

        public static void OnLogout()
        {
            Token = null;
            if (onLogoutEvent != null)
                onLogoutEvent();
        }

        /// <summary> The key is true only for errcode 0; with no answer the model is empty. </summary>
        internal static void Post<T>(string route, Dictionary<string, string> form, Action<KeyValuePair<bool, T>> callback) where T : Model, new()
        {
            CoroutineManager.Execute(Wait(PostAsync(route, form), json =>
            {
                // A failed request gives null json, and the callback then gets an empty model,
                // never null. An answer with no errcode field deserializes it as 0 and so counts
                // as success.
                T model = json == null ? null : JsonConvert.DeserializeObject<T>(json);
                callback(new KeyValuePair<bool, T>(model != null && model.errcode == 0, model ?? new T()));
            }));
        }

        private static async Task<string> PostAsync(string route, Dictionary<string, string> form)
        {
            HttpResponseMessage response = await Client.PostAsync(AppConfig.ServerUrl + route, new FormUrlEncodedContent(form));
            // A reply with any HTTP status is read as the answer. Only an exception makes the task
            // fail.
            return await response.Content.ReadAsStringAsync();
        }

        /// <summary> Calls back with the task's result, or the default if it failed. </summary>
        internal static IEnumerator Wait<T>(Task<T> task, Action<T> callback)
        {
            while (!task.IsCompleted)
                yield return null;
            // A faulted or canceled task gives default(T), which is null for the string answers.
            callback(task.Status == TaskStatus.RanToCompletion ? task.Result : default(T));
        }
    }
}
