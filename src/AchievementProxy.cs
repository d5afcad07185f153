/// <summary>
/// What the achievement pop-up shows for an earned achievement.
/// </summary>
public class AchievementProxy
{
	public string title;
	public string desc_PostEarned;
}
