/*
 * Each time the panel is enabled, it copies lifetime stats from PlayerProgression into its text
 * fields. Distances and the longest jump use the "n2" format, which gives two decimals and group
 * separators. Counts are shown as plain integers, and total play time uses a casual clock format.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsPanel : MonoBehaviour
{
	public Text DistanceDrivenText;
	public Text DistanceJumpedText;
	public Text FlipsText;
	public Text OpenedBoxesText;
	public Text LongestJumpText;
	public Text TotalPlayTimeText;

	void OnEnable()
	{
		this.DistanceDrivenText.text = PlayerProgression.Statsit.MetersTravelled.ToString ("n2");
		this.DistanceJumpedText.text = PlayerProgression.Statsit.MetersJumped.ToString ("n2");
        this.FlipsText.text = PlayerProgression.Statsit.Flips.ToString();
		this.OpenedBoxesText.text = PlayerProgression.Statsit.OpenedPackets.ToString();
		this.LongestJumpText.text = PlayerProgression.LongJumpRecord.ToString ("n2");
		this.TotalPlayTimeText.text = BellariaUtils.GetClockFormat (PlayerProgression.Statsit.OverallGametime, Enums.ClockFormat.Casual);
	}
}
