/*
 * Pre-builds inactive background sections at startup and lends them out by scenery and layer.
 * Awake turns each library entry into poolSize pooled pieces. GetPiece takes a random matching
 * piece out of the pool and activates it, and ReturnPiece deactivates a piece and puts it back
 * under this object at its stored pool position.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundPool : MonoBehaviour
{
	public static BackgroundPool instance;

	public List<BackgroundSection> sectionsLibrary = new List<BackgroundSection>();

	/// <summary>
	/// Counts the pieces made per library entry, including the library entry itself; the default of
	/// 4 gives the original plus three clones.
	/// </summary>
	public int poolSize = 4;

	public List<BackgroundSection> pool = new List<BackgroundSection>();

	void Awake()
	{
		BackgroundPool.instance = this;

		System.DateTime startTime = System.DateTime.Now;
		for (int bg = 0; bg < this.sectionsLibrary.Count; bg++)
		{
			for (int i = 0; i < this.poolSize; i++)
			{
				if (i == 0)
				{
                    BackgroundSection originalBG = this.sectionsLibrary[bg];
                    originalBG.positionInPool = originalBG.transform.position;
                    // The original is measured and deactivated before any clone is made, so clones
                    // copy its bounds field and start out inactive.
                    originalBG.bounds = this.sectionsLibrary[bg].gameObject.GetBounds();
                    originalBG.Deactivate();
					this.pool.Add(originalBG);
				}
				else
				{
					BackgroundSection clone = (BackgroundSection)Instantiate(this.sectionsLibrary[bg]);
					clone.transform.parent = this.transform;
                    clone.name = this.sectionsLibrary[bg].gameObject.name + ":" + i.ToString();
                    clone.positionInPool = clone.transform.position;
					this.pool.Add(clone);
				}
			}
		}
		DebugOnly.Log("Background Pool generated in: " + (System.DateTime.Now - startTime).TotalSeconds.ToString() + " s");
	}
   
    public BackgroundSection GetPiece(Scenery scenery, SceneryLayer _layer)
    {
        List<BackgroundSection> sceneryList = new List<BackgroundSection>();
        foreach (BackgroundSection section in pool)
        {
            if (section.scenery == scenery)
            {
                sceneryList.Add(section);
            }
        }

        List<BackgroundSection> layerList = new List<BackgroundSection>();
        foreach (BackgroundSection section in sceneryList)
        {
            if (section.sceneryLayer == _layer)
            {
                layerList.Add(section);
            }
        }

        if (layerList.Count > 0)
        {
            BackgroundSection section = layerList[UnityEngine.Random.Range(0, layerList.Count)];
            // Taking the chosen piece out of the pool keeps it from being handed out twice while
            // it is on screen.
            pool.Remove(section);
            section.Activate();
            return section;
        }
        DebugOnly.LogError("Can't get background piece matching criteria, scenery: " + scenery + ", layer" + _layer);
        // Callers receive null when no pooled piece matches both the scenery and the layer, which
        // includes the case where all matching pieces are already in use.
        return null;
    }

    public void ReturnPiece(BackgroundSection section)
    {
        section.Deactivate();
        pool.Add(section);
        section.transform.parent = transform;
        // positionInPool was recorded in Awake, so the piece goes back to the spot it started
        // from.
        section.transform.position = section.positionInPool;
    }
}
