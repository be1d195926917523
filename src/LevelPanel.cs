/*
 * Shows the player's overall level, derived from all episodes. While enabled it subscribes to each
 * episode's OnStatsUpdated to stay current, and it unsubscribes on disable. Every refresh also
 * posts the value to the leaderboard service and stores it in UIManagerGame.playerLevel.
 */
using Bellaria.GameServices;
using UnityEngine;
using UnityEngine.UI;

public class LevelPanel : MonoBehaviour
{
    public Text LevelText;

    void OnDisable()
    {
        foreach (Episode playerProgressionEpisode in PlayerProgression.Episodes)
        {
            playerProgressionEpisode.OnStatsUpdated -= OnStatsUpdatedEventHandler;
        }
    }

    private void OnEnable()
    {
        foreach (Episode playerProgressionEpisode in PlayerProgression.Episodes)
        {
            playerProgressionEpisode.OnStatsUpdated += OnStatsUpdatedEventHandler;
        }

        Refresh();
    }

    private void Refresh()
    {
        // Only episodes above level 1 count, and the first such episode replaces the default 1
        // instead of adding to it. Example: levels 1, 3 and 4 give 3, then 7; if every episode is
        // at 1, the result is 1.
        int levelValue = 1;
        foreach (Episode episode in PlayerProgression.Episodes)
        {
            if (episode.Level > 1)
            {
                if (levelValue == 1)
                {
                    levelValue = episode.Level;
                }
                else
                {
                    levelValue += episode.Level;
                }
            }
        }

        BellariaGameService.Instance.PostToLeaderBoard(levelValue);

        UIManagerGame.playerLevel = levelValue;
        LevelText.text = levelValue.ToString();
    }

    private void OnStatsUpdatedEventHandler(Episode episode)
    {
        Refresh();
    }
}
