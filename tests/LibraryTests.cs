/*
 * Exercises the kit's helpers one piece at a time: keyed callbacks, the callback registry,
 * directory copying, transform and body setters, math and time helpers, the kit managers' settings
 * and catalogues, and the remote switches against a local HTTP server. Tests that use the engine
 * first call Engine.Reset or Play.Launch, and Play.Log captures the console so that logged
 * exceptions can be checked.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using VELMENEX.DevKit;
using Xunit;

public class LibraryTests
{
    [Fact]
    public void CallbacksRunPerKeyAndArityWithHandlersIsolated()
    {
        var cbi = new CallbackInfo();
        int runs = 0;
        string seen = null;
        // The throwing handler sits between two counters, so runs reaching 2 shows that one
        // failing handler does not stop the others and that its exception only reaches the log.
        cbi.Add("k", () => runs++);
        cbi.Add("k", () => throw new InvalidOperationException());
        cbi.Add("k", () => runs++);
        cbi.Add<string>("k", s => seen = s);
        string log = Play.Log(() =>
        {
            // With no argument only the zero-argument handlers run; with one string only the
            // string handler runs, so runs stays 2 and seen becomes one.
            cbi.Run("k");
            cbi.Run("k", "one");
        });
        Assert.Equal(2, runs);
        Assert.Equal("one", seen);
        Assert.Contains("InvalidOperationException", log);

        // Once an int handler is added under the same key and the same one-argument arity, Run
        // with a string no longer reaches the string handler, so seen stays one.
        cbi.Add<int>("k", i => runs += i);
        cbi.Run("k", "two");
        Assert.Equal("one", seen);
        cbi.Add<int, int>("k", (a, b) => runs = a + b);
        cbi.Add<int, int, int>("k", (a, b, c) => runs = a + b + c);
        cbi.Add<int, int, int, int>("k", (a, b, c, d) => runs = a + b + c + d);
        // Each handler assigns rather than adds, so each result shows that only the handler of the
        // matching arity ran: 1+2 is 3, 1+2+3 is 6, 1+2+3+4 is 10.
        cbi.Run("k", 1, 2);
        Assert.Equal(3, runs);
        cbi.Run("k", 1, 2, 3);
        Assert.Equal(6, runs);
        cbi.Run("k", 1, 2, 3, 4);
        Assert.Equal(10, runs);

        // A handler set under the empty key runs for a null key, so null is looked up as the empty
        // key.
        cbi.Set(string.Empty, () => runs = -1);
        cbi.Run(null);
        Assert.Equal(-1, runs);
        Assert.Null(cbi.Get("missing"));
    }

    [Fact]
    public void CallbackManagerKeepsInfosByIdUntilTheyExpire()
    {
        Engine.Reset();
        var cbi = new CallbackInfo();
        // Set returns a generated id beginning with id, and Get with that id returns the same
        // instance.
        string id = CallbackManager.Set(cbi);
        Assert.StartsWith("id", id);
        Assert.Same(cbi, CallbackManager.Get(id));
        // An unknown id still yields an info, not null.
        Assert.NotNull(CallbackManager.Get("unknown"));
        // After 301 seconds of engine time, the next Set (here with null) drops the expired entry,
        // so the old id no longer maps to the same info.
        Engine.Run(301);
        CallbackManager.Set(null);
        Assert.NotSame(cbi, CallbackManager.Get(id));
    }

    [Fact]
    public void DirectoryCopyKeepsOrReplacesPerOverwrite()
    {
        // A unique temp root keeps runs apart. Both trees hold a.txt and sub/b.txt with different
        // text, so each copy shows whether it overwrote.
        string root = Path.Combine(Path.GetTempPath(), "direx-" + Guid.NewGuid().ToString("N"));
        string from = Path.Combine(root, "from"), to = Path.Combine(root, "to");
        Directory.CreateDirectory(Path.Combine(from, "sub"));
        File.WriteAllText(Path.Combine(from, "a.txt"), "new");
        File.WriteAllText(Path.Combine(from, "sub", "b.txt"), "new b");
        Directory.CreateDirectory(Path.Combine(to, "sub"));
        File.WriteAllText(Path.Combine(to, "a.txt"), "old");
        File.WriteAllText(Path.Combine(to, "sub", "b.txt"), "old b");
        try
        {
            // Without overwrite, existing files keep their old text at both levels.
            new DirectoryInfo(from).CopyTo(to);
            Assert.Equal("old", File.ReadAllText(Path.Combine(to, "a.txt")));
            Assert.Equal("old b", File.ReadAllText(Path.Combine(to, "sub", "b.txt")));
            new DirectoryInfo(from).CopyTo(to, true);
            Assert.Equal("new", File.ReadAllText(Path.Combine(to, "a.txt")));
            Assert.Equal("new b", File.ReadAllText(Path.Combine(to, "sub", "b.txt")));
            // The target's parent directories do not exist yet, and Copy creates them.
            DirectoryEX.Copy(from, Path.Combine(root, "fresh", "deep"));
            Assert.Equal("new b", File.ReadAllText(Path.Combine(root, "fresh", "deep", "sub", "b.txt")));
        }
        finally
        {
            // Runs even when an assert fails.
            Directory.Delete(root, true);
        }
    }

    [Fact]
    public void SettersReplaceOneComponent()
    {
        Engine.Reset();
        var parent = new GameObject("parent").transform;
        parent.position = new Vector3(1, 2, 3);
        var child = new GameObject("child").transform;
        child.SetParent(parent);
        // SetParent keeps the child at the world origin, so its local position starts at -1, -2,
        // -3; a world z of -2 is then a local z of -5.
        child.SetPositionZ(-2);
        Assert.Equal(-5, child.localPosition.z);
        // Local y 4 plus 1 gives local y 5, which with the parent's y of 2 is world y 7; world x
        // stays 0.
        child.SetLocalPositionY(4);
        child.AddLocalPositionY(1);
        Assert.Equal(new Vector3(0, 7, -2), child.position);
        child.SetLocalScaleX(2);
        Assert.Equal(new Vector3(2, 1, 1), child.localScale);
        // Each setter changes one angle and keeps the others: local z 30, then world x 10, gives
        // local (10, 0, 30) because the parent is unrotated.
        child.SetLocalEulerAnglesZ(30);
        child.SetEulerAnglesX(10);
        Assert.Equal(new Vector3(10, 0, 30), child.localEulerAngles);

        var body = child.gameObject.AddComponent<Rigidbody>();
        // Velocity y becomes 3 and then 4, while x and z stay 0.
        body.SetVelocityY(3);
        body.AddVelocityY(1);
        Assert.Equal(new Vector3(0, 4, 0), body.velocity);
        var text = child.gameObject.AddComponent<Text>();
        // Only the alpha of the default white changes.
        text.SetTextA(0.5f);
        Assert.Equal(new Color(1, 1, 1, 0.5f), text.color);
    }

    [Fact]
    public void HelpersMeasureAnglesDistancesAndTime()
    {
        // The z of 5 does not change the result: (-1, 0) points to 180, and down is -90 in
        // Angle180 and 270 in Angle360.
        Assert.Equal(180, MyFunction.Angle180(new Vector3(-1, 0, 5)), 3);
        Assert.Equal(-90, MyFunction.Angle180(Vector3.down), 3);
        Assert.Equal(270, MyFunction.Angle360(Vector3.down), 3);
        // The result is 5 from x 3 and y 4 even though z differs by 18, so only x and y are
        // measured.
        Assert.Equal(5, MyFunction.Distance(new Vector3(0, 0, 9), new Vector3(3, 4, -9)), 4);
        // Ten seconds after the epoch in local time converts to 10, so the result is whole seconds
        // since 1970 in local time.
        Assert.Equal(10, MyFunction.ConvertDateTimeInt(TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(10)));

        Engine.Reset();
        var host = new GameObject("host").AddComponent<GameAddSet>();
        bool done = false;
        // DelayDo waits 0.5 s of engine time: the action has not run at 0.4 s and has run at 0.6
        // s.
        host.StartCoroutine(MyFunction.DelayDo(() => done = true, 0.5f));
        Engine.Run(0.4f);
        Assert.False(done);
        Engine.Run(0.2f);
        Assert.True(done);
        Assert.Matches(@"^\d", Play.Log(() => MyFunction.PrintActionTime(() => { })));
    }

    [Fact]
    public void KitPartsReadTheirSettingsAndCatalogues()
    {
        Play.Launch();
        Assert.Equal("YOUR_APP_ID", VELMENEX.DevKit.APP.Manager.AppId);
        Assert.Equal("default", VELMENEX.DevKit.APP.Manager.Channel);
        Assert.Equal("https://www.baidu.com/", VELMENEX.DevKit.APP.Manager.AppUrl);
        try
        {
            // AppUrl depends on Application.platform, and the finally restores LinuxPlayer even
            // when an assert fails.
            Application.platform = RuntimePlatform.IPhonePlayer;
            Assert.Equal("https://itunes.apple.com/app/idYOUR_APP_ID", VELMENEX.DevKit.APP.Manager.AppUrl);
            Application.platform = RuntimePlatform.Android;
            Assert.EndsWith("?id=" + Application.identifier, VELMENEX.DevKit.APP.Manager.AppUrl);
        }
        finally
        {
            Application.platform = RuntimePlatform.LinuxPlayer;
        }

        // PlayerId is empty until the account is marked as a visitor, and then it is the device's
        // unique identifier.
        Assert.Equal(string.Empty, VELMENEX.DevKit.Game.Account.Manager.PlayerId);
        VELMENEX.DevKit.Game.Account.Manager.Instance.visitor = true;
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, VELMENEX.DevKit.Game.Account.Manager.PlayerId);

        // Catalogue entries are found by id or by name, and an unknown id gives null.
        Assert.Equal("90金币", VELMENEX.DevKit.Game.IAP.Manager.GetDataById("gold90").name);
        Assert.Equal(6, VELMENEX.DevKit.Game.IAP.Manager.GetDataByName("90金币").price);
        Assert.Equal(2, VELMENEX.DevKit.Game.IAP.Manager.GetProducts.Count);
        Assert.Equal("Stage 10", VELMENEX.DevKit.Game.Achievement.Manager.GetDataById("stage10").name);
        Assert.Equal("best", VELMENEX.DevKit.Game.Leaderboard.Manager.GetDataByName("Best Score").id);
        Assert.Null(VELMENEX.DevKit.Game.Leaderboard.Manager.GetDataById("none"));
    }

    [Fact]
    public void KitManagersSkipBadEntries()
    {
        Engine.Reset();
        var go = new GameObject("kit");
        // The object stays inactive while the lists are assigned, so the managers load these lists
        // only when it is activated below.
        go.SetActive(false);
        // Each list has one valid entry and one that is not a JSON object; only the valid one is
        // kept, and the bad one is logged rather than stopping the load.
        go.AddComponent<VELMENEX.DevKit.Game.Leaderboard.Manager>().dataList = new[] { "{\"id\":\"a\",\"name\":\"A\"}", "{not json" };
        go.AddComponent<VELMENEX.DevKit.Game.Achievement.Manager>().dataList = new[] { "[1]", "{\"id\":\"b\",\"name\":\"B\"}" };
        // Given no list, the IAP manager ends with no products.
        go.AddComponent<VELMENEX.DevKit.Game.IAP.Manager>();
        string log = Play.Log(() => go.SetActive(true));
        Assert.Single(VELMENEX.DevKit.Game.Leaderboard.Manager.GetProducts);
        Assert.Equal("B", VELMENEX.DevKit.Game.Achievement.Manager.GetProducts[0].name);
        Assert.Single(VELMENEX.DevKit.Game.Achievement.Manager.GetProducts);
        Assert.Empty(VELMENEX.DevKit.Game.IAP.Manager.GetProducts);
        Assert.Contains("Exception", log);
    }

    [Theory]
    [InlineData("{\"comment\":\"on\",\"promo\":\"off\"}", 200, true, false)]
    [InlineData("{\"promo\":\"on\"}", 200, false, true)]
    [InlineData("{\"comment\":\"on\"}", 500, false, false)]
    public void RemoteSwitchesFollowTheServer(string reply, int status, bool comment, bool promo)
    {
        // Port 0 makes the TcpListener pick a free port, which is then handed to the HTTP server.
        var port = new TcpListener(IPAddress.Loopback, 0);
        port.Start();
        int number = ((IPEndPoint)port.LocalEndpoint).Port;
        port.Stop();
        using var server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:" + number + "/");
        server.Start();
        string query = null;
        // Serves exactly one request, recording its query and answering with the status and body
        // of the case.
        var serve = Task.Run(() =>
        {
            var context = server.GetContext();
            query = context.Request.Url.Query;
            context.Response.StatusCode = status;
            var body = Encoding.UTF8.GetBytes(reply);
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        });
        // The query assert below shows that {0} and {1} are filled with the remote id and the app
        // version.
        Play.Launch(true, "http://127.0.0.1:" + number + "/check?appId={0}&appVersion={1}");
        var red = GameManager.instance.GetComponent<BelviNia.RedSystemController>();
        // Engine time advances until the server task ends, capped at 500 steps of 0.1 s; real
        // sleeps between steps then let the reply reach the controller.
        for (int i = 0; i < 500 && !serve.IsCompleted; i++)
            Engine.Run(0.1f);
        serve.Wait(5000);
        for (int i = 0; i < 50; i++)
        {
            System.Threading.Thread.Sleep(10);
            Engine.Step();
        }
        // The flags follow the reply only on status 200: on sets a flag and a missing key leaves
        // it false, and the 500 case leaves both false even though comment is on.
        Assert.Equal("?appId=YOUR_REDSYSTEM_ID&appVersion=1.0", query);
        Assert.Equal(comment, red.commentFlag);
        Assert.Equal(promo, red.promoFlag);
    }
}
