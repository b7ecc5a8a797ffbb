using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles leaderboard integration for the game, including score submission and leaderboard UI updates.
/// Uses the UM_GameServiceManager for platform-specific leaderboard operations.
/// </summary>
public class LeaderBoard : MonoBehaviour {
    // The leaderboard ID used for all score submissions and loading
    public static string leaderBoard_Id = "YOUR_LEADERBOARD_ID";

    /// <summary>
    /// Initializes leaderboard support. If services are off, does nothing.
    /// On Android, sets a specific leaderboard ID.
    /// </summary>
    public void init() {
        // With services off the Android ID is not set and no scores are loaded.
        if (Setting.isServiceOff) return; // If services are off, do nothing

        if (Application.platform == RuntimePlatform.Android) {
            // Set Android-specific leaderboard ID
            leaderBoard_Id = "Planet Hunter";
        }
        showLeaderBoard();
    }

    /// <summary>
    /// Submits the player's score to the current leaderboard.
    /// </summary>
    /// <param name="score">The score to submit.</param>
    public void submitScore(long score) {
        // Scores of 0 or below are never sent.
        if (score <= 0) return; // Do not submit zero or negative scores

        Debug.Log("submist score= " + score + " id= " + leaderBoard_Id);
        // Submits only when the service manager exists and is connected; otherwise the score is
        // dropped without a retry.
        if (SA.Common.Pattern.Singleton<UM_GameServiceManager>.HasInstance && SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.IsConnected) {
            Debug.Log("submist ");
            // Register callback for when score is submitted
            UM_GameServiceManager.ActionScoreSubmitted += HandleActionScoreSubmitted;

            // Submit the score to the leaderboard
            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.SubmitScore(leaderBoard_Id, score, 0L);
        }
    }

    /// <summary>
    /// Callback for when a score is submitted to the leaderboard.
    /// </summary>
    void HandleActionScoreSubmitted(UM_LeaderboardResult res) {
        // Unregister callback
        UM_GameServiceManager.ActionScoreSubmitted -= HandleActionScoreSubmitted;

        if (res.IsSucceeded) {
            // Score was successfully submitted; get the player's new high score
            UM_Score score = res.Leaderboard.GetCurrentPlayerScore(UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);
            Debug.Log("Score submitted, new player high score: " + score.LongScore);
        } else {
            // Score submission failed; log the error
            Debug.Log("Score submission failed: " + res.Error.Code + " / " + res.Error.Description);
        }
    }

    /// <summary>
    /// Loads the top scores for the leaderboard.
    /// </summary>
    public void showLeaderBoard() {
        // Request top scores from the server
        SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.LoadTopScores(leaderBoard_Id, 30, UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);
        // Register callback for when the leaderboard is loaded
        UM_GameServiceManager.ActionScoresListLoaded += HandleScoresListLoaded;
    }

    /// <summary>
    /// Callback for when the leaderboard scores have been loaded.
    /// Updates the UI with the top scores.
    /// </summary>
    /// <param name="res">The leaderboard result containing scores.</param>
    void HandleScoresListLoaded(UM_LeaderboardResult res) {
        // Unregister callback
        UM_GameServiceManager.ActionScoresListLoaded -= HandleScoresListLoaded;

        if (res.IsSucceeded) {
            Debug.Log("succcedd");
            // Skips UI updates if this panel was hidden while the request was pending.
            if (gameObject.activeSelf) {
                // Get the list of scores
                System.Collections.Generic.List<UM_Score> scores = res.Leaderboard.GetScoresList(UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);
                // Update UI for up to 10 scores
                for (int i = 0; i < 10; i++) {
                    // With fewer than 10 scores the remaining rows keep their previous text.
                    if (i > scores.Count - 1) continue; // Skip if no more scores

                    // Find UI Text elements for player name and score
                    Text nameText = transform.GetChild(i).GetChild(0).GetComponent<Text>();
                    Text scoreText = transform.GetChild(i).GetChild(1).GetComponent<Text>();

                    // Set player name
                    nameText.text = scores[i].Player.Name;

                    // Set score, ensuring it is not negative
                    long score = scores[i].LongScore;
                    // Negative scores display as 0.
                    if (score < 0) {
                        score = 0;
                    }
                    scoreText.text = score + string.Empty;
                }
            }
        }
        else {
            // Failed to load leaderboard; log the error
            Debug.Log("faile " + res.Error);
        }
    }
}
