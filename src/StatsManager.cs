/*
 * Builds the stat list at startup and routes stat updates from anywhere through a static instance.
 * Each stat name becomes a "Session." and/or "Lifetime." entry in a StatsTracker, which is then
 * loaded from PlayerPrefs. An update goes to both entries when they exist, but only the Lifetime
 * entry is saved, and only when its value changed; OnNewSession clears the session entries.
 */
using UnityEngine;
using System;

public class StatsManager : MonoBehaviour
{
    [HideInInspector]
    public static StatsManager instance;

    public StatsTracker tracker;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // A fresh tracker replaces any existing one, and LoadStats has to come after every AddStat
        // so each registered id is looked up in PlayerPrefs.
        tracker = ScriptableObject.CreateInstance<StatsTracker>();
        AddStat("Distance", Stat.Type.Max, StatUpdate.SessionAndLifeTime);
        AddStat("Distance.NoSMHB", Stat.Type.Max, StatUpdate.Session);
        AddStat("Distance.NoSurprise", Stat.Type.Max, StatUpdate.Session);
        AddStat("Distance.Bloodmode", Stat.Type.Max, StatUpdate.Session);
        AddStat("CompletedTutorial", Stat.Type.Incremental, StatUpdate.Lifetime);
        AddStat("Purchase.DoubleJump", Stat.Type.Incremental, StatUpdate.Lifetime);
        AddStat("VisitMibeNexDotCom", Stat.Type.Incremental, StatUpdate.Lifetime);
        AddStat("PunchTipler", Stat.Type.Incremental, StatUpdate.Lifetime);
        AddStat("GamesStarted", Stat.Type.Incremental, StatUpdate.Lifetime);
        AddStat("TweetScore", Stat.Type.Incremental, StatUpdate.Lifetime);
        AddStat("ChooseDeath", Stat.Type.Incremental, StatUpdate.Lifetime);
        AddStat("Bloodmode", Stat.Type.Incremental, StatUpdate.Lifetime);
        AddStat("RunsCompleted", Stat.Type.Incremental, StatUpdate.Lifetime);

        AddStat("SMHB", Stat.Type.Incremental, StatUpdate.SessionAndLifeTime);
        AddStat("MaxCombo", Stat.Type.Max, StatUpdate.SessionAndLifeTime);
        AddStat("ButtSlam", Stat.Type.Incremental, StatUpdate.SessionAndLifeTime);
        AddStat("PineappleUpButt", Stat.Type.Incremental, StatUpdate.SessionAndLifeTime);
        AddStat("DoubleJump", Stat.Type.Incremental, StatUpdate.SessionAndLifeTime);
        AddStat("SmashGlassPipe", Stat.Type.Incremental, StatUpdate.SessionAndLifeTime);
        AddStat("SmashWoodenPipe", Stat.Type.Incremental, StatUpdate.SessionAndLifeTime);
        AddStat("DuckDeathPipe", Stat.Type.Incremental, StatUpdate.SessionAndLifeTime);
        AddStat("Coins", Stat.Type.Incremental, StatUpdate.SessionAndLifeTime);
        AddStat("QuestionMarks", Stat.Type.Incremental, StatUpdate.SessionAndLifeTime);
        AddStat("WheelOfMisfortuneTokens", Stat.Type.Incremental, StatUpdate.SessionAndLifeTime);
        AddStat("WheelOfMisfortuneTokens.Free", Stat.Type.Incremental, StatUpdate.SessionAndLifeTime);
        tracker.LoadStats();
    }

    public void ResetAll()
    {
        tracker.Reset();
    }

    /// <summary>
    /// SessionAndLifeTime adds two stats, e.g. "Coins" becomes "Session.Coins" and
    /// "Lifetime.Coins"; Session and Lifetime add one each.
    /// </summary>
    void AddStat(string id, Stat.Type statType, StatUpdate updateType)
    {
        if (updateType == StatUpdate.Session || updateType == StatUpdate.SessionAndLifeTime)
        {
            tracker.stats.Add(new Stat("Session." + id, statType));
        }
        if (updateType == StatUpdate.Lifetime || updateType == StatUpdate.SessionAndLifeTime)
        {
            tracker.stats.Add(new Stat("Lifetime." + id, statType));
        }
    }

    /// <summary>
    /// Callers pass the bare name without a prefix; the default of 1 suits Incremental counters.
    /// Nothing happens when no manager exists.
    /// </summary>
    public static void UpdateStat(string id, float value = 1)
    {
        if (instance != null)
        {
            instance.UpdateStatInternal(id, value);
        }
    }

    void UpdateStatInternal(string id, float value)
    {
        Stat s = tracker.GetStat("Session." + id);
        if (s != null)
        {
            s.Update(value);
        }

        s = tracker.GetStat("Lifetime." + id);
        if (s != null)
        {
            // Writing only on change means a Max distance is saved only when a run beats the
            // stored best.
            if (s.Update(value))
            {
                s.Save();
            }
        }
    }

    public Stat GetStatById(string id)
    {
        return tracker.GetStat(id);
    }

    /// <summary>
    /// Min and Max session stats go back to their float extremes, not to zero.
    /// </summary>
    public static void OnNewSession()
    {
        if (instance != null)
        {
            instance.tracker.Reset("Session.");
        }
    }

    /// <summary>
    /// Returns 0 when there is no manager or no stat with that full id, which a caller cannot tell
    /// from a real 0; the id must include its prefix.
    /// </summary>
    public static float ValueForStat(string id)
    {
        float value = 0.0f;
        if (instance != null)
        {
            Stat s = instance.GetStatById(id);
            if (s != null)
            {
                value = s.value;
            }
        }
        return value;
    }
}
