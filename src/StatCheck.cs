/// <summary>
/// One extra stat test for StatVisibilityCheck: the stat compared with value.
/// </summary>
[System.Serializable]
public class StatCheck
{
	public string statId;
	public StatVisibilityCheck.Criteria criteria;
	public float value;
}
