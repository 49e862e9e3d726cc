/*
 * The game's one persistent sound player. Its clips are set like inspector fields. Sound effects
 * play once on one source unless they are switched off; the game or the interface music loops on
 * the other, silent while music is switched off.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public static SoundManager instance;

	public AudioClip SOUND_BUTTON;
	public AudioClip SOUND_JUMP;
	public AudioClip SOUND_IMPACT;
	public AudioClip SOUND_COLLECT_ORB;
	public AudioClip SOUND_COLLECT_BONUS;
	public AudioClip SOUND_COLLECT_HEALTH;
	public AudioClip SOUND_POWERUP_CAT;
	public AudioClip SOUND_POWERUP_OWL;
	public AudioClip SOUND_POWERUP_GEKKO;
	public AudioClip GEKKO_DESTRUCT_BRICK;
	public AudioClip GEKKO_DESTRUCT_METAL;
	public AudioClip MOTH_IMPACT;
	public AudioClip SPLAT_IMPACT;
	public AudioClip CLOUD_IMPACT;
	public AudioClip gameLoop;
	public AudioClip interfaceLoop;

	public AudioSource musicSource;
	public AudioSource effectsSource;

	public bool AllowSoundEffects = true;
	private bool _allowMusic = true;

	public bool AllowMusic
	{
		get { return _allowMusic; }
		set
		{
			_allowMusic = value;
			if (value)
			{
				musicSource.Play();
			}
			else
			{
				musicSource.Stop();
			}
		}
	}

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
			musicSource = gameObject.AddComponent<AudioSource>();
			musicSource.loop = true;
			effectsSource = gameObject.AddComponent<AudioSource>();
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
	}

	public void PlaySoundEffect(AudioClip clip, float volume)
	{
		if (AllowSoundEffects)
		{
			effectsSource.PlayOneShot(clip, volume);
		}
	}

	// restart: play the loop from its start even when it is already the one playing.
	public void PlayBackgroundGameLoop(bool restart)
	{
		playLoop(gameLoop, restart);
	}

	public void PlayBackgroundInterfaceLoop(bool restart)
	{
		playLoop(interfaceLoop, restart);
	}

	private void playLoop(AudioClip loop, bool restart)
	{
		if (musicSource.clip == loop && !restart)
		{
			return;
		}
		musicSource.clip = loop;
		if (_allowMusic)
		{
			musicSource.Play();
		}
	}
}
