/*
 * Fetches or submits scores through PHPManager coroutines and fills the Rankings rows from the
 * response. Refresh and SendAndRefresh both end in GetScoresCallback. That callback hides every
 * row, then shows one row per received score and marks the row whose UserId matches the player.
 * When the response or its list is null, every row is shown with placeholder values and an offline
 * label.
 */
using PHP;
using UnityEngine;
using UnityEngine.UI;

public class HallOfFamePanel : MonoBehaviour
{
    public HallOfFameItem[] Rankings;

    /// <summary>
    /// GetScores takes level before episode, while this method's parameters come as episode then
    /// level.
    /// </summary>
    public void Refresh(string userId, int episode, int level)
    {
        StartCoroutine(PHPManager.instance.GetScores(userId, level, episode, GetScoresCallback));
    }

    public void SendAndRefresh(string userId, int score, int level, int episode)
    {
        StartCoroutine(PHPManager.instance.UpdateScores(userId, score, level, episode, GameInfo.Nickname, GetScoresCallback));
    }

    

    private void GetScoresCallback(HighscoreResponse response)
    {
        if (response != null && response.Highscores != null)
        {
            int receivedScores = response.Highscores.Count;
            
            foreach (var hallOfFameItem in Rankings)
            {
                hallOfFameItem.gameObject.SetActive(false);
            }
            
            // Rows map to scores by index, so score i fills Rankings[i] and rows past the received
            // count stay hidden.
            for (int i = 0; i < receivedScores; i++)
            {
                Rankings[i].gameObject.SetActive(true);
                bool currentPlayer = false;
                if (response.Highscores[i].UserId == PlayerProgression.UserId)
                {
                    currentPlayer = true;
                }
                Rankings[i].Refresh(response.Highscores[i].Rank, response.Highscores[i].Score, response.Highscores[i].Name, currentPlayer);
            }

        }
        else
        {
            foreach (var hallOfFameItem in Rankings)
            {
                hallOfFameItem.gameObject.SetActive(false);
            }
            
            for (int i = 0; i < Rankings.Length; i++)
            {
                Rankings[i].gameObject.SetActive(true);
                Rankings[i].Refresh("999","999","OFFLINE",false);
            }
        }
    }

}
