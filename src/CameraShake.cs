/*
 * Shakes camTransform by easing its local position between random points around the position
 * captured in OnEnable. Each leg lasts subShakeDuration with SmoothStep easing, and the amplitude
 * decays from strength to zero over shakeDuration. DoShake restarts the shake. Update stops once
 * shakeTimer passes the duration and leaves the last position in place until Reset restores the
 * original.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	public static CameraShake instance;
	public Transform camTransform;
	
	// How long the object should shake for.
	public float shakeDuration = 1;
	
	// Amplitude of the shake. A larger value shakes the camera harder.
	public float shakeAmount = 0.7f;
	
	private Vector3 originalPos;
    private Vector3 nextPos;
	public float shakeTimer = 0;
	public float subShakeTimer = 0;

    public float subShakeDuration = 0.5f;

    public Vector3 lastSubShakePosition;
    public Vector3 nextSubShakePosition;

    public float strength = 10;

    public void Reset()
    {
        camTransform.localPosition = originalPos;
    }
	
	void Awake()
    {
        instance = this;

        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
    }
	
	void OnEnable()
    {
        originalPos = camTransform.localPosition;
        this.lastSubShakePosition = originalPos;
        this.nextSubShakePosition = originalPos;
    }
	
	void Update()
    {
		if (shakeTimer > shakeDuration)
		    return;
		
		subShakeTimer += Time.deltaTime;
        if (subShakeTimer > subShakeDuration)
        {
            // Starts the new leg at this frame's time instead of 0, so the frame that crossed the
            // boundary still counts.
            subShakeTimer = Time.deltaTime;
            lastSubShakePosition = nextSubShakePosition;
            this.nextSubShakePosition = originalPos 
                + Random.onUnitSphere * shakeAmount;
            // Zeroes the target's local x, so the shake moves the camera only on y and z.
            nextSubShakePosition.x = 0;
        }

        float t = (subShakeTimer / subShakeDuration);
        t = Mathf.SmoothStep(0, 1, t);

        
		camTransform.localPosition = Vector3.Lerp(lastSubShakePosition, nextSubShakePosition, t);
        
        shakeTimer += Time.deltaTime;
        t = Mathf.SmoothStep(1, 0, shakeTimer / shakeDuration);

        // Sets the amplitude used for the next chosen target; halfway through the shake,
        // SmoothStep gives 0.5, so the amplitude is half of strength.
        this.shakeAmount = t * strength;
	}

    public void DoShake(float strength, float duration)
    {
        this.strength = strength;
        this.shakeDuration = duration;
        this.shakeTimer = 0;
    }
}
