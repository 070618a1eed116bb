// Stand-in for Unity's serialized scenes and prefabs: reads the plain text data files that hold them.
// One object a line, children indented one tab deeper than their parent; "#" starts a comment line.
// A line is the object's name, then " | " and a component by class name, optionally followed by a space and
// its public fields as "field=value" joined by "; ". A value is a number, true/false, text, a colour name,
// "x,y" for a vector, or for an object field the name of an object in the same file or a Resources path;
// array elements are joined by ",". "Transform position=x,y; rotation=z" places the object.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class PrefabFile {

		/// <summary>Returns the root objects; scene objects wake once all are read, prefab templates never do.</summary>
		public static List<GameObject> Read(string path, bool inScene) {
			var roots = new List<GameObject>();
			var made = new List<GameObject>();
			var fields = new List<(Component component, string field, string value)>();
			var parents = new Stack<(int depth, GameObject go)>();
			Engine.deferAwake++;
			foreach (string line in File.ReadAllLines(path)) {
				string text = line.Trim();
				if (text.Length == 0 || text.StartsWith("#")) continue;
				int depth = line.Length - line.TrimStart('\t').Length;
				string[] parts = text.Split(" | ");
				var go = new GameObject(parts[0], inScene);
				made.Add(go);
				while (parents.Count > 0 && parents.Peek().depth >= depth) parents.Pop();
				if (parents.Count > 0) go.transform.SetParent(parents.Peek().go.transform, false);
				else roots.Add(go);
				parents.Push((depth, go));
				foreach (string part in parts.Skip(1)) {
					int space = part.IndexOf(' ');
					string type = space < 0 ? part : part.Substring(0, space);
					Component component = type == "Transform" ? go.transform : go.AddComponent(FindType(type));
					if (space < 0) continue;
					foreach (string pair in part.Substring(space + 1).Split("; ")) {
						int equals = pair.IndexOf('=');
						fields.Add((component, pair.Substring(0, equals), pair.Substring(equals + 1)));
					}
				}
			}
			foreach (var (component, field, value) in fields) {
				if (component is Transform t) {
					if (field == "position") t.localPosition = (Vector2)Convert(typeof(Vector2), value, made);
					else t.localEuler = new Vector3(0, 0, float.Parse(value, CultureInfo.InvariantCulture));
					continue;
				}
				FieldInfo info = component.GetType().GetField(field);
				if (info == null) throw new FormatException(path + ": " + component.GetType().Name + " has no field " + field);
				info.SetValue(component, Convert(info.FieldType, value, made));
			}
			Engine.deferAwake--;
			foreach (GameObject go in made) Engine.Wake(go);
			return roots;
		}

		static object Convert(Type type, string value, List<GameObject> made) {
			if (type.IsArray) {
				string[] items = value.Split(',');
				Array array = Array.CreateInstance(type.GetElementType(), items.Length);
				for (int i = 0; i < items.Length; i++) array.SetValue(Convert(type.GetElementType(), items[i].Trim(), made), i);
				return array;
			}
			if (type == typeof(string)) return value;
			if (type.IsEnum) return Enum.Parse(type, value);
			if (type == typeof(Color)) return typeof(Color).GetProperty(value).GetValue(null);
			if (type == typeof(Vector2)) {
				float[] xy = value.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
				return new Vector2(xy[0], xy[1]);
			}
			if (type == typeof(AudioClip)) return new AudioClip(value);
			if (typeof(Object).IsAssignableFrom(type)) {
				GameObject go = made.FirstOrDefault(o => o.name == value) ?? (GameObject)Resources.Load(value);
				if (go == null) throw new FormatException("no object or prefab " + value);
				return type == typeof(GameObject) ? go : go.components.FirstOrDefault(type.IsInstanceOfType);
			}
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		static Type FindType(string name) {
			foreach (Assembly assembly in new[] { typeof(PrefabFile).Assembly, Assembly.Load("Assembly-CSharp") }) {
				Type type = assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
				if (type != null) return type;
			}
			throw new FormatException("no component class " + name);
		}
	}
}
