/*
 * Each frame in game, or when no GameManager exists, updates colour: the hue cycles when
 * flashColours is set, and the alpha becomes alpha times maxAlpha. Nothing happens until
 * BackgroundColorManager exists.
 */
using UnityEngine;

public class SuperMegaHyperBackground :  MonoBehaviour {

    public float hueProgress;
    public float alpha;
    public bool flashColours;
    public Color colour;
    public float hueChangeSpeed = 1f;
    public float maxAlpha = 1f;

    // Use this for initialization
    void Start () {
    }

    void OnEnable () {
    }

    void OnDisable () {
    }

    public void Update () {
        if (GameManager.instance != null && GameManager.instance.gameState != GameState.inGame) {
            return;
        }

        if (BackgroundColorManager.instance == null) return;

        if (flashColours) {
            // Wraps the hue into (0, 1]: 0.9 plus 0.25 gives 1.15, which becomes 0.15.
            hueProgress += Time.deltaTime * hueChangeSpeed;
            while (hueProgress > 1f) hueProgress--;

            colour = new ColorHSL(hueProgress, 1f, 0.5f, 1f);
        }
        colour.a = alpha * maxAlpha;
    }
}
