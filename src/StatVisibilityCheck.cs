/*
 * Shows or hides its GameObject by one or more stat thresholds that must all pass. It subscribes
 * to every stat it names and, on any change, re-evaluates all criteria against current values
 * rather than only the value that changed.
 */
using UnityEngine;

public class StatVisibilityCheck : MonoBehaviour
{
    public enum Criteria
    {
        HideAboveValue,
        ShowAboveValue
    }

    public string statId;
    public Criteria criteria;
    public float value;
    public StatCheck[] otherChecks;

    void Start()
    {
        // A null statId is not subscribed, yet OnStatChanged still checks it, and a stat that
        // cannot be found counts as failing.
        if (statId != null)
        {
            InitStat(statId);
        }

        for (int i = 0; i < otherChecks.Length; i++)
        {
            InitStat(otherChecks[i].statId);
        }
    }

    void InitStat(string id)
    {
        Stat s = StatsManager.instance.GetStatById(id);
        if (s == null)
        {
            DebugOnly.LogError("Unable to find stat " + id);
            return;
        }

        s.OnChanged += OnStatChanged;
        OnStatChanged(s, s.value);
    }

    void OnDestroy()
    {
        // The stats outlive this object, so the handler comes off each one InitStat hooked.
        ReleaseStat(statId);
        for (int i = 0; i < otherChecks.Length; i++)
        {
            ReleaseStat(otherChecks[i].statId);
        }
    }

    void ReleaseStat(string id)
    {
        Stat s = StatsManager.instance.GetStatById(id);
        if (s != null)
        {
            s.OnChanged -= OnStatChanged;
        }
    }

    void OnStatChanged(Stat stat, float value)
    {
        // The checks are combined with AND, so one failing or missing stat hides the object; e.g.
        // ShowAboveValue with value 10 and a stat at exactly 10 fails, since the test is strictly
        // greater.
        bool show = CheckValue(statId, criteria, this.value);
        for (int i = 0; i < otherChecks.Length; i++)
        {
            show &= CheckValue(otherChecks[i].statId, otherChecks[i].criteria, otherChecks[i].value);
        }
        gameObject.SetActive(show);
    }

    bool CheckValue(string id, Criteria criteria, float targetValue)
    {
        Stat s = StatsManager.instance.GetStatById(id);
        if (s == null)
        {
            return false;
        }

        bool aboveThreshold = s.value > targetValue;
        return criteria == Criteria.ShowAboveValue ? aboveThreshold : !aboveThreshold;
    }
}
