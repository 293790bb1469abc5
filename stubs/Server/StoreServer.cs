// Replacement for the store's web server, on localhost: login, store, tryout and the thumbnails.
// The accounts are seeded from accounts.json and held in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;

public static class StoreServer
{
    class Account
    {
        public string account;
        public string password;
        public string store_name;
        public string[] posters;
    }

    static readonly string Folder = AppContext.BaseDirectory;
    static readonly Dictionary<string, Account> Tokens = new Dictionary<string, Account>();
    static List<Account> _accounts;

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? int.Parse(args[0]) : 5080);
        Thread.Sleep(Timeout.Infinite);
    }

    public static void Start(int port)
    {
        _accounts = JsonConvert.DeserializeObject<List<Account>>(File.ReadAllText(Path.Combine(Folder, "accounts.json")));
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://localhost:" + port + "/");
        listener.Start();
        new Thread(() =>
        {
            while (true)
                Answer(listener.GetContext());
        }) { IsBackground = true }.Start();
    }

    static void Answer(HttpListenerContext context)
    {
        string route = context.Request.Url.AbsolutePath.Trim('/');
        string file = Path.Combine(Folder, "thumbs", Path.GetFileName(route));
        byte[] body = new byte[0];
        if (!route.StartsWith("thumbs/"))
            body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Reply(route, HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd()))));
        else if (File.Exists(file))
            body = File.ReadAllBytes(file);
        else
            context.Response.StatusCode = 404;
        context.Response.Close(body, false);
    }

    static object Reply(string route, NameValueCollection form)
    {
        Account account = route == "login" ? _accounts.Find(a => a.account == form["account"] && a.password == form["password"]) : null;
        if (route == "login" && account != null)
        {
            string token = Guid.NewGuid().ToString("N");
            Tokens[token] = account;
            return new { errcode = 0, token };
        }
        if (route == "store" && Tokens.TryGetValue(form["token"] ?? string.Empty, out account))
            return new { errcode = 0, account.store_name, account.posters };
        if (route == "tryout" && !_accounts.Exists(a => a.account == form["phone"]))
        {
            account = new Account { account = form["phone"], password = "try" + Random.Shared.Next(100000, 1000000), store_name = form["name"], posters = new string[0] };
            _accounts.Add(account);
            return new { errcode = 0, tryout_name = account.password };
        }
        string errmsg = route == "login" ? "账号或密码错误" : route == "store" ? "登录已失效，请重新登录" : route == "tryout" ? "该手机号已申请过试用" : "未知的请求";
        return new { errcode = 1, errmsg };
    }
}
