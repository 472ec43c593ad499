using System.Reflection;
using System.Text;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the start (host/) does, against one in-process server stand-in, with its own data folder.</summary>
public static class GameRun
{
    static Microsoft.AspNetCore.Builder.WebApplication server;
    static readonly HttpClient http = new HttpClient();
    public static string Url;

    public static void Start()
    {
        if (server == null)
        {
            server = ServerHost.Start("http://127.0.0.1:0");
            Url = server.Urls.First();
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", Url + "/");
        }
        if (WebSocketService.WebSocket != null) WebSocketService.ForceCloseSocket();
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
        foreach (GameEvent.EventIdType id in Enum.GetValues(typeof(GameEvent.EventIdType)))
        {
            GameEvent.EventCenter.UnRegister(id, null);   // handlers and queued gifts of the last game
            GameEvent.EventCenter.Clear(id);
        }
        EngineLoop.Reset();
        GameStart.Boot();
        GameStart.RegisterScenes();
        GameStart.LoadFirstScene();
        EngineLoop.Step();   // the first scene's Start
    }

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    public static bool Until(Func<bool> done, float seconds = 10) => EngineLoop.RunUntil(done, seconds);

    public static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>Types the account and password into the login screen and signs in, as a user does.</summary>
    public static void Login(string account = "tester", string password = "secret")
    {
        var login = Find<Login>();
        login.AccountInput.text = "";
        login.PasswordInput.text = "";
        login.AccountInput.Type(account);
        login.PasswordInput.Type(password);
        login.OnClickLogin();
    }

    /// <summary>Seventeen viewers (more than List.Sort sorts by insertion) joining camp `camp` by comment, all with equal scores.</summary>
    public static void Crowd(int camp) => Push("live_comment", "{\"Data\":{\"List\":[" + string.Join(",", Enumerable.Range(0, 17).Select(i =>
        $"{{\"UserId\":\"c{i}\",\"Nickname\":\"c{i}\",\"AvatarUrl\":\"\",\"Camp\":{camp},\"Content\":\"{camp + 1}\"}}")) + "]}}");

    /// <summary>The handlers left on the Complete event of the like effect's skeleton.</summary>
    public static int CompleteHandlers(GameObject effect) => ((Delegate)typeof(Spine.AnimationState).GetField("Complete", BindingFlags.NonPublic | BindingFlags.Instance)
        .GetValue(effect.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState))?.GetInvocationList().Length ?? 0;

    /// <summary>Sends a live-stream message to every connected client through the stand-in's door.</summary>
    public static void Push(string evt, string payloadJson)
    {
        var body = new StringContent("{\"Event\":\"" + evt + "\",\"Payload\":" + payloadJson + "}", Encoding.UTF8, "application/json");
        http.PostAsync(Url + "/push", body).GetAwaiter().GetResult().EnsureSuccessStatusCode();
    }
}
