// Stand-in for ClockStone Audio Toolkit's AudioController (plug-in, not available here): any id plays a silent blank clip; sounds end after a while, music when stopped.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour {
	/// <summary>
	/// In this stub every non-music sound stops after a fixed three seconds of unscaled time,
	/// whereas Audio Toolkit ends a sound when its clip finishes.
	/// </summary>
	private const float SoundLifetime = 3f;

	private class Playing {
		public AudioObject obj;
		public bool music;
		public float age;
	}

	private static readonly List<Playing> playing = new List<Playing>();

	static AudioController() {
		Host.Frame += Age;
		Host.Resetting += playing.Clear;
	}

	public static AudioObject Play(string audioID, float volume) {
		return Start(audioID, volume, false);
	}

	public static AudioObject PlayMusic(string audioID, float volume) {
		return Start(audioID, volume, true);
	}

	public static bool Stop(string audioID) {
		bool found = false;
		foreach (Playing p in playing.ToArray()) {
			if (p.obj != null && p.obj.audioID == audioID) {
				p.obj.Stop();
				found = true;
			}
		}
		return found;
	}

	internal static void Forget(AudioObject obj) {
		playing.RemoveAll(p => p.obj == obj);
	}

	private static AudioObject Start(string audioID, float volume, bool music) {
		GameObject go = new GameObject("AudioObject " + audioID);
		AudioSource source = go.AddComponent<AudioSource>();
		AudioClip clip = new AudioClip();
		clip.name = audioID;
		source.clip = clip;
		source.volume = volume;
		source.loop = music;
		source.Play();
		AudioObject obj = go.AddComponent<AudioObject>();
		obj.audioID = audioID;
		if (music) {
			DontDestroyOnLoad(go);
		}
		playing.Add(new Playing { obj = obj, music = music });
		return obj;
	}

	private static void Age() {
		foreach (Playing p in playing.ToArray()) {
			p.age += Time.unscaledDeltaTime;
			if (p.obj == null) {
				playing.Remove(p);
			} else if (!p.music && p.age >= SoundLifetime) {
				p.obj.Stop();
			}
		}
	}
}
