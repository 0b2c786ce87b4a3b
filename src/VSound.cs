/*
 * Plays named clips from Resources/Sounds. Each clip gets one GameObject carrying an AudioSource
 * and a VSound, cached by clip and by name in static dictionaries. Volume and mute are stored in
 * PlayerPrefs and applied to every cached source. A shared voice counter stops layered one-shot
 * plays once ten plays are running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VSound : MonoBehaviour {
	
	private const string RESOURCES_SOUND_PATH = "Sounds";
	private const string PREFS_NAME_MUTE = "soundmute";
	private const string PREFS_NAME_VOLUME = "soundvolume";
	private const string TAP_CLIP_NAME = "Button";
	
	/// <summary>
	/// Plays in progress across all instances; each is released after its clip's length.
	/// </summary>
	private static int voices = 0;
	private static Dictionary<AudioClip, VSound> clips = new Dictionary<AudioClip, VSound>();
	private static Dictionary<string, VSound> clipsName = new Dictionary<string, VSound>();
	
	private AudioSource source;
	
	public static void Tap () {
		Play(TAP_CLIP_NAME);
	}
	
	public static bool mute {
		get {
			// A missing key reads as 0, so mute defaults to off.
			return PlayerPrefs.GetInt(PREFS_NAME_MUTE) == 1 ? true : false;
		}
		set {
			foreach (var item in clips) {
				item.Value.source.mute = value;
			}
			PlayerPrefs.SetInt(PREFS_NAME_MUTE, value ? 1 : 0);
		}
	}
	
	public static float volume {
		get {
			return PlayerPrefs.GetFloat(PREFS_NAME_VOLUME, 1);
		}
		set {
			foreach (var item in clips) {
				item.Value.source.volume = value;
			}
			PlayerPrefs.SetFloat(PREFS_NAME_VOLUME, value);
		}
	}
	
	/// <summary>
	/// Loads numbered variants clipName1, clipName2, … until one is missing, then also a clip at
	/// the bare name, all from the Sounds folder.
	/// </summary>
	public static VSound[] NewRandom (string clipName) {
		AudioClip clip;
		List<VSound> vsoundList = new List<VSound> ();
		int i = 1;
		// If Step1 and Step2 exist and Step3 does not, the loop adds two sounds and then the bare
		// Step clip if it exists.
		do {
			clip = Resources.Load<AudioClip> (RESOURCES_SOUND_PATH + "/" + clipName + i);
			if (clip != null) {
				vsoundList.Add(New(clip));
			} else {
				break;
			}
			i++;
		} while (clip != null);
		clip = Resources.Load<AudioClip> (RESOURCES_SOUND_PATH + "/" + clipName);
		if (clip != null) {
			vsoundList.Add(New(clip));
		}
		return vsoundList.ToArray();
	}
	
	public static void PlayRandom (VSound[] vsounds) {
		// Integer Random.Range excludes the upper bound, so i is a valid index into a non-empty
		// array.
		int i = Random.Range(0, vsounds.Length);
		vsounds[i].play();
	}
	
	private static VSound New (string clipName) {
		AudioClip clip = Resources.Load<AudioClip> (RESOURCES_SOUND_PATH + "/" + clipName);
		return New (clip);
	}
	
	private static VSound New (AudioClip clip) {
		// The existing instance is reused, which keeps Awake from adding the same clip twice.
		if (clips.ContainsKey(clip)) {
			return clips[clip];
		}
		GameObject soundObj = new GameObject ();
		AudioSource source = soundObj.AddComponent<AudioSource> ();
		source.clip = clip;
		source.playOnAwake = false;
		soundObj.name = clip.name;
		// AddComponent runs Awake right away, so the AudioSource must already hold its clip when
		// VSound registers itself.
		return soundObj.AddComponent<VSound> ();
	}
	
	void Awake () {
		source = GetComponent<AudioSource> ();
		// Dictionary.Add throws on a duplicate key, so each clip and each clip name must have only
		// one instance.
		clips.Add(source.clip, GetComponent<VSound> ());
		source.volume = volume;
		source.mute = mute;
		clipsName.Add(source.clip.name, this);
	}
	
	void OnDestroy () {
		// Unregistering lets a later Play build a fresh instance for this clip.
		clips.Remove(source.clip);
		clipsName.Remove(source.clip.name);
	}
	
	public static void Play (string clipName) {
		if (clipsName.ContainsKey(clipName)) {
			clipsName[clipName].play();
		} else {
			var vsource = New(clipName);
			vsource.play();
		}
	}
	
	public Coroutine play () {
		// The Coroutine is returned so a caller can yield until the clip's length has passed.
		return StartCoroutine(PlayRoutine());
	}
	
	public void stop () {
		source.Stop ();
	}

	IEnumerator PlayRoutine () {
		// If the source is already playing, a one-shot is layered only while fewer than ten voices
		// run; otherwise the request is dropped without counting.
		if (source.isPlaying) {
			if (voices < 10) {
				source.PlayOneShot(source.clip);
				voices ++;
			} else {
				yield break;
			}
		} else {
			source.Play();
			voices ++;
		}
		yield return new WaitForSeconds(source.clip.length);
		voices --;
	}
}
