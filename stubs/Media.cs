// Stand-in for the Unity engine's drawing and sound: nothing is rendered or heard. Textures and
// clips are blank placeholders with a size or a length; each OnGUI pass lists what it drew (y from
// the top) for the host to print; each AudioSource.Play prints the source, the clip and the volume.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {
	public class Texture : Object {
		public int width, height;
		public Texture(string name, int width, int height) { this.name = name; this.width = width; this.height = height; }
	}

	public class GUIStyle {}

	public class Material {
		public Color color = Color.white;
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class ParticleEmitter : Component {
		public int emitted;
		public void Emit(int count) { emitted += count; }
	}

	public static class GUI {
		public static Color color = Color.white;
		internal static List<string> drawn = new List<string>();

		static void Add(string kind, Rect position, string what) {
			drawn.Add(kind + " " + position + " " + what + (color.Equals(Color.white) ? "" : " " + color));
		}

		static bool Under(Rect position) {
			return position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}

		public static void DrawTexture(Rect position, Texture image) { Add("texture", position, image.name); }
		public static void Label(Rect position, string text) { Add("label", position, text); }
		public static void Label(Rect position, string text, GUIStyle style) { Add("label", position, text); }
		public static void Box(Rect position, string text) { Add("box", position, text); }

		/// <summary>True in the frame Fire1 goes down inside it.</summary>
		public static bool Button(Rect position, string text) {
			Add("button", position, text);
			return Input.WentDown("Fire1") && Under(position);
		}

		public static bool Button(Rect position, Texture image) { return Button(position, image.name); }

		/// <summary>The value under the pointer while Fire1 is held inside it, else the value given.</summary>
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) {
			if (Input.GetButton("Fire1") && Under(position)) {
				value = leftValue + (Input.mousePosition.x - position.x) / position.width * (rightValue - leftValue);
			}
			Add("slider", position, value.ToString("0.00", CultureInfo.InvariantCulture));
			return value;
		}
	}

	public class AudioClip : Object {
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public float volume = 1;
		public float minDistance = 1;
		public float maxDistance = 500;
		public bool loop;
		public bool bypassEffects;
		public float time;
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
			time = 0;
			Engine.Print(string.Format(CultureInfo.InvariantCulture, "sound: {0} plays {1} at {2:0.00}", gameObject.name, clip.name, volume));
		}

		public void Stop() {
			isPlaying = false;
			time = 0;
		}

		/// <summary>One frame on; a clip that has reached its end stops on the next, unless it loops.</summary>
		internal void Advance() {
			if (!isPlaying) return;
			if (time >= clip.length && !loop) {
				Stop();
				return;
			}
			time += Time.deltaTime;
			if (time >= clip.length) time = loop ? time - clip.length : clip.length;
		}
	}
}
