// Stand-in for the store plug-in that gives sign-in and leaderboards (game services). It is a sign-in
// service, so it never signs in: Connect() answers on the next frame through OnPlayerDisconnected,
// IsConnected stays false, and score submits and leaderboard loads answer failed with an error.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour, new()
    {
        static T instance;
        public static bool HasInstance => instance != null;
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    var g = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(g);
                    instance = g.AddComponent<T>();
                }
                return instance;
            }
        }
    }
}

public enum UM_TimeSpan { ALL_TIME, WEEK, TODAY }
public enum UM_CollectionType { GLOBAL, FRIENDS }

public class UM_Player
{
    public string Name = "";
}

public class UM_Score
{
    public long LongScore;
    public UM_Player Player = new UM_Player();
}

public class UM_Leaderboard
{
    readonly List<UM_Score> scores = new List<UM_Score>();
    public UM_Score GetCurrentPlayerScore(UM_TimeSpan span, UM_CollectionType collection) => null;
    public List<UM_Score> GetScoresList(UM_TimeSpan span, UM_CollectionType collection) => scores;
}

public class UM_Error
{
    public int Code;
    public string Description;
    public override string ToString() => Code + " " + Description;
}

public class UM_LeaderboardResult
{
    public bool IsSucceeded;
    public UM_Leaderboard Leaderboard;
    public UM_Error Error;
}

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
    public static event Action OnPlayerConnected;
    public static event Action OnPlayerDisconnected;
    public static event Action<UM_LeaderboardResult> ActionScoreSubmitted;
    public static event Action<UM_LeaderboardResult> ActionScoresListLoaded;

    readonly List<Action> answers = new List<Action>();

    public bool IsConnected => false;

    public void Connect() => answers.Add(() => Raise(OnPlayerDisconnected));
    public void SubmitScore(string leaderboardId, long score, long context) =>
        answers.Add(() => Raise(ActionScoreSubmitted, Failed()));
    public void LoadTopScores(string leaderboardId, int count, UM_TimeSpan span, UM_CollectionType collection) =>
        answers.Add(() => Raise(ActionScoresListLoaded, Failed()));

    static UM_LeaderboardResult Failed() =>
        new UM_LeaderboardResult { IsSucceeded = false, Error = new UM_Error { Code = 1, Description = "not signed in" } };

    // Each listener is called on its own, and a failing one is logged, as the engine logs a script's exception.
    static void Raise(Action e)
    {
        if (e != null) foreach (Action a in e.GetInvocationList()) Guard(() => a());
    }
    static void Raise(Action<UM_LeaderboardResult> e, UM_LeaderboardResult r)
    {
        if (e != null) foreach (Action<UM_LeaderboardResult> a in e.GetInvocationList()) Guard(() => a(r));
    }
    static void Guard(Action a)
    {
        try { a(); } catch (Exception ex) { Debug.Log(ex.GetType().Name + ": " + ex.Message); }
    }

    void Update()
    {
        Action[] now = answers.ToArray();
        answers.Clear();
        foreach (Action a in now) a();
    }
}
