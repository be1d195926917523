/*
 * Binds a select button to the progression episode whose Code equals EpisodeCode. When unlocked it
 * shows that episode's level and progress, and when locked it shows its packet collection. Awake
 * resolves the record once. OnEnable subscribes to its stats event and refreshes, and OnDisable
 * unsubscribes, so updates arrive only while the button is active. The base Awake, OnEnable and
 * OnDisable are hidden with new and called explicitly first, because the base caches the child UI
 * parts and wires the click.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class EpisodeButton : SelectButton
{
	/// <summary>
	/// With no matching episode record the button counts as locked.
	/// </summary>
	public override bool IsLocked 
	{
		get 
		{
			if (episodeData != null) 
			{
				return !episodeData.Available;
			}
			return true;
		}
	}

	public int Level 
	{
		get 
		{
			if (episodeData != null) 
			{
				return episodeData.Level;
			}
			return 0;
		}
	}

	public Enums.Episode EpisodeCode;
	private Episode episodeData;

	new void Awake()
	{
		base.Awake();

		// Find a Episode using the Code if there is any
		var find = PlayerProgression.Episodes.Where(x => x.Code == EpisodeCode).FirstOrDefault();
		if (find != null) 
		{
			episodeData = find;
		}
	}

	new void OnEnable()
	{
		base.OnEnable();
		if (episodeData != null) 
		{
			this.episodeData.OnStatsUpdated += this.OnStatsUpdatedEventHandler;
		}
		Refresh();
	}
		
	new void OnDisable()
	{
		base.OnDisable();
		if (episodeData != null) 
		{
			this.episodeData.OnStatsUpdated -= this.OnStatsUpdatedEventHandler;
		}
	}

	private void OnStatsUpdatedEventHandler(Episode episode)
	{
		Refresh();
	}

	/// <summary>
	/// Lock visuals are set before the status, and the status is skipped entirely when no record
	/// was found.
	/// </summary>
	private void Refresh()
	{
		SetLocked(IsLocked);

		if (episodeData != null) 
		{
			UpdateStatus(episodeData.Level, episodeData.CurrentProgress, episodeData.LevelTarget);
		}
	}

	public void UpdateStatus(int currentLevel, int currentProgress, int totalProgress)
	{
		if (!IsLocked) 
		{
			// Change the value of displayed values for player only if this panel is unlocked by player.
			this.levelCountText.text = currentLevel.ToString();

			// At or above the max level the bar is drawn full and shows the completed text, and
			// the stats flag is set again on every refresh.
			if (currentLevel >= Constants.EPISODE_MAX_LEVEL) 
			{
                PlayerProgression.Statsit.Level99Reached = true;
				this.progressBar.sizeDelta = new Vector2(SelectButton.PROGRESS_BAR_SIZE, this.progressBar.rect.height);
				this.progressbarText.text = COMPLETED_STRING;
			} 
			else 
			{
				// Example: progress 3 of target 12 gives a bar 0.25 × 58 = 14.5 units wide and the
				// text "3/12".
				this.progressBar.sizeDelta = new Vector2(((float)currentProgress / (float)totalProgress) * SelectButton.PROGRESS_BAR_SIZE, this.progressBar.rect.height);
				this.progressbarText.text = currentProgress + "/" + totalProgress;
			}
		} 
		else 
		{
			// Change status for locked panel
			this.progressBar.sizeDelta = new Vector2(((float)episodeData.PacketCount / (float)episodeData.PacketsNeeded) * SelectButton.PROGRESS_BAR_SIZE, this.progressBar.rect.height);
			this.progressbarText.text = episodeData.PacketCount + "/" + episodeData.PacketsNeeded;
		}
	}

}
