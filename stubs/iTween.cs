// Stand-in for iTween: Hash and MoveTo ("position", "time", "islocal"), moving the object over that time.
using System.Collections;
using UnityEngine;

public static class iTween
{
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		// One mover per object: a new MoveTo replaces the running one.
		Mover mover = target.GetComponent<Mover>();
		if (mover == null)
		{
			mover = target.AddComponent<Mover>();
		}
		mover.Begin((Vector3)args["position"], (float)args["time"], (bool)args["islocal"]);
	}

	// Moves its object from where it is to a position over a time, a step each Update.
	public class Mover : MonoBehaviour
	{
		private Vector3 from;
		private Vector3 to;
		private float time;
		private float elapsed;
		private bool isLocal;
		private bool isMoving;

		public void Begin(Vector3 position, float duration, bool local)
		{
			isLocal = local;
			from = isLocal ? transform.localPosition : transform.position;
			to = position;
			time = duration;
			elapsed = 0;
			isMoving = true;
		}

		void Update()
		{
			if (!isMoving)
			{
				return;
			}

			elapsed += Time.deltaTime;
			float t = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;
			Vector3 position = Vector3.Lerp(from, to, t);
			if (isLocal)
			{
				transform.localPosition = position;
			}
			else
			{
				transform.position = position;
			}

			if (t >= 1)
			{
				isMoving = false;
			}
		}
	}
}
