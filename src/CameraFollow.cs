/*
 * Moves a follow root after the runner: x eases toward the target, and y eases toward a height
 * taken from ground raycasts under and ahead of the runner plus its vertical velocity. Close-up,
 * cutscene, boost and intro effects each have a 0-to-1 progress value that is blended into the
 * camera's local x offset and orthographic size. Each in-game frame publishes its movement in
 * delta, which BackgroundGenerator uses for parallax. Reset snaps the root to the start point and
 * clears every effect.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
    public static CameraFollow instance;

    public float offsetX;
    public new Camera camera;
    public Transform cameraTransform;
    public Transform target;
    public float dampingX = 1f;
    public float Ydamping;
    public float yVelocity;
    public float velocityX;
    public float velocityVertOffsetMin = -5f;
    public float velocityVertOffsetMax = 5f;

    public Transform startPoint;
    /// <summary>
    /// Holds the last vertical target computed while there was ground under the runner; it is
    /// reused on frames when that probe misses.
    /// </summary>
    private float lastTargetY;
    private float lastGroundY;

    private float posY;
    private float boostVelocity;

    public float threshhold;

    public LayerMask groundLayer;

    private bool closeUpEnabled;
    public float closeUpSpeed = 4;
    public float closeUpOrthographicSize = 5;
    [Range(0, 1)]
    public float closeUpProgress;
    public float closeUpOffsetY = 0.5f;

    public float smhbOrthographicSize = 20;
    [Range(0, 1)]
    public float smhbProgress;

    private bool cutsceneEnabled;
    public float cutsceneSpeed = 4;
    public float cutsceneOrthographicSize = 15;
    [Range(0, 1)]
    public float cutsceneProgress;
    public float cutsceneOffsetX = 15;

    public float startOrthographicSize = 16.5f;

    public float introOrthographicSize = 5;
    [Range(0, 1)]
    public float introProgress;
    public float introOffsetX = 30;
    public float introOffsetY = 0.5f;

    /// <summary>
    /// Set by Reset so that y snaps instead of easing; it is cleared on the first frame the probe
    /// under the runner hits ground.
    /// </summary>
    public bool noInterpolationNextFrame;

    /// <summary>
    /// Holds the world movement of the follow root during the last in-game frame;
    /// BackgroundGenerator scales its x for parallax.
    /// </summary>
    public Vector3 delta;

    public float leftSideOffset = 0.1f;

    void Awake()
    {
        CameraFollow.instance = this;
    }

    void Start()
    {
        // Captures the size set in the scene, replacing the field's default value.
        startOrthographicSize = camera.orthographicSize;
    }

    public void Translate(Vector3 delta)
    {
        transform.Translate(delta);
    }

    public void Reset()
    {
        StopAllCoroutines();
        Vector3 newPos = transform.position;
        newPos.x = startPoint.position.x;
        newPos.y = startPoint.position.y;
        transform.position = newPos;
        TiplerController.instance.screenShift = 0;

        Vector3 newLocalPos = cameraTransform.localPosition;
        newLocalPos.x = offsetX;
        cameraTransform.localPosition = newLocalPos;

        cutsceneEnabled = false;
        cutsceneProgress = 0;
        closeUpEnabled = false;
        closeUpProgress = 0;
        smhbProgress = 0;
        introProgress = 0;
        noInterpolationNextFrame = true;
    }

	void Update()
	{
        if (GameManager.instance == null)
        {
            return;
        }

		if (GameManager.instance.gameState == GameState.inGame
            && TiplerController.instance.IsAlive())
		{
            UpdateCloseUp();
            UpdateCutscene();

            bool interpolate = !noInterpolationNextFrame;

            float damping = Ydamping;

            TiplerController tipler = TiplerController.instance;
            float targetY;


            float groundHeight1 = 0;
            // Probes from 2 units above the runner.
            bool hit1 = GetGroundHeight(tipler.transform.position + new Vector3(0, 2), out groundHeight1);

            float groundHeight2 = 0;
            // The second probe starts 10 units ahead, raised or lowered by the runner's vertical
            // velocity, so it samples the ground where the runner is heading.
            bool hit2 = GetGroundHeight(tipler.transform.position + new Vector3(10, tipler.GetComponent<Rigidbody2D>().velocity.y), out groundHeight2);

            // Two hits average to their midpoint; with no hit at all, lastGroundY keeps its
            // previous value.
            if (hit1 && hit2)
            {
                this.lastGroundY = Mathf.Lerp(groundHeight1, groundHeight2, 0.5f);
            }
            else if (hit1)
            {
                this.lastGroundY = groundHeight1;
            }
            else if (hit2)
            {
                this.lastGroundY = groundHeight2;
            }


			if (hit1)
			{
                Vector3 tiplerPos = TiplerController.instance.transform.position;
                Vector3 tiplerVelocity = TiplerController.instance.GetComponent<Rigidbody2D>().velocity;
                float tiplerVelocityClamped = Mathf.Clamp(tiplerVelocity.y, this.velocityVertOffsetMin, this.velocityVertOffsetMax);

                float targetHeight1 = tiplerPos.y + tiplerVelocityClamped;
                float deltaHeight = tiplerPos.y - this.lastGroundY;

                // Below 2 units above the ground, the target is the ground plus the clamped
                // velocity. Higher up, it moves 35% of the way from the ground toward runner
                // height plus velocity: with ground 0, runner at 10 and velocity 8 clamped to 5,
                // the target is 0.35 × 15 = 5.25.
                if (deltaHeight < 2)
                {
                    targetY = this.lastGroundY + tiplerVelocityClamped;
                }
                else
                {
                    targetY = Mathf.Lerp(this.lastGroundY, targetHeight1, 0.35f);
                }

                this.lastTargetY = targetY;
                noInterpolationNextFrame = false;
			}
			else
			{
				targetY = lastTargetY;
			}

			if (TiplerUI.instance != null && closeUpProgress > 0)
			{
				// Height blending is complete at a quarter of close-up progress, and damping falls
				// toward 0.01 so the camera locks tightly onto the head.
				float heightLerp = Mathf.Clamp01(closeUpProgress * 4);
				targetY = Mathf.Lerp(targetY, TiplerUI.instance.head.transform.position.y + closeUpOffsetY, heightLerp);
                damping = Mathf.Lerp(damping, 0.01f, heightLerp);
			}
			else if (TiplerUI.instance != null && introProgress > 0)
			{
				targetY = Mathf.Lerp(targetY, TiplerUI.instance.head.transform.position.y + introOffsetY, introProgress);
				damping = Mathf.Lerp(damping, 0.01f, introProgress);
			}

            if (interpolate)
            {
                posY = Mathf.SmoothDamp(transform.position.y, targetY, ref yVelocity, damping);
            }
            else
            {
                posY = targetY;
            }

            Vector3 newPos = transform.position;
            newPos.x = Mathf.SmoothDamp(newPos.x, target.transform.position.x, ref velocityX, this.dampingX);
            newPos.y = posY;

            // delta is taken before the new position is assigned, so it is exactly this frame's
            // movement.
            delta = newPos - transform.position;
            transform.position = newPos;

            Vector3 offset = new Vector3(leftSideOffset, 0, 0);
            // Measures the distance from the camera to the world point at leftSideOffset of the
            // viewport width; used as the camera's local x, this puts the follow root at that
            // fraction from the left edge.
            float newOffsetX = cameraTransform.position.x - camera.ViewportToWorldPoint(offset).x;
            offsetX = newOffsetX;

            Vector3 newCameraPos = cameraTransform.localPosition;
            newCameraPos.x = Mathf.SmoothStep(offsetX, 0, closeUpProgress);
            // The blends are chained: each mode eases from the previous result, so later modes win
            // when several are active.
            newCameraPos.x = Mathf.SmoothStep(newCameraPos.x, cutsceneOffsetX, cutsceneProgress);
            newCameraPos.x = Mathf.SmoothStep(newCameraPos.x, introOffsetX, introProgress);
            cameraTransform.localPosition = newCameraPos;

            float orthoSize = Mathf.SmoothStep(startOrthographicSize, closeUpOrthographicSize, closeUpProgress);
            orthoSize = Mathf.SmoothStep(orthoSize, cutsceneOrthographicSize, cutsceneProgress);
            orthoSize = Mathf.SmoothStep(orthoSize, smhbOrthographicSize, smhbProgress);
            orthoSize = Mathf.SmoothStep(orthoSize, introOrthographicSize, introProgress);

            // Scales the size for aspect ratio against 16:9; on a 4:3 screen the factor is 1.778 /
            // 1.333 ≈ 1.33, which makes the view taller so the visible width matches.
            float ratioScale = 16f /9f / ((float)Screen.width / Screen.height);
            orthoSize = orthoSize * ratioScale;
            orthoSize = Mathf.Min(orthoSize, 20); // max zoom out
            camera.orthographicSize = orthoSize;
		}
		else if (GameManager.instance.gameState == GameState.tipperIntro)
		{
            camera.orthographicSize = this.startOrthographicSize;
		}
	}

    bool GetGroundHeight(Vector3 pos, out float height)
    {
        bool hit = false;
        height = 0;
        // Casts 40 units straight down against groundLayer; on a miss, height stays 0 and false is
        // returned.
        RaycastHit2D hitInfo = Physics2D.Raycast(pos, Vector3.down, 40, groundLayer.value);
        if (hitInfo.collider)
        {
            height = hitInfo.point.y;
            hit = true;
        }
        return hit;
    }

    void UpdateCloseUp()
    {
        if (closeUpEnabled && closeUpProgress < 1)
        {
            // At speed 4, progress goes from 0 to 1 in a quarter second; the boost background
            // fades to black, with alpha equal to progress, only while the close-up is opening.
            closeUpProgress += Time.deltaTime * closeUpSpeed;
            if (SuperMegaHyperBoostManager.instance && SuperMegaHyperBoostManager.instance.background)
            {
                SuperMegaHyperBoostManager.instance.background.colour = Color.black;
                SuperMegaHyperBoostManager.instance.background.alpha = closeUpProgress;
            }
        }
        else if (!closeUpEnabled && closeUpProgress > 0)
        {
            closeUpProgress -= Time.deltaTime * closeUpSpeed;
        }
        closeUpProgress = Mathf.Clamp01(closeUpProgress);
    }

    void UpdateCutscene()
    {
        if (cutsceneEnabled && cutsceneProgress < 1)
        {
            cutsceneProgress += Time.deltaTime * cutsceneSpeed;
        }
        else if (!cutsceneEnabled && cutsceneProgress > 0)
        {
            cutsceneProgress -= Time.deltaTime * cutsceneSpeed;
        }
        cutsceneProgress = Mathf.Clamp01(cutsceneProgress);
    }

    /// <summary>
    /// Only sets the flag; progress moves toward it in later in-game Update frames.
    /// </summary>
    public void EnableCloseUp(bool enable)
    {
        closeUpEnabled = enable;
    }

    public void EnableCutscene(bool enable)
    {
        cutsceneEnabled = enable;
    }
}
