// Stand-in for UnityEngine's Camera, AudioSource, AudioClip, Light, LensFlare, ParticleSystem, Renderer, Material, Mesh, MeshFilter, Texture,
// Texture2D and GUIText (Unity engine, not available here): plain holders of the values the scripts set and read; nothing is drawn or heard.
namespace UnityEngine {
	public enum LightType { Spot = 0, Directional = 1, Point = 2 }

	public class Camera : Behaviour {
		// A plain linear map: 100 pixels to a world unit, screen centre at the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - Screen.width / 2f) / 100f, p.y + (position.y - Screen.height / 2f) / 100f, p.z + position.z);
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop, mute;
		public float pitch = 1f, volume = 1f;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop, even with no clip; in Unity it turns false when the
		/// clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Light : Behaviour {
		public float intensity = 1f;
		public LightType type = LightType.Point;
	}

	public class LensFlare : Behaviour {
		public float brightness = 1f, fadeSpeed = 3f;
	}

	public class ParticleSystem : Component {
		public float emissionRate = 10f, startLifetime = 5f, startSpeed = 5f;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
	}

	public class Material : Object {
		public Texture mainTexture;
		public Color color = Color.white;

		// Only the main texture is kept; other shader slots (e.g. "_Cube") have nothing to show here.
		public void SetTexture(string propertyName, Texture texture) {
			if (propertyName == "_MainTex") mainTexture = texture;
		}
	}

	public abstract class Renderer : Component {
		public Material[] sharedMaterials = new Material[0];
	}

	public class MeshRenderer : Renderer {
	}

	public class Mesh : Object {
		public Bounds bounds;
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
	}

	public class GUIText : Behaviour {
		public int fontSize;
		public string text = "";
	}
}
