// Stand-in for the BepInEx plug-in loader: the plug-in base class with its logger, the attributes, the
// loader's record of loaded plug-ins (filled as each is loaded), a config file that writes and reads a
// real file, and a log source that writes to the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx.Bootstrap;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx {
	[AttributeUsage(AttributeTargets.Class)]
	public class BepInPlugin : Attribute {
		public BepInPlugin(string GUID, string Name, string Version) {
			this.GUID = GUID;
			this.Name = Name;
			this.Version = Version;
		}

		public string GUID { get; }
		public string Name { get; }
		public string Version { get; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class BepInDependency : Attribute {
		[Flags]
		public enum DependencyFlags { HardDependency = 1, SoftDependency = 2 }

		/// <summary>
		/// Both arguments are dropped in this stub; BepInEx keeps the dependency GUID and flags on
		/// the attribute.
		/// </summary>
		public BepInDependency(string DependencyGUID, DependencyFlags Flags = DependencyFlags.HardDependency) { }
	}

	public class PluginInfo {
		public BepInPlugin Metadata;
		public BaseUnityPlugin Instance;
	}

	public abstract class BaseUnityPlugin : MonoBehaviour {
		protected BaseUnityPlugin() => Logger = new ManualLogSource(GetType().GetCustomAttribute<BepInPlugin>().Name);

		protected ManualLogSource Logger { get; }
	}

	public static class Paths {
		public static string ConfigPath;
	}
}

namespace BepInEx.Bootstrap {
	public static class Chainloader {
		public static Dictionary<string, PluginInfo> PluginInfos = new Dictionary<string, PluginInfo>();

		// The loader's part for one plug-in: record it, then add it to the loader's object, which runs Awake.
		public static BaseUnityPlugin LoadPlugin(GameObject manager, Type pluginType) {
			var info = new PluginInfo { Metadata = pluginType.GetCustomAttribute<BepInPlugin>() };
			PluginInfos[info.Metadata.GUID] = info;
			info.Instance = (BaseUnityPlugin)manager.AddComponent(pluginType);
			return info.Instance;
		}
	}
}

namespace BepInEx.Configuration {
	public class ConfigEntry<T> {
		private readonly ConfigFile file;
		private T value;

		internal ConfigEntry(ConfigFile file, string key, T value, string description) {
			this.file = file;
			Key = key;
			DefaultValue = value;
			this.value = value;
			Description = description;
		}

		public string Key { get; }
		public string Description { get; }
		public T DefaultValue { get; }

		public T Value {
			get => value;
			set {
				this.value = value;
				file.Save();
			}
		}

		internal void Read(string text) => value = (T)Convert.ChangeType(text, typeof(T), System.Globalization.CultureInfo.InvariantCulture);

		/// <summary>
		/// Values are written with their default string form, so a bool appears as "True" here,
		/// where BepInEx writes "true".
		/// </summary>
		internal string Write() => $"## {Description}\n# Setting type: {typeof(T).Name}\n# Default value: {DefaultValue}\n{Key} = {value}\n";
	}

	// The game's host is Windows, so a '\' in the path is a separator.
	public class ConfigFile {
		private readonly List<(string section, Func<string> write)> entries = new List<(string, Func<string>)>();
		private readonly Dictionary<string, string> read = new Dictionary<string, string>();

		public ConfigFile(string configPath, bool saveOnInit) {
			ConfigFilePath = configPath.Replace('\\', Path.DirectorySeparatorChar);
			if (File.Exists(ConfigFilePath)) {
				string section = "";
				foreach (string line in File.ReadAllLines(ConfigFilePath).Select(l => l.Trim())) {
					if (line.StartsWith("[")) {
						section = line.Trim('[', ']');
					} else if (line.Contains("=") && !line.StartsWith("#")) {
						read[section + "." + line.Split('=')[0].Trim()] = line.Split('=')[1].Trim();
					}
				}
			} else if (saveOnInit) {
				Save();
			}
		}

		public string ConfigFilePath { get; }

		public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description) {
			var entry = new ConfigEntry<T>(this, key, defaultValue, description);
			if (read.TryGetValue(section + "." + key, out string text)) {
				entry.Read(text);
			}
			entries.Add((section, entry.Write));
			Save();
			return entry;
		}

		public void Save() {
			Directory.CreateDirectory(Path.GetDirectoryName(ConfigFilePath));
			File.WriteAllText(ConfigFilePath, string.Concat(entries.GroupBy(e => e.section).Select(g => $"[{g.Key}]\n\n" + string.Join("\n", g.Select(e => e.write())) + "\n")));
		}
	}
}

namespace BepInEx.Logging {
	public class ManualLogSource {
		private readonly string sourceName;

		public ManualLogSource(string sourceName) => this.sourceName = sourceName;

		public void LogDebug(object data) => Log("Debug", data);
		public void LogError(object data) => Log("Error", data);
		public void LogFatal(object data) => Log("Fatal", data);
		public void LogInfo(object data) => Log("Info", data);
		public void LogMessage(object data) => Log("Message", data);
		public void LogWarning(object data) => Log("Warning", data);

		private void Log(string level, object data) => Console.WriteLine($"[{level,-7}:{sourceName,10}] {data}");
	}
}
