/*
 * Plays sound clips through a pool of reusable AudioSource components held by one lazily created
 * manager. instance builds the object and calls init, which loads the clips into audioList.
 * One-shot sources wait in newSources until reported playing, then move to sources, where Update
 * returns finished ones to cache; looped sources stay in loopedSources until stopLooped returns
 * them. onAudioEnded is raised once after a one-shot clip's length, then cleared.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
	public event Action onAudioEnded;
	/// <summary>
	/// Unity's bool check in instance treats a destroyed manager as missing, and OnDestroy clears
	/// this so the next access builds a new one.
	/// </summary>
	private static AudioManager _instance;

	private AudioObject[] audioList;

	private List<AudioSource> sources;
	/// <summary>
	/// Holds one-shot sources not yet reported as playing; Update moves them to sources only once
	/// playing, so they are not recycled as finished before they start.
	/// </summary>
	private List<AudioSource> newSources;
	private Stack<AudioSource> cache;
	private List<AudioSource> loopedSources;
	/// <summary>
	/// Starts true so a manager that never ran init plays nothing; init turns it off.
	/// </summary>
	private bool isMuted = true;

	private struct AudioObject
	{
		public AudioClip clip;
		public float volume;

		public AudioObject(AudioClip clip, float volume)
		{
			this.clip = clip;
			this.volume = volume;
		}
	}

	public static AudioManager instance
	{
		get
		{
			if (!_instance)
			{
				_instance = new GameObject("AudioManager").AddComponent<AudioManager>();
				_instance.init();
			}
			return _instance;
		}
	}

	void Awake()
	{
		sources = new List<AudioSource>();
		newSources = new List<AudioSource>();
		cache = new Stack<AudioSource>();
		loopedSources = new List<AudioSource>();
	}

	void OnDestroy()
	{
		if (_instance == this) _instance = null;
	}

	public void init()
	{
		isMuted = false;
		// play indexes audioList with (int)audioId, so the load order below must follow the enum's
		// numeric order; more loads than names would throw IndexOutOfRangeException.
		audioList = new AudioObject[Enum.GetNames(typeof(AudioIds)).Length];
		int index = 0;
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/intromusic"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/introsting"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/enginestart_AM"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/engineloop4"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/enginetrouble2"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/enginerev2"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/planecrash_AM"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/gasp1"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/gasp2"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/gasp3"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/laugh"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/wow"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/oh"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/go-on."), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/tinkle"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/tinkleloop"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/death1"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/death2"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/blast"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/groan"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/grumble"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/grumble2"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/hellolaugh1"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/hellolaugh2"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/hellolaugh3"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/mumble"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/mumble2"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/namesbean"), volume = 1 };
		audioList[index++] = new AudioObject { clip = Resources.Load<AudioClip>("Audio/teddy"), volume = 1 };
    }

	public void toggleMute()
	{
		// Unmuting only flips the flag; muted sounds do not restart, and a callback already
		// scheduled by play still fires.
		isMuted = !isMuted;
		if (isMuted)
		{
			// Only one-shot sources are stopped; looped sources keep playing until stopLooped is
			// called.
			foreach (AudioSource source in sources)
			{
				source.Stop();
				cacheSource(source);
			}
			sources.Clear();

			foreach (AudioSource source in newSources)
			{
				source.Stop();
				cacheSource(source);
			}
			newSources.Clear();
		}
	}

	public void play(AudioIds audioId)
	{
		play(audioId, 1);
	}

	public void play(AudioIds audioId, float volume)
	{
		if (isMuted)
		{
			// A muted sound ends at once, so whoever waits for its end goes on.
			doAudioCallback();
			return;
		}
		AudioObject audio = audioList[(int)audioId];
		AudioSource source = getNewSource();
		source.loop = false;
		// The caller's volume scales the clip's stored volume, for example 0.5 times 1 gives 0.5.
		source.volume = volume * audio.volume;
		source.clip = audio.clip;
		// A delay of the clip's length is scheduled only if someone is subscribed now;
		// doAudioCallback raises the event and clears every handler, so subscribers must subscribe
		// again for the next sound.
		if (onAudioEnded != null)
		{
			Invoke("doAudioCallback", source.clip.length);
		}
		source.Play();
		newSources.Add(source);
	}

	private void doAudioCallback()
	{
		if (onAudioEnded != null)
		{
			onAudioEnded();
			onAudioEnded = null;
		}
	}

	public AudioSource playLooped(AudioIds audioId)
	{
		return playLooped(audioId, 1);
	}

	public AudioSource playLooped(AudioIds audioId, float volume)
	{
		// Returns null while muted; stopLooped ignores null, so callers can pass the result back
		// unchecked.
		if (isMuted) return null;
		AudioObject audio = audioList[(int)audioId];
		AudioSource source = getNewSource();
		source.loop = true;
		source.volume = volume * audio.volume;
		source.clip = audio.clip;
		source.Play();
		// The caller keeps the returned source and must hand it to stopLooped, because Update
		// never checks looped sources.
		loopedSources.Add(source);
		return source;
	}

	public void stopLooped(AudioSource audioSource)
	{
		if (audioSource == null) return;
		audioSource.Stop();
		cacheSource(audioSource);
		loopedSources.Remove(audioSource);
	}

	void Update()
	{
		// Iterating from the end lets RemoveAt run without skipping the next item; this first pass
		// recycles sources that have finished.
		for (int i = sources.Count - 1; i >= 0; i--)
		{
			AudioSource source = sources[i];
			if (!source.isPlaying)
			{
				source.Stop();
				cacheSource(source);
				sources.RemoveAt(i);
			}
		}

		// Sources that started playing are promoted only after the recycle pass, so a source
		// promoted now is first checked for finishing on the next frame.
		for (int i = newSources.Count - 1; i >= 0; i--)
		{
			AudioSource source = newSources[i];
			if (source.isPlaying)
			{
				sources.Add(source);
				newSources.RemoveAt(i);
			}
		}
	}

	private AudioSource getNewSource()
	{
		if (cache.Count > 0)
		{
			return cache.Pop();
		}
		return new GameObject("audioSource") { transform = { parent = transform } }.AddComponent<AudioSource>();
	}

	private void cacheSource(AudioSource audioSource)
	{
		// Loop and clip are cleared so a reused source starts plain; volume is left, and play and
		// playLooped set it again.
		audioSource.loop = false;
		audioSource.clip = null;
		cache.Push(audioSource);
	}
}
