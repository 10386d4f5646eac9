// Stand-in for the Unity Car Tutorial's Skidmarks script (Standard Assets, not available here): counts marks, plays/stops the skid sound; nothing is drawn.
using UnityEngine;

public class Skidmarks : MonoBehaviour {
	public float markWidth = 0.275f;
	public AudioSource skidSound;

	private int markCount;

	public static Skidmarks Singleton() {
		Skidmarks[] found = FindObjectsOfType<Skidmarks>();
		return found.Length > 0 ? found[0] : null;
	}

	public int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, int lastIndex) {
		return markCount++;
	}

	public void EmitSkidSmoke(Vector3 pos, Vector3 velocity) {
	}

	public void PlaySkidSound() {
		if (skidSound != null && !skidSound.isPlaying) {
			skidSound.Play();
		}
	}

	public void StopSkidSound() {
		if (skidSound != null) {
			skidSound.Stop();
		}
	}
}
