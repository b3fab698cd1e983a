using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Game Center: sign-in, the score report and the scores of one leaderboard.
/// </summary>
public static class GameSocialManager
{
    const string LEADERBOARD_ID = "score";
    static ILeaderboard leaderboard;

    public static void Init()
    {
        leaderboard = Social.CreateLeaderboard();
        leaderboard.id = LEADERBOARD_ID;
    }

    public static bool Authenticated()
    {
        return Social.localUser.authenticated;
    }

    public static void Authenticating(Action<bool> callback)
    {
        Social.localUser.Authenticate(callback);
    }

    public static void ReportScore(long score)
    {
        Social.ReportScore(score, LEADERBOARD_ID, success => Debug.Log("ReportScore " + score + " " + success));
    }

    /// <summary>
    /// Loads the scores of the scope, then the profiles of their players, then calls back with
    /// both and the local player's own score (null when it has none).
    /// </summary>
    public static void LoadScore(TimeScope timeScope, Action<IScore[], IUserProfile[], IScore> callback)
    {
        leaderboard.timeScope = timeScope;
        leaderboard.LoadScores(success =>
        {
            if (!success)
            {
                Debug.Log("LoadScores failed");
                return;
            }
            IScore[] scores = leaderboard.scores;
            IScore localUserScore = leaderboard.localUserScore;
            Social.LoadUsers(scores.Select(score => score.userID).ToArray(), users => callback(scores, users, localUserScore));
        });
    }
}
