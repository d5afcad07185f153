/*
 * Counts time down in Update while running and raises OnTimerFinished on reaching zero. The
 * coroutine overload starts the timer, checks at each end of frame until counting stops, then
 * reports finished or stopped.
 */
using UnityEngine;
using System.Collections;

public class Timer : MonoBehaviour {

	public delegate void OnTimerFinishedHandler();
	public event OnTimerFinishedHandler OnTimerFinished;

	private float _time;
	private bool isCounting;

	public float time {
		get { return _time; }
	}
	public bool IsCounting {
		get { return isCounting; }
	}

	public void StartTimer (float pTime) {
		_time = pTime;
		isCounting = true;
	}
	public void StopTimer () {
		if (isCounting) {
			isCounting = false;
		}
	}
	public IEnumerator StartTimer (float pTime, System.Action<string> status) {
		StartTimer (pTime);
		while (isCounting) {
			yield return new WaitForEndOfFrame ();
		}

		// Stopping keeps the time left, so only a timer that ran out reports "finished".
		if (_time <= 0)
			status ("finished");
		else 
			status ("stopped");
	}

	void Update () {
		if (!isCounting) return;

		// The time can overshoot below zero: 0.01 left with a 0.016 frame leaves -0.006.
		_time -= Time.deltaTime;

		if (_time <= 0) {
			isCounting = false;
			if (OnTimerFinished != null)
				OnTimerFinished ();
		}
	}
}
