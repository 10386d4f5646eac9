// Stand-in for ClockStone Audio Toolkit's AudioObject (plug-in, not available here): one playing sound on its own object with an AudioSource.
using UnityEngine;

public class AudioObject : MonoBehaviour {
	[SerializeField]
	private string id;

	public string audioID {
		get { return id; }
		internal set { id = value; }
	}

	public void Stop() {
		AudioController.Forget(this);
		Destroy(gameObject);
	}
}
