/*
 * Stores the account, the optional password and the keep flag as JSON in LoginInfo.json. Read
 * gives null when no file exists, and Save overwrites the whole file.
 */
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace com.sytelor
{
    /// <summary> The last successful login, saved under persistentDataPath. </summary>
    public class LoginInfo
    {
        public string Account;
        public string Password;
        public bool KeepPassword;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "LoginInfo.json"); }
        }

        public static LoginInfo Read()
        {
            return File.Exists(FilePath) ? JsonConvert.DeserializeObject<LoginInfo>(File.ReadAllText(FilePath)) : null;
        }

        public void Save()
        {
            // A password of null is written as JSON null, which is what OnLogin passes when the
            // password is not kept.
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(this));
        }
    }
}
