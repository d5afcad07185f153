/*
 * Drives the player body through a Rigidbody2D: it holds horizontal speed at the game's current
 * speed, jumps with a capped number of jumps, ducks by shrinking its circle collider, drops
 * through Outlet-tagged pipes by switching pipe collisions off, and tilts to the pipe surface
 * below. Update reads ground state, spray, raycasts and push-down input each frame; FixedUpdate
 * then applies the forces, rotation and off-screen death those flags call for. Pause and Resume
 * nest through isPausedCount, which halts both loops. Kill either spends a rubber duck or ends the
 * run and raises onKilled.
 */
using UnityEngine;
using UnityEngine.Events;

public class TiplerController : MonoBehaviour {
    
    public delegate void HappyEndingAction();
    public delegate void OnKickedBackHandler(float kickback);
    /// <summary>
    /// Raised from KickBack with the scaled kick amount, before any clamping.
    /// </summary>
    public static event OnKickedBackHandler OnKickback;

	public static TiplerController instance;

	public GroundCollider groundCollider;
	public CircleCollider2D col;
	public LayerMask thisLayer, pipeLayer;

	public float jumpStrenth, jumpExtendStrenth, bombForce;
	public int maxExtendJumpFrame = 6;
	public bool isJump;
	/// <summary>
	/// inAirJumps counts every jump since the jump state last ended, the first included; with
	/// maxInAirJumps at 2, one ground jump and one air jump are allowed.
	/// </summary>
	public int inAirJumps, maxInAirJumps = 2;
	public bool isLanded;
	public float jumpTime, timeInAir;
	public bool isFalling;
	public bool isDucked;
	public bool disableControls, isPushingDown;
	private bool dropPlatform;
	private Vector2 dropPlatformPosition;
    public bool isMagnetOn;

	public float groundedFudgeHeight = 0.5f;
	/// <summary>
	/// Added to screenShift per second during play; at 0.1, screenShift climbs from 0 to its cap of
	/// 1 in 10 seconds.
	/// </summary>
	public float screenShiftProgressSpeed = 0.1f;
	public float screenShift;
	public RaycastHit2D pipeRaycastHit;
	private RaycastHit2D pipeRaycastHitUp;

    private bool isAlive = true;
    private bool isInvincible;
	/// <summary>
	/// startingGravity is read in Awake before gravity is zeroed and is put back by Reset and
	/// AllowTiplerToMove; pauseGravity holds the scale in force when Pause began.
	/// </summary>
	private float startingGravity, pauseGravity;
	private float pauseAngularVelocity;
    public float speedBoost;
    public Collider2D magnetCollider;
    public bool doesExtendJump;

    private bool applyBombForce;

    public GameObject waterSpray;
    private ParticleSystem _waterSprayParticles;
    private float waterSprayEmissionRate;
    private bool waterSprayActive;

    private Vector2 pauseVelocity = Vector2.zero;
    /// <summary>
    /// Only the first Pause stores and freezes physics, and only the Resume that brings the count
    /// to zero restores it; Update and FixedUpdate do nothing while it is above zero.
    /// </summary>
    public int isPausedCount;

    public AudioClip[] fartSounds;
    public AudioClip[] jumpSounds;
    public AudioClip[] landSounds;
    public AudioClip[] duckSounds;

    public int kickbackMultiplier = 1;

    public Vector3 positionAtDeath;

    public delegate void OnKilledHandler();
    public event OnKilledHandler onKilled;

    public AudioSource slidingAudioSource;
    /// <summary>
    /// The applied volume is slidingAudioVolume times slidingAudioVolumeMax, so the requested level
    /// survives SFX being switched off and on.
    /// </summary>
    private float slidingAudioVolumeMax;
    private float slidingAudioVolume;

    [HideInInspector]
    [SerializeField]
    private Camera mainCamera;

    /// <summary>
    /// Subscribed while enabled and removed on disable, so a disabled controller gets no SFX
    /// toggles.
    /// </summary>
    void OnEnable()
    {
        SoundManager.AddSFXEnabledHandler(OnSFXEnabled);
    }

    void OnDisable()
    {
        SoundManager.RemoveSFXEnabledHandler(OnSFXEnabled);
    }

    /// <summary>
    /// Re-applies the last requested volume under the new cap, e.g. a requested 1 plays at 0 while
    /// SFX is off and at 1 once it is back on.
    /// </summary>
    void OnSFXEnabled(bool enable)
    {
        slidingAudioVolumeMax = enable ? 1 : 0;
        SetSlidingAudioVolume(slidingAudioVolume);
    }

    void SetSlidingAudioVolume(float volume)
    {
        slidingAudioVolume = volume;
        slidingAudioSource.volume = slidingAudioVolume * slidingAudioVolumeMax;
    }

    /// <summary>
    /// Gravity stays off from here until Reset puts startingGravity back.
    /// </summary>
    void Awake()
    {
        instance = this;
        startingGravity = GetComponent<Rigidbody2D>().gravityScale;
        GetComponent<Rigidbody2D>().gravityScale = 0.0f;
    }

    /// <summary>
    /// The configured emission rate is kept as the full-speed value that Update scales each frame.
    /// </summary>
    void Start()
    {
        _waterSprayParticles = waterSpray.GetComponent<ParticleSystem>();
        ParticleSystem.EmissionModule emission = _waterSprayParticles.emission;
        waterSprayEmissionRate = emission.rate.constantMax;
    }

    public bool IsAlive()
    {
        return isAlive;
    }

    /// <summary>
    /// Ignored unless controls are on, the game is in the inGame state and time is running.
    /// </summary>
    public void Jump()
	{
        if (disableControls)
        {
            return;
        }
        if (GameManager.instance == null || GameManager.instance.gameState != GameState.inGame || GameManager.instance.timeFactor == 0.0f)
        {
            return;
        }

        // True while the body is under the top edge of the camera view, that is viewport y below
        // 1.
        bool belowScreen = mainCamera.WorldToViewportPoint(transform.position).y < 1.0f;
		// Past the jump cap, more jumps are still allowed while SMHB is active and the body is on
		// screen, as long as the cap is above 1.
		if (inAirJumps < maxInAirJumps || (maxInAirJumps > 1 && SuperMegaHyperBoostManager.IsSMHBActive() && belowScreen))
        {
            slidingAudioSource.Pause();
            TiplerUI.instance.Jump(inAirJumps);
			// The impulse subtracts half the current vertical velocity, e.g. jumpStrenth 10 gives
			// 12 when falling at -4 and 8 when rising at 4.
			GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpStrenth + GetComponent<Rigidbody2D>().velocity.y * -0.5f), ForceMode2D.Impulse);
			isJump = true;
			// Restarting jumpTime and extendJumpFrame lets Update's 0.2 s grounded check and
			// JumpExtend's ramp begin again for this jump.
			jumpTime = 0;
			extendJumpFrame = 0;
            // The first jump plays a jump sound; later ones play a fart sound and add 1 to the
            // DoubleJump stat.
            if (inAirJumps == 0)
            {
                SoundManager.PlayRandomSFX(jumpSounds, SFX.InGame);
            }
            else
            {
                SoundManager.PlayRandomSFX(fartSounds, SFX.InGame);
                StatsManager.UpdateStat("DoubleJump", 1);
            }
            inAirJumps++;
        }
    }

	public int extendJumpFrame;
	/// <summary>
	/// Called from FixedUpdate while doesExtendJump is set; it adds a growing push for up to
	/// maxExtendJumpFrame steps of a jump, then stops until Jump resets the counter.
	/// </summary>
	public void JumpExtend()
	{
        if (!isJump || extendJumpFrame >= maxExtendJumpFrame || GameManager.instance.timeFactor == 0.0f)
        {
            return;
        }

        extendJumpFrame ++;
		// With maxExtendJumpFrame 6, the pushes scale by 1/6, 2/6 and so on up to 6/6 across the
		// six steps.
		float jumpFactor = (float)extendJumpFrame / maxExtendJumpFrame;

		// The push follows transform.up, so it tilts with the body's rotation.
		GetComponent<Rigidbody2D>().AddForce(transform.up * (jumpExtendStrenth * Time.deltaTime * jumpFactor), ForceMode2D.Impulse);
	}

    /// <summary>
    /// Acts only when grounded on an Outlet-tagged pipe: it raises dropPlatform, which
    /// UpdateDropPlatformCollision reads, and lowers it after two end-of-frame waits.
    /// </summary>
    public System.Collections.IEnumerator DropPlatform()
    {
        DebugOnly.Log("Drop platform called");
        if (IsGrounded() && pipeRaycastHit.collider.tag == "Outlet")
        {
            dropPlatform = true;

            yield return new WaitForEndOfFrame();
            DebugOnly.Log("Drop platform");
            DebugOnly.Log("Waiting to fall");
            yield return new WaitForEndOfFrame();
            DebugOnly.Log("Finished falling");
            dropPlatform = false;
        }
    }

	public void Duck()
	{
        if (disableControls)
        {
            return;
        }

        // haveDucked is set on every call, even when already ducked.
        GameManager.instance.haveDucked = true;
        if (!isDucked)
        {
            isDucked = true;
            SetCollisionRadius(0.6f);
            SoundManager.PlayRandomSFX(duckSounds, SFX.InGame);
        }
	}

	public void Unduck()
    {
        if (isDucked)
        {
            isDucked = false;
            SetCollisionRadius(1.25f);
        }
	}

	/// <summary>
	/// Moves the offset by the change in radius so the circle's bottom stays put, e.g. radius 1.25
	/// at offset 0 shrinking to 0.6 gives offset -0.65, and both bottoms sit at -1.25.
	/// </summary>
	private void SetCollisionRadius(float radius)
    {
		Vector2 colliderOffset = col.offset;
		colliderOffset.y += radius - col.radius;
		col.offset = colliderOffset;
		col.radius = radius;
	}

	public bool IsGrounded()
    {
        return groundCollider.IsGrounded();
    }

    /// <summary>
    /// Counts every pipe-layer collider within 50 units along the ray from the body's position; the
    /// next method does the same upward.
    /// </summary>
    int PlatformsUnderneathCount()
    {
        RaycastHit2D[] underneath = Physics2D.RaycastAll(transform.position, Vector3.down, 50, pipeLayer.value);
        return underneath.Length;
    }

    int PlatformsAboveCount()
    {
        RaycastHit2D[] above = Physics2D.RaycastAll(transform.position, Vector3.up, 50, pipeLayer.value);
        return above.Length;
    }

    /// <summary>
    /// Pulls screenShift back by kickBack times kickbackMultiplier, clamped to 0..1, e.g. 0.3 with
    /// a kick of 0.5 becomes 0.
    /// </summary>
    public void KickBack(IObstacle obstacle)
    {
        screenShift = Mathf.Clamp01(screenShift - obstacle.kickBack * kickbackMultiplier);

        if (OnKickback != null)
        {
            OnKickback(obstacle.kickBack * kickbackMultiplier);
        }
    }

    /// <summary>
    /// StopAllCoroutines also ends the happy-ending and invincibility coroutines, and
    /// EndHappyEnding then restores the saved timeFactor. isPausedCount is forced to 0 without
    /// restoring paused velocity, and a revive leaves controls off.
    /// </summary>
    public void Reset(bool isRevive = false)
    {
        StopAllCoroutines();
        EndHappyEnding();
        transform.rotation = Quaternion.identity;
        GetComponent<Rigidbody2D>().gravityScale = startingGravity;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<Rigidbody2D>().angularVelocity = 0.0f;
        isAlive = true;
        isInvincible = false;
        screenShift = 0;
        slidingAudioSource.Play();
        SetSlidingAudioVolume(1);
        isJump = false;
        inAirJumps = 0;
        jumpTime = 0.0f;
        timeInAir = 0.0f;
        isFalling = false;
        isPushingDown = false;
        Unduck();
        isPausedCount = 0;
        EnableControls(!isRevive);
    }

    public void EnableControls(bool enable)
    {
        GesturesManager.instance.SetEnabled(enable);
    }

    /// <summary>
    /// E.g. Pause, Pause, Resume leaves the count at 1 and physics frozen; the second Resume
    /// restores the velocity, spin and gravity saved by the first Pause.
    /// </summary>
    public void Pause()
    {
        isPausedCount++;
        if (isPausedCount > 1)
        {
            return;
        }

        pauseVelocity = GetComponent<Rigidbody2D>().velocity;
        pauseAngularVelocity = GetComponent<Rigidbody2D>().angularVelocity;
        pauseGravity = GetComponent<Rigidbody2D>().gravityScale;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<Rigidbody2D>().angularVelocity = 0.0f;
        GetComponent<Rigidbody2D>().gravityScale = 0.0f;
        if (waterSpray.GetComponent<ParticleSystem>().isPlaying)
        {
            waterSpray.GetComponent<ParticleSystem>().Pause();
        }
        TiplerUI.instance.SetPaused(true);
        SetSlidingAudioVolume(0);
        EnableControls(false);
    }

    public void Resume()
    {
        isPausedCount--;
        if (isPausedCount > 0)
        {
            return;
        }

        GetComponent<Rigidbody2D>().velocity = pauseVelocity;
        GetComponent<Rigidbody2D>().angularVelocity = pauseAngularVelocity;
        GetComponent<Rigidbody2D>().gravityScale = pauseGravity;
        if (waterSpray.GetComponent<ParticleSystem>().isPaused)
        {
            waterSpray.GetComponent<ParticleSystem>().Play();
        }
        SetSlidingAudioVolume(1);
        TiplerUI.instance.SetPaused(false);
        EnableControls(true);
    }

    /// <summary>
    /// Returns true only when this call ends the run. A rubber duck in use takes the hit instead:
    /// it explodes, a RubberDuckWOF item is consumed if one can be, otherwise a plain RubberDuck,
    /// and a bullet hit also grants 0.2 s of invincibility.
    /// </summary>
    public bool Kill(KillType killType)
    {
        if (!isAlive || isInvincible)
        {
            return false;
        }

        if (TiplerUI.instance.rubberDuck.isInUse())
        {
            TiplerUI.instance.rubberDuck.Explode();
            if (!UserManager.ConsumeItem(InventoryItem.Item.RubberDuckWOF, 1))
            {
                UserManager.ConsumeItem(InventoryItem.Item.RubberDuck, 1);
            }
                
            if (killType == KillType.bullet)
            {
                StartCoroutine(SetInvincible(0.2f));
            }
            return false;
        }

        EnableControls(false);
        positionAtDeath = transform.position;
        GameManager.instance.OnTiplerKilled(killType);
        // isAlive is still true while GameManager.OnTiplerKilled runs and is false before onKilled
        // listeners are called.
        isAlive = false;
        SetSlidingAudioVolume(0);

        if (onKilled != null)
        {
            onKilled();
        }

        return true;
    }

    /// <summary>
    /// With the local flag fixed at true, this only sets waterSprayActive, which Update folds into
    /// whether the spray emits.
    /// </summary>
    void showSpray(bool visible)
    {
        bool waterSprayAlwaysOn = true;
        if (waterSprayAlwaysOn)
        {
            waterSprayActive = visible;
        }
        else
        {
            waterSpray.SetActive(false);
        }
	}

	void Update(){

        if (GameManager.instance == null)
        {
            return;
        }

        if (isPausedCount > 0)
        {
            return;
        }
        
        // jumpTime feeds the check below: a jump ends on ground contact only after 0.2 s, so
        // contact still reported right after take-off does not clear it and reset inAirJumps.
        if (isJump) {
			jumpTime += Time.deltaTime;
		}

        // Jump is over once back on the ground
        if (jumpTime > 0.2f && isJump && IsGrounded())
        {
            isJump = false;
            inAirJumps = 0;
        }

        // Just landed
        if (IsGrounded() != isLanded)
        {
            // Land receives timeInAir before it is zeroed later in this frame, so it gets the full
            // air time.
            if (!isLanded)
            {
                isLanded = true;
                TiplerUI.instance.Land(timeInAir);
                showSpray(true);
            }
            else
            {
                isLanded = false;
                TiplerUI.instance.UnLand();
                showSpray(false);
            }
        }

        // A landing after a fall restarts the sliding sound if a jump had paused it.
        if (IsGrounded() && isFalling) {
			isFalling = false;
            if (!slidingAudioSource.isPlaying)
            {
                slidingAudioSource.Play();
            }
        }

        // Water spray
        float sprayFactor = Mathf.Clamp01(GameManager.instance.currentSpeed * GameManager.instance.timeFactor);
        // Emission scales with speed times timeFactor clamped to 0..1, e.g. a base rate of 50 at
        // factor 0.4 gives a constant 20; it is off when the factor is 0 or the spray is hidden.
        ParticleSystem.EmissionModule emission = _waterSprayParticles.emission;
        ParticleSystem.MinMaxCurve rate = emission.rate;
        rate.constantMax = waterSprayEmissionRate * sprayFactor;
        rate.constantMin = rate.constantMax;
        emission.rate = rate;
        emission.enabled = waterSprayActive && sprayFactor > 0;
        
        if (!IsGrounded())
        {
            timeInAir += Time.deltaTime;
        }
        else
        {
            timeInAir = 0.0f;
        }

        // isFalling marks any airborne frame with zero or downward vertical velocity; the grounded
        // check above clears it.
        if (!IsGrounded())
        {
            if (GetComponent<Rigidbody2D>().velocity.y <= 0)
            {
                isFalling = true;
            }
        }

		// Raycast top pipe
        if (GameManager.instance.gameState == GameState.inGame)
        {
            // Both rays point downward: the 150-unit hit drives tilting in FixedUpdate and the
            // Outlet check in DropPlatform, and the 3-unit hit decides drop-through.
            screenShift = Mathf.Clamp01(screenShift + screenShiftProgressSpeed * Time.deltaTime);

            float rayCastSize = 150;
            pipeRaycastHit = Physics2D.Raycast(col.transform.position, -Vector2.up, rayCastSize, pipeLayer.value);
            pipeRaycastHitUp = Physics2D.Raycast(col.transform.position, new Vector2(0, -1), 3f, pipeLayer.value);

            UpdateDropPlatformCollision(pipeRaycastHitUp);

            Physics2D.IgnoreLayerCollision(0, 14, true);
        }

        // Bomb UI and force are cleared every frame and re-armed only while pushing down: on the
        // ground this ducks, in the air it sets the downward force for FixedUpdate and shows the
        // bomb only during a jump.
        TiplerUI.instance.EnableBomb(false);
        applyBombForce = false;
        if (isPushingDown)
        {
            if (IsGrounded())
            {
                Duck();
            }
            else
            {
                if (isJump)
                {
                    TiplerUI.instance.EnableBomb(true);
                }
                applyBombForce = true;
            }
        }
        else if (!isPushingDown)
        {
            if (isDucked)
            {
                Unduck();
            }
        }
    }

    /// <summary>
    /// Ducking over an Outlet within 3 units starts a drop and records the hit point; the drop
    /// lasts while the collider's top, y plus radius, is above that point, e.g. point 2 and radius
    /// 0.6 keep dropping at y 2.5 (1.1) and stop at y 1.3 (-0.1).
    /// </summary>
    void UpdateDropPlatformCollision(RaycastHit2D pipeRaycast)
    {
        if (!dropPlatform)
        {
            if (pipeRaycast.collider != null && isDucked && pipeRaycast.collider.tag == "Outlet" && !dropPlatform)
            {
                dropPlatform = true;
                dropPlatformPosition = pipeRaycastHitUp.point;
            }
        }
        else
        {
            dropPlatform = (col.transform.position.y + col.radius - dropPlatformPosition.y) > 0.0f;
        }
        if (!dropPlatform)
        {
            // Outside a drop, pipe collisions are off only while airborne and rising, so the body
            // passes up through pipes and lands on them on the way down.
            Physics2D.IgnoreLayerCollision(0, LayerMask.NameToLayer("Pipe"), !IsGrounded() && GetComponent<Rigidbody2D>().velocity.y > 0);
        }
        else
        {
            Physics2D.IgnoreLayerCollision(0, LayerMask.NameToLayer("Pipe"), true);
        }
    }

	// PHYSICS UPDATES
	void FixedUpdate() {

        if (GameManager.instance == null)
        {
            return;
        }

        if (isPausedCount > 0)
        {
            return;
        }

        if (doesExtendJump)
        {
            JumpExtend();
        }

        if (applyBombForce)
        {
            // The push-down force is doubled unless hyper boost is active.
            float factor = TiplerUI.instance.isHyperBoost ? 1.0f : 2.0f;
            GetComponent<Rigidbody2D>().AddForce(new Vector2(0, -bombForce * factor * Time.deltaTime), ForceMode2D.Impulse);
        }

        if ((GameManager.instance.gameState == GameState.inGame) && isAlive) {

            //Tip pipe
            float turnSpeed = 10;
            // The tilt target is the angle between up and the surface normal, positive when the
            // normal leans left, e.g. a normal 30 degrees left of up gives +30; each step moves a
            // fraction of step time times 10 toward it, and with no pipe below it eases back to 0.
            if (pipeRaycastHit.collider != null)
            {
                float angle = Vector3.Angle(Vector3.up, pipeRaycastHit.normal);

                float leftDot = Vector3.Angle(Vector3.left, pipeRaycastHit.normal);
                float right = (leftDot < 90) ? 1 : -1;
                float rot = angle * right;

                GetComponent<Rigidbody2D>().rotation = Mathf.LerpAngle(GetComponent<Rigidbody2D>().rotation, rot, Time.deltaTime * turnSpeed);
            }
            else
            {
                GetComponent<Rigidbody2D>().rotation = Mathf.LerpAngle(GetComponent<Rigidbody2D>().rotation, 0, Time.deltaTime * turnSpeed);
            }


            // Horizontal velocity is overwritten each step with the game's current speed; only
            // vertical motion comes from physics.
            GetComponent<Rigidbody2D>().velocity = new Vector2(GameManager.instance.currentSpeed, GetComponent<Rigidbody2D>().velocity.y);

            if (mainCamera == null)
            {
                mainCamera = Camera.main;
            }

            if (isAlive)
            {
                // Half a screen below the bottom of the view ends the run as a drop, but not
                // within the first 10 units of distance.
                if (mainCamera.WorldToViewportPoint(transform.position).y < -0.5f && GameManager.instance.totalDistance > 10.0f)
                {
                    GetComponent<Rigidbody2D>().gravityScale = 0.0f;
                    GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    Kill(KillType.drop);
                }
            }
        }

        // After death, collisions between layers 0 and 8 are ignored, and the body is frozen once
        // it falls half a screen below the view.
        if (!isAlive)
        {
            Physics2D.IgnoreLayerCollision(0, 8, !isAlive);
            if (mainCamera.WorldToViewportPoint(transform.position).y < -0.5f)
            {
                GetComponent<Rigidbody2D>().gravityScale = 0.0f;
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            }
        }
    }

    /// <summary>
    /// Sets global Physics2D.gravity to zero, which acts on every body in the scene, then zeroes
    /// this body's velocity at the end of every frame for as long as it is iterated;
    /// AllowTiplerToMove stops a coroutine of this name.
    /// </summary>
    System.Collections.IEnumerable _StopTiplerMoving()
    {
        Physics2D.gravity = Vector2.zero;

        while (true)
        {
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Freezes only this body, leaving global gravity alone, until something restores gravityScale.
    /// </summary>
    public void StopTiplerMoving()
    {
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<Rigidbody2D>().inertia = 0.0f;
        GetComponent<Rigidbody2D>().gravityScale = 0.0f;
    }

    /// <summary>
    /// Puts back startingGravity and a global gravity of 9.81 downward.
    /// </summary>
    public void AllowTiplerToMove()
    {
        StopCoroutine("_StopTiplerMoving");
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<Rigidbody2D>().gravityScale = startingGravity;
        Physics2D.gravity = new Vector3(0, -9.81f);
    }

    public Vector3 happyEndingStartPosition;
    public float happyEndingStartSpeed;
    private bool happyEndingStarted;
    private Coroutine happyEndingCoroutine;
    /// <summary>
    /// The coroutine handle is kept so EndHappyEnding can stop it.
    /// </summary>
    public void StartHappyEnding(Vector3 targetPosition, HappyEndingAction nextAction)
    {
        happyEndingCoroutine = StartCoroutine(StartHappyEndingCoroutine(targetPosition, nextAction));
    }

    /// <summary>
    /// Freezes game time, saving the old timeFactor, then eases x toward the target while y stays;
    /// progress grows by step time over 0.3 and is clamped to exactly 1, which ends the loop after
    /// about 18 frames at 60 fps, before nextAction runs.
    /// </summary>
    public System.Collections.IEnumerator StartHappyEndingCoroutine(Vector3 targetPosition, HappyEndingAction nextAction)
    {
        happyEndingStarted = true;
        EnableControls(false);
        Unduck();
        showSpray(false);

        happyEndingStartPosition = transform.position;

        float timeToSlowDown = 0.3f;
        float progress = 0f;

        happyEndingStartSpeed = GameManager.instance.timeFactor;
        GameManager.instance.timeFactor = 0.0f;

        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<Rigidbody2D>().angularVelocity = 0.0f;

        do
        {
            progress += Time.deltaTime * (1 / timeToSlowDown); 
            if (progress > 1f) progress = 1f;
            Vector3 pos = transform.position;
            pos.x = targetPosition.x;
            // Lerping from the current position each frame, not the start, makes the move ease
            // out.
            transform.position = Vector3.Lerp(transform.position, pos, progress);
            yield return new WaitForEndOfFrame();
        }
        while (progress != 1.0f);

        nextAction();

        yield return null;
    }

    /// <summary>
    /// Does nothing unless a happy ending began; otherwise it stops it, restores the saved
    /// timeFactor and re-enables controls.
    /// </summary>
    public void EndHappyEnding()
    {
        if (!happyEndingStarted)
        {
            return;
        }

        StopCoroutine(happyEndingCoroutine);
        GameManager.instance.timeFactor = happyEndingStartSpeed;

        EnableControls(true);
        happyEndingStarted = false;
    }

    public void EnableMagnet(bool enable)
    {
        isMagnetOn = enable;
        // The magnet collider is on only while the magnet is on.
        magnetCollider.enabled = enable;
    }

    /// <summary>
    /// Kill ignores hits for the given seconds; Reset's StopAllCoroutines can cut this short, and
    /// Reset clears the flag itself.
    /// </summary>
    System.Collections.IEnumerator SetInvincible(float invincibilityLength)
    {
        isInvincible = true;
        yield return new WaitForSeconds(invincibilityLength);
        isInvincible = false;
    }
}
