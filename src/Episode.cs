/*
 * Base for a playable episode. Subclasses supply the fixed settings, while this class keeps the
 * saved progress and derives a level from the accumulated score. Load copies saved values through
 * the setters, and the Bought, TotalScore and PacketCount setters raise OnStatsUpdated when a
 * handler is attached. Reading Level walks the score through growing distance targets and, as a
 * side effect, stores the target and progress for the current level.
 */
using System;

public abstract class Episode
{
    private bool _bought;
    private int _LevelTarget;
    private int _CurrentProgress;
    private int _totalScore;
    private int _packetCount;

    public abstract bool Available { get; }

    public abstract float FirstLevelTargetDistance { get; }

    public abstract float TargetDistancePercentualIncrease { get; }

    public abstract float TargetDistanceDivider { get; }

    public abstract string Name { get; }

    public abstract Enums.Episode Code { get; }

    public abstract string LevelFolder { get; }

    public abstract string TireEffectPath { get; }

    public abstract string BrakeEffectPath { get; }

    public void Load(SerializableEpisode serializableEpisode)
    {
        BestScore = serializableEpisode.BestScore;
        TotalScore = serializableEpisode.TotalScore;
        Bought = serializableEpisode.Bought;
        PacketCount = serializableEpisode.PacketCount;
    }

    #region Getters and Setters

    public bool Bought
    {
        get { return _bought; }
        set
        {
            _bought = value;
            if (OnStatsUpdated != null) OnStatsUpdated(this);
        }
    }

    /// <summary>
    /// This value and CurrentProgress are filled in only when Level or UILevel is read, so they
    /// stay stale until then.
    /// </summary>
    public int LevelTarget
    {
        get { return _LevelTarget; }
    }

    public int CurrentProgress
    {
        get { return _CurrentProgress; }
    }

    public virtual int Level
    {
        get
        {
            Int32 level = 1;
            float remaningMeterPoints = TotalScore;
            float distance = FirstLevelTargetDistance;
            float percentualIncrease = TargetDistancePercentualIncrease;
            // Example with a first distance of 600, growth 10 and divider 42. A TotalScore of 1500
            // passes 600, leaving 900; the target becomes 660, rounded to 700, at level 2, and
            // growth drops to about 9.76. It then passes 700, leaving 200; the target becomes 768,
            // rounded to 800, at level 3. The walk stops there with target 800 and progress 200. A
            // score exactly equal to a target does not pass it.
            while (remaningMeterPoints > distance)
            {
                remaningMeterPoints -= distance;
                distance = distance + UnityEngine.Mathf.Round(distance / 100 * percentualIncrease);
                // Rounds the new target to the nearest hundred.
                distance = (Int32) (UnityEngine.Mathf.Round((distance / 100)) * 100);
                level++;
                // At the level cap the loop stops before growth shrinks, and the score already
                // subtracted stays subtracted.
                if (level >= Constants.EPISODE_MAX_LEVEL)
                {
                    break;
                }
                percentualIncrease = percentualIncrease - (percentualIncrease/TargetDistanceDivider);
            }
            _LevelTarget = (Int32) distance;
            _CurrentProgress = (Int32) remaningMeterPoints;
            return level;
        }
    }

    public virtual int UILevel
    {
        get
        {
            return ((Level + 1));
        }
    }

    public int BestScore { get; set; }

    public int TotalScore
    {
        get { return _totalScore; }
        set
        {
            _totalScore = value;
            if (OnStatsUpdated != null) OnStatsUpdated(this);
        }
    }

    public int PacketCount
    {
        get { return _packetCount; }
        set
        {
            _packetCount = value;
            if (OnStatsUpdated != null) OnStatsUpdated(this);
        }
    }

    public virtual int PacketsNeeded { get { return 10; } }

    #endregion

    public delegate void StatsUpdatedEventHandler(Episode episode);

    public event StatsUpdatedEventHandler OnStatsUpdated;
}
