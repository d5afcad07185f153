// Stand-in for the social (leaderboard) service: only says what it would open.
using UnityEngine;

public class SocialManager : MonoBehaviour
{
	public static SocialManager instance;

	void Awake()
	{
		instance = this;
	}

	public void ShowLeaderboardUI()
	{
		Debug.Log("SocialManager: leaderboard would open");
	}
}
