// Stand-in for the Unity engine's (UnityEngine) assets and art components: art is blank, animators and
// particle systems keep the values they are given, and an asset bundle is read from the plain text
// placeholder format described in AssetBundle below. Also UnityEngine.Networking, for a single player
// who is the host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public class Texture : Object { }
	public class Sprite : Object { }
	public class Mesh : Object { }
	public class Shader : Object { }

	public class Material : Object {
		public Shader shader;
	}

	public class Renderer : Component { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Animator : Behaviour {
		private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetBool(string name, bool value) => parameters[name] = value;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public float GetFloat(string name) => parameters.TryGetValue(name, out object v) ? (float)v : 0f;
		/// <summary>
		/// Every name gives -1 here, unlike Unity, which returns the index of a layer that the
		/// controller has.
		/// </summary>
		public int GetLayerIndex(string layerName) => -1;
		public string playing;
		/// <summary>
		/// Only records the state name, and the layer is ignored; unlike Unity, no state machine
		/// runs.
		/// </summary>
		public void Play(string stateName, int layer) => playing = stateName;
	}

	public class ParticleSystem : Component {
		public bool isPlaying;
		private float speed;

		public MainModule main => new MainModule(this);
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;

		public struct MainModule {
			private readonly ParticleSystem system;

			internal MainModule(ParticleSystem system) => this.system = system;

			public float startSpeed { get => system.speed; set => system.speed = value; }
		}
	}

	// The placeholder format: one asset a line, "<Type> <name> [Component ...]"; an indented line below
	// a GameObject is a child, "<name> [x,y,z] [Component ...]". '#' starts a comment.
	public class AssetBundle : Object {
		private readonly List<string[]> entries = new List<string[]>();
		private readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static AssetBundle LoadFromStream(Stream stream) {
			var bundle = new AssetBundle();
			foreach (string line in new StreamReader(stream).ReadToEnd().Split('\n')) {
				string[] words = Words(line);
				if (words.Length == 0 || words[0].StartsWith("#")) {
					continue;
				}
				if (char.IsWhiteSpace(line[0])) {
					bundle.entries.Last()[2] += "\n" + line.Trim();
				} else {
					bundle.entries.Add(new[] { words[0], words[1], line });
				}
			}
			return bundle;
		}

		public T LoadAsset<T>(string name) where T : Object {
			string[] entry = entries.FirstOrDefault(e => e[1] == name && typeof(T).Name == e[0]);
			if (entry == null) {
				return null;
			}
			if (!loaded.TryGetValue(entry[0] + " " + name, out Object asset)) {
				asset = typeof(T) == typeof(GameObject) ? Build(entry[2].Split('\n')) : (Object)Activator.CreateInstance(typeof(T));
				asset.name = name;
				loaded[entry[0] + " " + name] = asset;
			}
			return (T)asset;
		}

		private static GameObject Build(string[] lines) {
			GameObject root = Node(Words(lines[0]).Skip(2), "", GameObject.Prefabs);
			foreach (string line in lines.Skip(1)) {
				Node(Words(line).Skip(1), Words(line)[0], root.transform);
			}
			return root;
		}

		private static string[] Words(string line) => line.Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);

		private static GameObject Node(IEnumerable<string> words, string name, Transform parent) {
			var go = new GameObject(name);
			go.transform.SetParent(parent, false);
			foreach (string word in words) {
				if (char.IsDigit(word[0]) || word[0] == '-') {
					float[] xyz = word.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
					go.transform.localPosition = new Vector3(xyz[0], xyz[1], xyz[2]);
				} else {
					go.AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(word, false) ?? a.GetType("UnityEngine." + word, false) ?? a.GetType("RoR2." + word, false)).First(t => t != null));
				}
			}
			return go;
		}
	}
}

namespace UnityEngine.Networking {
	public static class NetworkServer {
		/// <summary>
		/// Always true here, unlike UNET, where it is true only while a server is running.
		/// </summary>
		public static bool active => true;
	}

	public class NetworkWriter {
		internal readonly Queue<object> values = new Queue<object>();

		public void Write(byte value) => values.Enqueue(value);
		public void Write(Vector3 value) => values.Enqueue(value);
	}

	public class NetworkReader {
		private readonly Queue<object> values;

		public NetworkReader(NetworkWriter writer) => values = writer.values;

		/// <summary>
		/// Values come off the writer's own queue as boxed objects, unlike UNET, which reads bytes,
		/// so reads must follow the order and types of the writes or the cast throws.
		/// </summary>
		public byte ReadByte() => (byte)values.Dequeue();
		public Vector3 ReadVector3() => (Vector3)values.Dequeue();
	}
}
