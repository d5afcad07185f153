/*
 * Keeps named float statistics that accumulate, track a minimum or track a maximum, and stores
 * each one in PlayerPrefs under its id. Stat merges each new value into its current one by type
 * and raises OnChanged on a real change or on the first update after a reset. StatsTracker holds
 * the list, finds stats by exact id and loads, resets or updates them in bulk. Loading goes
 * through Update, so a stored value is merged with what the stat already holds.
 */
using UnityEngine;

[System.Serializable]
public class Stat
{
    /// <summary>
    /// Incremental adds each update, Min keeps the smallest value seen and Max keeps the largest.
    /// </summary>
    public enum Type { Incremental, Min, Max }
    public delegate void OnChangedHandler(Stat stat, float value);
    public event OnChangedHandler OnChanged;

    public string id;
    public Type type;

    public bool hasBeenSet;
    public float value;

    public Stat(string id, Type type)
    {
        this.id = id;
        this.type = type;
        Reset();
    }

    /// <summary>
    /// Min and Max start at the opposite float extreme so the first update always wins, e.g. a Max
    /// stat at float.MinValue updated with 5 becomes 5. Listeners hear only a real change, and
    /// hasBeenSet is cleared afterwards.
    /// </summary>
    public void Reset()
    {
        float oldValue = value;
        switch (type)
        {
            case Type.Incremental:
                value = 0.0f;
                break;
            case Type.Min:
                value = float.MaxValue;
                break;
            case Type.Max:
                value = float.MinValue;
                break;
        }

        bool hasChanged = oldValue != value;
        if (hasChanged && OnChanged != null)
        {
            OnChanged(this, value);
        }
        hasBeenSet = false;
    }

    public bool Update(float value)
    {
        float oldValue = this.value;
        switch (type)
        {
            case Type.Incremental:
                this.value += value;
                break;
            case Type.Min:
                this.value = Mathf.Min(value, this.value);
                break;
            case Type.Max:
                this.value = Mathf.Max(value, this.value);
                break;
        }

        // The first update after a reset counts as a change even if the value repeats, so callers
        // that save on change still save it.
        bool hasChanged = !hasBeenSet || oldValue != this.value;
        if (hasChanged && OnChanged != null)
        {
            OnChanged(this, this.value);
        }
        hasBeenSet = true;

        return hasChanged;
    }

    /// <summary>
    /// A missing key leaves the stat untouched and unset; a present key is merged through Update,
    /// so an Incremental stat adds the stored total to its current value.
    /// </summary>
    public void Load()
    {
        if (PlayerPrefs.HasKey(id))
        {
            Update(PlayerPrefs.GetFloat(id));
            DebugOnly.Log("Load Stat: " + id + " " + value);
        }
    }

    /// <summary>
    /// An unset stat deletes any stored key instead of writing its reset value, so it reads as
    /// absent on the next Load.
    /// </summary>
    public void Save()
    {
        if (!hasBeenSet)
        {
            if (PlayerPrefs.HasKey(id))
            {
                PlayerPrefs.DeleteKey(id);
            }

            DebugOnly.LogError("Attempting to save unset statistic '" + id + "'");
            return;
        }

        PlayerPrefs.SetFloat(id, value);
        DebugOnly.Log("Save Stat: " + id + " " + value);
    }
}

public class StatsTracker : ScriptableObject
{
    public System.Collections.Generic.List<Stat> stats = new System.Collections.Generic.List<Stat>();

    public void Init()
    {
    }

    /// <summary>
    /// Because Reset clears hasBeenSet, the Save that follows removes the stored key of every stat.
    /// </summary>
    public void Reset()
    {
        int count = stats.Count;
        for (int i = 0; i < count; i++)
        {
            stats[i].Reset();
            stats[i].Save();
        }
    }

    /// <summary>
    /// Only in-memory values change here; nothing is written to or removed from PlayerPrefs.
    /// </summary>
    public void Reset(string prefix)
    {
        int count = stats.Count;
        for (int i = 0; i < count; i++)
        {
            Stat s = stats[i];
            if (s.id.StartsWith(prefix))
            {
                s.Reset();
            }
        }
    }

    public bool UpdateStat(string id, float value)
    {
        Stat s = GetStat(id);
        if (s == null)
        {
            DebugOnly.LogError("StatTracker: Unable to find stat for " + id);
            return false;
        }

        bool hasChanged = s.Update(value);

        return hasChanged;
    }

    /// <summary>
    /// Linear search by exact id returning the first match, or null when none matches.
    /// </summary>
    public Stat GetStat(string id)
    {
        Stat s = null;
        int count = stats.Count;
        for (int i = 0; i < count; i++)
        {
            if (stats[i].id == id)
            {
                s = stats[i];
                break;
            }
        }

        return s;
    }

	public void LoadStats()
    {
        int count = stats.Count;
        for (int i = 0; i < count; i++)
        {
            Stat s = stats[i];
            s.Load();
        }
    }
}
