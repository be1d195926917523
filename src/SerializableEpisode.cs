/// <summary>
/// One episode's saved progress; Episode.Load reads it back.
/// </summary>
[System.Serializable]
public class SerializableEpisode
{
	public Enums.Episode EpisodeId;
	public int BestScore;
	public int TotalScore;
	public int PacketCount;
	public bool Bought;
}
