using UnityEngine;

/// <summary>
/// Music, sound effects and user-interface sounds, each through its own AudioSource. Music and
/// sound effects each have a switch saved in PlayerPrefs (both on by default); nothing plays while
/// its switch is off. The static calls do nothing when there is no SoundManager.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public enum PoolType
	{
		UI
	}

	public enum PlaybackPoint
	{
		FromStart,
		FromLast
	}

	public static SoundManager instance;

	public AudioSource musicSource, sfxSource, uiSource;

	// One clip per MusicType, in the enum's order.
	public AudioClip[] music;

	public AudioClip tapSound, closeSound;

	private static System.Action<bool> onMusicEnabled;
	private static System.Action<bool> onSFXEnabled;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Plays a user-interface sound. UI sounds follow the sound effects switch.
	/// </summary>
	public void Play(PoolType poolType, SoundType soundType, bool loop = false)
	{
		if (!IsSFXEnabled())
		{
			return;
		}

		AudioClip clip = soundType == SoundType.Tap ? tapSound : closeSound;
		if (clip == null)
		{
			return;
		}

		uiSource.clip = clip;
		uiSource.loop = loop;
		uiSource.Play();
	}

	public static void PlaySFX(AudioClip clip, SFX sfxType)
	{
		if (instance == null || clip == null || !IsSFXEnabled())
		{
			return;
		}

		instance.sfxSource.clip = clip;
		instance.sfxSource.Play();
	}

	public static void PlayRandomSFX(AudioClip[] clips, SFX sfxType)
	{
		if (clips == null || clips.Length == 0)
		{
			return;
		}

		PlaySFX(clips[Random.Range(0, clips.Length)], sfxType);
	}

	/// <summary>
	/// Switches the music to the given track. FromLast leaves the track running if it is already
	/// the one playing. With music off the track is only set, to play when music is turned on.
	/// </summary>
	public static void PlayMusic(MusicType musicType, PlaybackPoint playbackPoint = PlaybackPoint.FromStart)
	{
		if (instance == null)
		{
			return;
		}

		AudioSource source = instance.musicSource;
		AudioClip clip = instance.music[(int)musicType];

		if (playbackPoint == PlaybackPoint.FromLast && source.clip == clip && source.isPlaying)
		{
			return;
		}

		source.clip = clip;
		if (instance.IsMusicEnabled())
		{
			source.Play();
		}
	}

	public void EnableMusic(bool enable)
	{
		PlayerPrefs.SetInt(Const.music, enable ? 1 : 0);

		if (!enable)
		{
			musicSource.Stop();
		}
		else if (musicSource.clip != null && !musicSource.isPlaying)
		{
			musicSource.Play();
		}

		if (onMusicEnabled != null)
		{
			onMusicEnabled(enable);
		}
	}

	public bool IsMusicEnabled()
	{
		return PlayerPrefs.GetInt(Const.music, 1) == 1;
	}

	public void EnableSFX(bool enable)
	{
		PlayerPrefs.SetInt(Const.fx, enable ? 1 : 0);

		if (onSFXEnabled != null)
		{
			onSFXEnabled(enable);
		}
	}

	public static bool IsSFXEnabled()
	{
		return PlayerPrefs.GetInt(Const.fx, 1) == 1;
	}

	/// <summary>
	/// The handler is called at once with the current switch, so a listener enabled again catches up.
	/// </summary>
	public static void AddMusicEnabledHandler(System.Action<bool> handler)
	{
		onMusicEnabled += handler;
		handler(PlayerPrefs.GetInt(Const.music, 1) == 1);
	}

	public static void RemoveMusicEnabledHandler(System.Action<bool> handler)
	{
		onMusicEnabled -= handler;
	}

	/// <summary>
	/// The handler is called at once with the current switch (the runner's sliding sound starts
	/// muted until it is).
	/// </summary>
	public static void AddSFXEnabledHandler(System.Action<bool> handler)
	{
		onSFXEnabled += handler;
		handler(IsSFXEnabled());
	}

	public static void RemoveSFXEnabledHandler(System.Action<bool> handler)
	{
		onSFXEnabled -= handler;
	}
}
