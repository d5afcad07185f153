/*
 * Drives the player character's visuals (animator flags, particle effects, shader parameters on
 * the sprite's shared material and a spawned pineapple) in response to calls from gameplay code.
 * Update derives a scared pose from a damped vertical velocity, mirrors ducking, cycles the
 * hyper-boost rainbow tint and sizes the boost trail. Timed effects run as coroutines that set an
 * animator bool, wait on GameManager.instance._synch, then clear it. ResetAnimationState stops
 * every coroutine and clears the flags, so calling it first lets a new effect replace a running
 * one. Reset prepares a fresh or revived run.
 */
using UnityEngine;
using System.Collections;

public class TiplerUI : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently awakened TiplerUI is the one reachable here.
    /// </summary>
    public static TiplerUI instance;
    
    /// <summary>
    /// Threshold on the absolute damped vertical velocity above which Update sets the scared flag.
    /// </summary>
    public float scareFallSensitivity;
	public Transform head;
	public ParticleSystem acidSmoke;
	public ParticleSystem bloodSplash;
	public ParticleSystem splash;
	public ParticleSystem shart;
    public ParticleSystem bombPixels;
    public ParticleSystem backWax;
    public ParticleSystem puke;
    public AudioSource pukeAudio;
    public TrailRenderer superMegaHyperTrail;

    public float bombShake = 1.5f;
    public float landShake = 0.7f;

    public float bombShakeDuration = 1.5f;
    public float landShakeDuration = 0.7f;

    public GameObject pineapple;
    public Sprite goldSprite;

    TiplerController tiplerController;
    Animator animator;
    bool isScared;    
    /// <summary>
    /// Moves toward the rigidbody's vertical velocity by at most 1.5 per frame, so a brief spike
    /// does not flip the scared pose at once.
    /// </summary>
    float dampedVelY;

    
    /// <summary>
    /// While true, Update rewrites the boost colour with a cycling hue every frame.
    /// </summary>
    public bool isHyperBoost;
    
    /// <summary>
    /// This is the renderer's shared material, so SetFloat and SetColor on it affect every renderer
    /// using that material, not a per-renderer copy.
    /// </summary>
    [HideInInspector] public Material tiplerMaterial;    
    public SpriteRenderer tiplerSprite;

	// Use this for initialization   
	void Awake()
    {
       
        instance = this;
        
        // get components
        tiplerController = GetComponent<TiplerController>();
        animator = GetComponent<Animator>();

        // set sorting layer on sprites
        acidSmoke.GetComponent<Renderer>().sortingLayerName = "l1 - game";
        superMegaHyperTrail.GetComponent<Renderer>().sortingLayerName = "l1 - game";

        // this should be default set in the prefab ... but its not
        var em = bombPixels.emission;
        // The emission module is a handle, so setting enabled on this local copy still changes the
        // particle system.
        em.enabled = false;

        // we are not in the air
        isBomb = false;

        // ensure not in slow motion
        SlowMoOff();
	}

    void Start()
    {
        // cache material (private is instantiated)
        tiplerMaterial = tiplerSprite.GetComponent<Renderer>().sharedMaterial;

        // instantiate the pineapple
        pineapple = (GameObject) Instantiate(pineapple);
        // Parenting the copy to this object's parent keeps it out of this transform's hierarchy,
        // so once spawned it does not move with the character.
        pineapple.transform.parent = transform.parent;

        if (goldSprite != null)
        {
            // convert [xmin,ymin,xmax,ymax] -> [xmin/w, ymin/h, xmax/w, ymax/h]
            Rect uvRect = goldSprite.textureRect;
            float w = goldSprite.texture.width, h = goldSprite.texture.height;
            // A pixel rect from (64,0) to (128,64) in a 256x128 texture gives (0.25, 0, 0.5, 0.5).
            var uvs = new Vector4(uvRect.xMin / w, uvRect.yMin/h, uvRect.xMax/w, uvRect.yMax/h);
            tiplerMaterial.SetVector("_GoldUVs", uvs);
        }
    }

    /// <summary>
    /// The pineapple is an instantiated copy owned by this component, so it is destroyed along with
    /// it.
    /// </summary>
    void OnDestroy()
    {
        // destroy the pineapple
        Destroy(pineapple);
    }

		// Use this for initialization
	public void Reset (bool isRevive = false) 
    {
        // reset last state
        ResetAnimationState(isRevive);
        
        // don't play aids
        var emission = bloodSplash.emission;
        // Emission is turned off as well as stopped because SetPaused resumes bloodSplash whenever
        // its emission is enabled.
        emission.enabled = false;
        bloodSplash.Stop();
        
        
        shart.Stop();
        splash.Stop();

        // A revive keeps the hyper boost state and trail and skips the intro trigger.
        if(!isRevive)
        {
            isHyperBoost = false;

            if (superMegaHyperTrail != null)
            {
                superMegaHyperTrail.enabled = false;
            }

            // play intro
            animator.SetTrigger("isIntro");
        }

        // show rubber if possesed !
        bool isActive = true;
        // Without a UserManager the duck is reset active and the head scale is left as it is.
        if (UserManager.instance)
        {
            isActive = false;
            bool isBigHeadMode = UserManager.GetInventoryItemAmount(InventoryItem.Item.BigHeadMode) > 0;
            // Owning any BigHeadMode item doubles the head's first child scale; otherwise the
            // scale returns to 1. On a revive the duck is always reset inactive.
            float currentHeadScale = isBigHeadMode ? 2 : 1;
			// big head boost
			head.GetChild(0).localScale = new Vector3(currentHeadScale, currentHeadScale);
            if (!isRevive)
            {
                isActive = UserManager.GetInventoryItemAmount(InventoryItem.Item.RubberDuck) > 0 || UserManager.GetInventoryItemAmount(InventoryItem.Item.RubberDuckWOF) > 0;
            }
		}

        rubberDuck.Reset(isActive);
    }

    private void ResetAnimationState(bool isRevive = false)
    {
        // Stopping every coroutine cancels pending flag-clearing and pineapple-hiding steps, which
        // is why the flags and the pineapple are cleared by hand below.
        StopAllCoroutines();

        tiplerMaterial.SetFloat("_Electrocution", 0f);

        if (!isRevive)
        {
            // Only a new run resets the tint, so a revive keeps the colour of a running boost.
            tiplerMaterial.SetColor("_SuperMegaHyperBoostColor", Color.white);
        }

        animator.SetBool(Const.isArmBleeding, false);
        animator.SetBool(Const.isScared, false);
        animator.SetBool(Const.isDucking, false);
        animator.SetBool("nutSmack", false);
        animator.SetBool("pineappleInButt", false);
        animator.SetBool("acidShower", false);
        animator.SetBool("headBurning", false);
        animator.SetBool("electrocute", false);
        animator.SetBool("decapitation", false);
        animator.SetBool("isJump", false);
        animator.SetBool("isSyringed", false);
        
        isBomb = false;
        animator.SetBool("isBomb", false);
        
        animator.SetBool("explode", false);
        
        puke.Stop();

        if (!isRevive)
        {
            animator.SetBool("isHyperBoost", false);
            animator.SetBool("isHyperBoostIntro", false);
        }

        // Hidden here because SpawnPinappleCoroutine, which would have hidden it, may just have
        // been stopped.
        pineapple.SetActive(false);
    }

	// Update is called once per frame
	void Update () 
    {
        // get erratic vertical change
        dampedVelY = Mathf.MoveTowards(dampedVelY, tiplerController.GetComponent<Rigidbody2D>().velocity.y, 1.5f);
        
        // dirty hack to stop rotation of bomb pixels ...
        Vector3 rot = Vector3.zero;
        rot.x = -90;
        // Forces the bomb emitter's world rotation to -90 on X every frame, whatever the parent's
        // rotation.
        bombPixels.transform.rotation = Quaternion.Euler(rot);
        
        // if we are scared
        if (Mathf.Abs(dampedVelY) > scareFallSensitivity)
        {
            animator.SetBool(Const.isScared, true);
        }
        else
        {
            animator.SetBool(Const.isScared, false);
        }
        
		// change animation based on ducking
		if (animator.GetBool(Const.isDucking) != tiplerController.isDucked)
        {
            animator.SetBool(Const.isDucking, tiplerController.isDucked);
        }
        
        // hacky sprite hyper shader rainbow
        if (isHyperBoost)
        {
            // speed of cycling through spectrum
            float rainbowSpeed = 4f;

            // The hue wraps through 0 to 1 four times per second: at Time.time 1.1 the product is
            // 4.4, which repeats to 0.4.
            float hue = Mathf.Repeat(Time.time * rainbowSpeed, 1);
            Color newCol = new ColorHSL(hue, 1f, .5f, 1f);
            tiplerMaterial.SetColor("_SuperMegaHyperBoostColor", newCol);
        }

        if (SuperMegaHyperBoostManager.instance)
        {
            // The trail length in seconds scales with the boost manager's effect amount, so an
            // amount of 1 gives 0.45 seconds.
            superMegaHyperTrail.time = SuperMegaHyperBoostManager.instance.GetEffectAmount() * 0.45f;
        }

        // enable back wax if in lean back modifier
        ParticleSystem.EmissionModule emission = backWax.emission;
        // Back wax emits only while ducked with the lean-back modifier on; otherwise it is forced
        // off every frame.
        if(GameManager.instance && GameManager.instance.leanBackModifierEnabled)
        {
            // enable/disable the back wax
            emission.enabled = tiplerController.isDucked;
        }
        else
        {
            emission.enabled = false;
        }
	}
	
	public void SetPaused(bool paused)     
    {
        // Blood is paused and resumed by its emission flag rather than by isPlaying, matching how
        // CutHand, Decapitate and Explode turn it on and Reset turns it off.
        var emission = bloodSplash.emission;
        
        if (paused)
        {
            // pause the acid smoke
            if(acidSmoke.isPlaying)
            {
                acidSmoke.Pause();
            }
            
            // pause blood
            if(emission.enabled)
            {
                bloodSplash.Pause();
            }

            // pause splash
            if(splash.isPlaying)
            {
                splash.Pause();
            }

            // pause shart
            if(shart.isPlaying)
            {
                shart.Pause();
            }
        }
        else
        {
            // play acid smoke if we were already playing the effect
            if(acidSmoke.isPaused)
            {
                // Only effects left in a paused state are resumed, so effects that were stopped
                // stay stopped.
                acidSmoke.Play();
            }
            
            // play blood
            if(emission.enabled)
            {
                bloodSplash.Play();
            }

            // play splash
            if(splash.isPaused)
            {
                splash.Play();
            }

            // play shart
            if(shart.isPaused)
            {
                shart.Play();
            }
        }
    }
    
    public void Jump (int numJumpsInAir)     
    {
        animator.SetBool("isJump", true);

        // A jump made while already airborne (numJumpsInAir above 0) clears and restarts the shart
        // effect; a first jump only sets the animator flag.
        if (numJumpsInAir > 0)
        {
            shart.Stop();
            var emission = shart.emission;
            shart.Simulate(0, true, true); // clear particles but leave systems alive
            emission.enabled = true;
            shart.Play();
        }
    }
    
    /// <summary>
    /// Lets EnableBomb touch the animator and renderer only on a real change; Awake and
    /// ResetAnimationState also clear it.
    /// </summary>
    bool isBomb = false;
    public void EnableBomb(bool enable)
    {
        // if state has changed
        if (isBomb != enable)
        {
            isBomb = enable;
            animator.SetBool("isBomb", enable);
            bombPixels.GetComponent<Renderer>().enabled = enable;

            bombPixels.enableEmission = enable;
        }
    }

    /// <summary>
    /// Landings after more than 0.1s in the air emit 75 splash particles and play a land sound. If
    /// the character is alive and a camera shake exists, the screen shakes harder for a bomb
    /// landing and a ButtSlam stat is counted. Bomb mode is always ended and the animator receives
    /// the air time.
    /// </summary>
    public void Land(float timeInAir)
    {
        // enable the soft splashy bit !
        splash.enableEmission = true;

        // if player had been in the air for more than a small amount of time
        if(timeInAir > .1f)
        {
            // emit whitey bits
            splash.Emit(75);

            // release water molecules
            SoundManager.PlayRandomSFX(tiplerController.landSounds, SFX.InGame);

            // let's set the screenshake
            if (GameManager.instance
                && GameManager.instance.cameraShake
                && tiplerController.IsAlive()
                )
            {
                // bomb land -> extra !
                float shake = isBomb ? bombShake : landShake;
                // With the defaults, a bomb landing shakes at 1.5 for a duration of 1.5 and a
                // normal landing at 0.7 for 0.7.
                float duration = isBomb ? bombShakeDuration : landShakeDuration;

                // start a shake
                GameManager.instance.cameraShake.DoShake(shake, duration);

                if (isBomb)
                {
                    // stats update !!!
                    StatsManager.UpdateStat("ButtSlam", 1);
                }
            }
        }

        // if we are a bomb then disable that
        EnableBomb(false);

        animator.SetFloat("timeInAir", timeInAir);
        animator.SetBool("isJump", false);
        animator.SetBool("inAir", false);
    }
    
    /// <summary>
    /// Counterpart of Land for leaving the ground; splash emission stays off until the next Land
    /// turns it on.
    /// </summary>
    public void UnLand()
    {
        // disable splashy bits
        var emission = splash.emission;
        emission.enabled = false;

        animator.SetBool("inAir", true);
    }



	public void NutSmack () 
    {
        StartCoroutine(instance.NutSmackCoroutine());
    }

     IEnumerator NutSmackCoroutine()
    {
        animator.SetBool("nutSmack", true);

        // The nutSmack flag stays set for this wait and is then cleared, unless
        // ResetAnimationState stops the coroutine first.
        yield return GameManager.instance._synch(2.31f);

        animator.SetBool("nutSmack", false);
    }

    /// <summary>
    /// PinappleInButt_1 and PinappleInButt_2 form a pair: the first sets the animator flag, and the
    /// second clears it and spawns the pineapple after a short wait.
    /// </summary>
    public void PinappleInButt_1 () 
    {
        animator.SetBool("pineappleInButt", true);
    }

	// preps animations
	public void SyringedHead()
	{
		// Clears every other effect before setting isSyringed, and EndSryingedHead clears it
		// again.
		ResetAnimationState();
		animator.SetBool("isSyringed", true);
	}
	// end prep animations
	public void EndSryingedHead()
	{
		animator.SetBool("isSyringed", false);
    }

    public void PinappleInButt_2 () 
    {
        animator.SetBool("pineappleInButt", false);

        StartCoroutine(SpawnPinappleCoroutine());
    }

    /// <summary>
    /// Shows the pineapple at the character's position with zero velocity, plays a fart sound, and
    /// hides it after a further wait. If ResetAnimationState stops this during the wait, it hides
    /// the pineapple itself.
    /// </summary>
    private IEnumerator SpawnPinappleCoroutine()
    {
        yield return GameManager.instance._synch(0.8f);

        pineapple.SetActive(true);
        pineapple.transform.position = transform.position;
        pineapple.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        SoundManager.PlayRandomSFX(TiplerController.instance.fartSounds, SFX.InGame);

        yield return GameManager.instance._synch(5);

        pineapple.SetActive(false);
    }
    
    /// <summary>
    /// AcidShower, BurnHead, Syringe and Electrocute share one pattern: reset all effects, then run
    /// a coroutine that holds a flag for a timed wait.
    /// </summary>
    public void AcidShower () 
    {
		ResetAnimationState();
        StartCoroutine(AcidShowerCoroutine());
    }
    
    IEnumerator AcidShowerCoroutine()
    {
        animator.SetBool("acidShower", true);

        yield return GameManager.instance._synch(2.2f);
        
        animator.SetBool("acidShower", false);
    }
    
    
    public void BurnHead ()
    {
		ResetAnimationState();
        StartCoroutine(BurnHeadCoroutine());
    }
    
    IEnumerator BurnHeadCoroutine()
    {
        animator.SetBool("headBurning", true);

        yield return GameManager.instance._synch(2f);

        animator.SetBool("headBurning", false);
    }
    
    
    
    public void Syringe ()
    {
		ResetAnimationState();
        StartCoroutine(SyringeCoroutine());
    }
    
    IEnumerator SyringeCoroutine()
    {
        // Drives the isHyperBoost animator flag and the puke effect for the wait without touching
        // the isHyperBoost field or the trail.
        animator.SetBool("isHyperBoost", true);
        
        // set puke particles
        puke.Play();
        pukeAudio.Play();
        
        // wait
        yield return GameManager.instance._synch(2f);
        
        // unset
        animator.SetBool("isHyperBoost", false);
        
        // disable puke
        puke.Stop();
        pukeAudio.Stop();
    }
    
    public void Electrocute ()
    {
		ResetAnimationState();
        StartCoroutine(ElectrocuteCoroutine());
    }

    /// <summary>
    /// ResetAnimationState also sets _Electrocution back to 0, so the highlight does not stick if
    /// this coroutine is stopped mid-wait.
    /// </summary>
    public IEnumerator ElectrocuteCoroutine()
    {
        animator.SetBool("electrocute", true);

        // turn on highlights
        tiplerMaterial.SetFloat("_Electrocution", 1f);

        // wait
        yield return GameManager.instance._synch(2f);

        // turn off highlights
        tiplerMaterial.SetFloat("_Electrocution", 0f);

        animator.SetBool("electrocute", false);
    }
    
    
    public void CutHand ()
    {
        animator.SetBool("isArmBleeding", true);
        
        // start smashing the bloody droplets everywhere
        
        // tied to:
        var emission = this.bloodSplash.emission;
        // Blood emission stays on after this returns, and Reset is what turns it off again.
        emission.enabled = true;

        // trigger the blood shizzle
        bloodSplash.Play();
    }
    
    /// <summary>
    /// Returns an IEnumerator, so the caller must start or iterate it, and the flag and blood stay
    /// set after the wait ends.
    /// </summary>
    public IEnumerator Decapitate ()
    {
        animator.SetBool("decapitation", true);
        
        // start smashing the bloody droplets everywhere
        
        // tied to:
        var emission = this.bloodSplash.emission;
        emission.enabled = true;

        // trigger the blood shizzle
        bloodSplash.Play();
      
        
        yield return GameManager.instance._synch(2f);
    }
    
    /// <summary>
    /// Works like Decapitate but with the explode flag, which only ResetAnimationState clears.
    /// </summary>
    public IEnumerator Explode ()
    {
        animator.SetBool("explode", true);
        
        // start smashing the bloody droplets everywhere
        
        // tied to:
        var emission = this.bloodSplash.emission;
        emission.enabled = true;

        // trigger the blood shizzle
        bloodSplash.Play();
      
        
        yield return GameManager.instance._synch(2f);
    }

    public void SlowMoOn()
    {
    }
    public void SlowMoOff()
    {
    }
    
    /// <summary>
    /// Enlarges the controller's collider radius to 8 while active, and SuperTiplerDeactivate sets
    /// it back to 1.25.
    /// </summary>
    public void SuperTiplerActivate()
    {
        // enable animation
        animator.SetBool("isSuperTipler", true);

        // enlarge the collider
        tiplerController.col.radius = 8f;
    }

    public void SuperTiplerDeactivate()
    {
        // disable animation
        animator.SetBool("isSuperTipler", false);

        // restore the collider size
        tiplerController.col.radius = 1.25f;
    }

    /// <summary>
    /// Hyper boost runs in three steps: the intro sets its flag, HyperBoostActivate swaps it for
    /// the boost flag, starts the rainbow tint in Update and shows the trail, and
    /// HyperBoostDeactivate clears them.
    /// </summary>
    public void HyperBoostIntro()
    {
        animator.SetBool(Const.isHyperBoostIntro, true);
    }
    public void HyperBoostActivate()
    {
        isHyperBoost = true;

        animator.SetBool(Const.isHyperBoostIntro, false);
        animator.SetBool(Const.isHyperBoost, true);

        if (superMegaHyperTrail != null)
        {
            superMegaHyperTrail.enabled = true;
        }
    }

    public void HyperBoostDeactivate()
    {
        // White must be restored here because Update stops writing the colour once this is false.
        isHyperBoost = false;
        
        animator.SetBool(Const.isHyperBoost, false);

        // playing with shader to trigger effect
        tiplerMaterial.SetColor("_SuperMegaHyperBoostColor", Color.white);
        if (superMegaHyperTrail != null)
        {
            superMegaHyperTrail.enabled = false;
        }
    }

    public RubberDuck rubberDuck;
}
