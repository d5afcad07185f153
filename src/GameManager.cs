using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the game: starts a run, moves the runner at the game speed and counts the distance,
/// takes the pickups and ends the run when the runner is killed.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager instance;

	public static bool isFreemium;

	public delegate void OnAchieveHandler();
	public static event OnAchieveHandler OnAchieve;

	public Transform startingPoint;
	public GameState gameState;
	// Scales game time: 1 runs normally, 0 freezes the run.
	public float timeFactor = 1;
	public float speed = 10;
	public float currentSpeed;
	public float totalDistance;
	public int dollasCollected;
	public bool haveDucked;
	public bool leanBackModifierEnabled;
	public CameraShake cameraShake;
	public ViewController viewController;
	public Transform level;

	void Awake()
	{
		instance = this;
		gameState = GameState.MainMenu;
	}

	/// <summary>
	/// Resets the runner, its UI, the camera, the background, the pickups and the session stats,
	/// then shows the game screen and runs.
	/// </summary>
	public void StartGame(bool isRestart)
	{
		DebugOnly.Log("Start game, restart: " + isRestart);

		StatsManager.OnNewSession();
		StatsManager.UpdateStat("GamesStarted");

		totalDistance = 0;
		dollasCollected = 0;
		timeFactor = 1;
		haveDucked = false;

		BlurManager.instance.EnableBlur(false);

		TiplerController.instance.transform.position = startingPoint.position;
		TiplerController.instance.Reset();
		TiplerUI.instance.Reset();
		CostumeManager.instance.WearActiveCostume();
		CameraFollow.instance.Reset();
		cameraShake.Reset();
		BackgroundGenerator.instance.Reset();

		if (level != null)
		{
			ILevelProp[] props = level.gameObject.GetInterfacesInChildren<ILevelProp>();
			for (int i = 0; i < props.Length; i++)
			{
				props[i].Reset();
			}
		}

		viewController.viewMenu.Hide();
		viewController.viewGameScreen.Show();

		gameState = GameState.inGame;
	}

	void Update()
	{
		if (gameState == GameState.inGame)
		{
			currentSpeed = speed * timeFactor;
			totalDistance = Mathf.Max(0, TiplerController.instance.transform.position.x - startingPoint.position.x);
		}
		else
		{
			currentSpeed = 0;
		}
	}

	public void CollectableCollected(CollectableType type)
	{
		if (type == CollectableType.coin)
		{
			dollasCollected++;
			UserManager.instance.AddDollas(1);
			StatsManager.UpdateStat("Coins");
		}
		else if (type == CollectableType.questionMark)
		{
			StatsManager.UpdateStat("QuestionMarks");
		}
	}

	public void OnTiplerKilled(KillType killType)
	{
		DebugOnly.Log("Tipler killed: " + killType);

		gameState = GameState.gameOver;

		StatsManager.UpdateStat("Distance", totalDistance);
		UserManager.instance.SubmitScore(Mathf.CeilToInt(totalDistance));

		viewController.viewGameScreen.Hide();
		UIGameOver.instance.Show();
	}

	/// <summary>
	/// Waits for the given seconds of game time, so it stops counting while timeFactor is 0.
	/// </summary>
	public IEnumerator _synch(float seconds)
	{
		float elapsed = 0;
		while (elapsed < seconds)
		{
			yield return null;
			elapsed += Time.deltaTime * timeFactor;
		}
	}
}
