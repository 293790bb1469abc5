using System.Collections.Generic;

namespace com.sytelor
{
    /// <summary> What every answer of the server carries; errcode 0 is success. </summary>
    public class Model
    {
        public int errcode;
        public string errmsg;
    }

    public class TokenModel : Model
    {
        public string token;
    }

    public class StoreModel : Model
    {
        public string store_name;
        public List<string> posters;

        public bool HasPoster()
        {
            return posters != null && posters.Count > 0;
        }
    }

    public class TryoutModel : Model
    {
        public string tryout_name;
    }
}
