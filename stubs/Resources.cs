// Stand-in for Unity's Resources: a prefab is a data file under Resources/ beside the program, read by PrefabFile.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

	public static class Resources {
		static Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);

		// The path matches without regard to case, and the prefab keeps the name of its file.
		public static Object Load(string path) {
			GameObject prefab;
			if (!loaded.TryGetValue(path, out prefab)) {
				string root = Path.Combine(AppContext.BaseDirectory, "Resources");
				foreach (string file in Directory.GetFiles(root, "*.txt", SearchOption.AllDirectories)) {
					string relative = Path.GetRelativePath(root, file).Replace('\\', '/');
					if (string.Equals(relative, path + ".txt", StringComparison.OrdinalIgnoreCase)) {
						prefab = PrefabFile.Read(file, false)[0];
						prefab.name = Path.GetFileNameWithoutExtension(file);
					}
				}
				loaded[path] = prefab;
			}
			return prefab;
		}

		public static void UnloadUnusedAssets() {
		}
	}
}
