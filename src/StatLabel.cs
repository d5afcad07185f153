/*
 * Shows one stat's value on a UILabel between prefix and postfix, and keeps it current through the
 * stat's OnChanged event from Start until OnDestroy.
 */
using UnityEngine;

public class StatLabel : MonoBehaviour
{
    UILabel label;
    public string statId;
    public string prefix;
    public string postfix;

    void Start()
    {
        label = GetComponent<UILabel>();

        Stat s = StatsManager.instance.GetStatById(statId);
        if (s == null)
        {
            DebugOnly.LogError("Unable to find stat " + statId);
            return;
        }

        // Subscribing and then calling the handler once shows the current value at once, e.g.
        // prefix "x" and value 3 gives "x3".
        s.OnChanged += OnStatChanged;
        OnStatChanged(s, s.value);
    }

    void OnDestroy()
    {
        Stat s = StatsManager.instance.GetStatById(statId);
        if (s != null)
        {
            s.OnChanged -= OnStatChanged;
        }
    }
	
	void Update ()
    {
	    	
	}

    void OnStatChanged(Stat stat, float value)
    {
        if (label != null)
        {
            label.text = prefix + stat.value + postfix;
        }
    }
}
