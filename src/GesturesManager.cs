using UnityEngine;

/// <summary>
/// Turns the first touch into the runner's controls while enabled. A touch on the jump half of the
/// screen (the right half, the left one with inverted controls) jumps when it begins and extends
/// the jump while held; a touch held on the other half pushes down (duck or slam).
/// </summary>
public class GesturesManager : MonoBehaviour
{
	public static GesturesManager instance;

	private bool isEnabled;

	void Awake()
	{
		instance = this;
	}

	public void SetEnabled(bool enable)
	{
		isEnabled = enable;

		// Held flags are cleared, so a touch held when controls go off does not keep acting.
		if (!enable && TiplerController.instance != null)
		{
			TiplerController.instance.doesExtendJump = false;
			TiplerController.instance.isPushingDown = false;
		}
	}

	void Update()
	{
		if (!isEnabled || TiplerController.instance == null)
		{
			return;
		}

		TiplerController tipler = TiplerController.instance;
		bool extendJump = false;
		bool pushDown = false;

		if (InputHelper.touchCount > 0)
		{
			TouchPhase phase = InputHelper.GetTouchPhase(0);
			Vector2 position = InputHelper.GetTouchPosition(0);

			bool isInverted = ViewGameScreen.instance != null && ViewGameScreen.instance.IsControlsInverted();
			bool isRightHalf = position.x >= Screen.width * 0.5f;

			if (phase != TouchPhase.Ended)
			{
				if (isRightHalf != isInverted)
				{
					if (phase == TouchPhase.Began)
					{
						tipler.Jump();
					}
					extendJump = true;
				}
				else
				{
					pushDown = true;
				}
			}
		}

		tipler.doesExtendJump = extendJump;
		tipler.isPushingDown = pushDown;
	}
}
