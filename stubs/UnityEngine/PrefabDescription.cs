// Part of the Unity stand-in: builds a prefab asset from its JSON description (Resources/NAME.prefab.json), in
// place of Unity's serialized prefab, and copies serialized fields when a hierarchy is instantiated.
//
// A description (every key optional):
//   { "active": true,
//     "rect": { "sizeDelta": [w, h], "anchorMin": [x, y], "anchorMax": [x, y], "pivot": [x, y], "position": [x, y, z], "scale": [x, y, z] },
//     "components": [ { "type": "rHUD", "enabled": true, "fields": { "name": value, ... } } ],
//     "children": [ { "name": "Child", ...the same keys... } ] }
// Field values: numbers, booleans and strings for numbers, enums (by name) and strings; [x, y(, z)] for vectors and
// [r, g, b, a] for colours; for a Unity object field a string is the path of an object in the prefab (relative to
// its root; "" is the root) or, for art, the asset's name; a JSON array gives an array or list element by element;
// {"length": N} gives N fresh blank objects; {"template": {description}} builds a separate hierarchy that is not in
// the view (a prefab the code only copies from); for an event (a Button's onClick) a JSON array of the calls stored in
// the prefab, [{"target": path, "component": type, "method": name}], each a parameterless method of that component.
// Every serialized Unity-object field of a game component that the description leaves empty is filled with a fresh
// blank child named after the field, carrying that component (art: a blank placeholder named after the field).
// {"length": N} of a [Serializable] class (an AnimationCurve) gives N new ones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class PrefabDescription
	{
		const int MaxFillDepth = 3;
		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

		internal static GameObject Build(string name, string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				return BuildAsset(name, doc.RootElement);
			}
		}

		static GameObject BuildAsset(string name, JsonElement desc)
		{
			bool was = Headless.BuildingAsset;
			Headless.BuildingAsset = true;
			try
			{
				List<KeyValuePair<Component, JsonElement>> pending = new List<KeyValuePair<Component, JsonElement>>();
				GameObject root = BuildObject(name, desc, null, pending);
				foreach (KeyValuePair<Component, JsonElement> entry in pending) ApplyFields(entry.Key, entry.Value, root);
				foreach (KeyValuePair<Component, JsonElement> entry in pending) AutoFill(entry.Key, 0, new HashSet<Type>());
				return root;
			}
			finally { Headless.BuildingAsset = was; }
		}

		static GameObject BuildObject(string name, JsonElement desc, Transform parent, List<KeyValuePair<Component, JsonElement>> pending)
		{
			GameObject go = new GameObject(name);
			if (parent != null) Headless.Reparent(go.transform, parent);
			JsonElement value;
			if (desc.TryGetProperty("active", out value)) go.activeSelfState = value.GetBoolean();
			if (desc.TryGetProperty("rect", out value)) ApplyRect((RectTransform)go.transform, value);
			if (desc.TryGetProperty("components", out value))
			{
				foreach (JsonElement c in value.EnumerateArray())
				{
					Component component = go.AddComponent(ResolveType(c.GetProperty("type").GetString()));
					JsonElement enabled;
					if (component is Behaviour b && c.TryGetProperty("enabled", out enabled)) b.enabledState = enabled.GetBoolean();
					JsonElement fields;
					pending.Add(new KeyValuePair<Component, JsonElement>(component, c.TryGetProperty("fields", out fields) ? fields : default(JsonElement)));
				}
			}
			if (desc.TryGetProperty("children", out value))
			{
				foreach (JsonElement child in value.EnumerateArray()) BuildObject(child.GetProperty("name").GetString(), child, go.transform, pending);
			}
			return go;
		}

		static void ApplyRect(RectTransform rt, JsonElement rect)
		{
			JsonElement v;
			if (rect.TryGetProperty("sizeDelta", out v)) rt.sizeDelta = (Vector2)ReadVector(v);
			if (rect.TryGetProperty("anchorMin", out v)) rt.anchorMin = (Vector2)ReadVector(v);
			if (rect.TryGetProperty("anchorMax", out v)) rt.anchorMax = (Vector2)ReadVector(v);
			if (rect.TryGetProperty("pivot", out v)) rt.pivot = (Vector2)ReadVector(v);
			if (rect.TryGetProperty("position", out v)) rt.localPosition = ReadVector(v);
			if (rect.TryGetProperty("scale", out v)) rt.localScale = ReadVector(v);
		}

		static Vector3 ReadVector(JsonElement v)
		{
			float[] f = v.EnumerateArray().Select(e => e.GetSingle()).ToArray();
			return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0f);
		}

		internal static Type ResolveType(string name)
		{
			Type type;
			if (typeCache.TryGetValue(name, out type)) return type;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				type = assembly.GetType(name) ?? assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
				if (type != null) break;
			}
			if (type == null) throw new InvalidOperationException("Prefab description names an unknown component type: " + name);
			typeCache[name] = type;
			return type;
		}

		#region fields

		static void ApplyFields(Component component, JsonElement fields, GameObject root)
		{
			if (fields.ValueKind != JsonValueKind.Object) return;
			foreach (JsonProperty p in fields.EnumerateObject())
			{
				FieldInfo f = SerializedCopy.FindField(component.GetType(), p.Name);
				if (f == null) throw new InvalidOperationException(component.GetType().Name + " has no serialized field " + p.Name);
				f.SetValue(component, ReadValue(f.FieldType, p.Value, root, component.gameObjectRef, p.Name));
			}
		}

		static object ReadValue(Type type, JsonElement v, GameObject root, GameObject owner, string fieldName)
		{
			if (v.ValueKind == JsonValueKind.Null) return null;
			if (typeof(Events.UnityEventBase).IsAssignableFrom(type))
			{
				Events.UnityEventBase unityEvent = (Events.UnityEventBase)Activator.CreateInstance(type);
				foreach (JsonElement call in v.EnumerateArray())
				{
					GameObject target = (GameObject)ReadValue(typeof(GameObject), call.GetProperty("target"), root, owner, fieldName);
					unityEvent.persistentCalls.Add(new Events.PersistentCall
					{
						target = target.GetComponent(ResolveType(call.GetProperty("component").GetString())),
						methodName = call.GetProperty("method").GetString()
					});
				}
				return unityEvent;
			}
			if (type.IsArray || IsList(type))
			{
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				List<object> items = new List<object>();
				JsonElement length;
				if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("length", out length))
				{
					for (int i = 0; i < length.GetInt32(); i++) items.Add(Fresh(element, owner, fieldName + "[" + i + "]", 0, new HashSet<Type>()));
				}
				else
				{
					int i = 0;
					foreach (JsonElement e in v.EnumerateArray()) items.Add(ReadValue(element, e, root, owner, fieldName + "[" + i++ + "]"));
				}
				return MakeCollection(type, element, items);
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				JsonElement template;
				if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("template", out template))
				{
					GameObject copySource = BuildAsset(fieldName, template);
					return type == typeof(GameObject) ? copySource : (object)copySource.GetComponent(type);
				}
				string path = v.GetString();
				if (Placeholder.IsArt(type)) return Placeholder.Get(type, path);
				Transform target = path == "" ? root.transform : root.transform.Find(path);
				if (target == null) throw new InvalidOperationException("Prefab description: no object at path " + path);
				return type == typeof(GameObject) ? target.gameObjectRef : (object)target.GetComponent(type);
			}
			if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt32());
			if (type == typeof(string)) return v.GetString();
			if (type == typeof(bool)) return v.GetBoolean();
			if (type == typeof(Vector2)) return (Vector2)ReadVector(v);
			if (type == typeof(Vector3)) return ReadVector(v);
			if (type == typeof(Color))
			{
				float[] c = v.EnumerateArray().Select(e => e.GetSingle()).ToArray();
				return new Color(c[0], c[1], c[2], c.Length > 3 ? c[3] : 1f);
			}
			return Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
		}

		static bool IsList(Type type) { return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>); }

		static object MakeCollection(Type type, Type element, List<object> items)
		{
			if (type.IsArray)
			{
				Array array = Array.CreateInstance(element, items.Count);
				for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
				return array;
			}
			IList list = (IList)Activator.CreateInstance(type);
			foreach (object item in items) list.Add(item);
			return list;
		}

		/// <summary>Fills the empty serialized fields of a game component, as the prefab's references would be.</summary>
		static void AutoFill(Component component, int depth, HashSet<Type> path)
		{
			if (SerializedCopy.IsStandIn(component.GetType())) return;
			path = new HashSet<Type>(path) { component.GetType() };
			foreach (FieldInfo f in SerializedCopy.SerializedFields(component.GetType()))
			{
				Type type = f.FieldType;
				object current = f.GetValue(component);
				if (type.IsArray || IsList(type))
				{
					if (current == null) f.SetValue(component, MakeCollection(type, type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0], new List<object>()));
				}
				else if (typeof(Object).IsAssignableFrom(type))
				{
					if (current as Object == null && depth < MaxFillDepth && !path.Contains(type))
					{
						f.SetValue(component, Fresh(type, component.gameObjectRef, f.Name, depth, path));
					}
				}
				else if (type == typeof(string))
				{
					if (current == null) f.SetValue(component, "");
				}
				else if (current == null && type.IsClass && !type.IsAbstract && type.GetCustomAttribute<SerializableAttribute>() != null
					&& type.GetConstructor(Type.EmptyTypes) != null && !typeof(Delegate).IsAssignableFrom(type))
				{
					f.SetValue(component, Activator.CreateInstance(type));
				}
			}
		}

		/// <summary>A fresh blank object for a field: art gets a placeholder, a component gets a child carrying it.</summary>
		static object Fresh(Type type, GameObject owner, string name, int depth, HashSet<Type> path)
		{
			if (Placeholder.IsArt(type)) return Placeholder.Get(type, name);
			if (type.GetCustomAttribute<SerializableAttribute>() != null && type.GetConstructor(Type.EmptyTypes) != null) return Activator.CreateInstance(type);
			if (type != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)) return null;
			GameObject child = new GameObject(name);
			Headless.Reparent(child.transform, owner.transform);
			if (type == typeof(GameObject)) return child;
			Component c = child.AddComponent(type);
			AutoFill(c, depth + 1, path);
			return c;
		}

		#endregion
	}

	/// <summary>Copies a component's serialized state into its clone, re-pointing references inside the copied hierarchy.</summary>
	internal static class SerializedCopy
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static bool IsStandIn(Type type) { return type.Assembly == typeof(Object).Assembly; }

		internal static FieldInfo FindField(Type type, string name) { return SerializedFields(type).FirstOrDefault(f => f.Name == name); }

		/// <summary>Game components: public or [SerializeField] fields; stand-in components: every field not [NonSerialized].</summary>
		internal static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] fields;
			if (fieldCache.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
					if (IsStandIn(t) || f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) list.Add(f);
				}
			}
			fieldCache[type] = fields = list.ToArray();
			return fields;
		}

		internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool standIn = IsStandIn(from.GetType());
			foreach (FieldInfo f in SerializedFields(from.GetType()))
			{
				object value = Copy(f.GetValue(from), map, standIn);
				if (value != Skip) f.SetValue(to, value);
			}
		}

		/// <summary>A value Unity would not serialize: the clone keeps what its constructor gave it.</summary>
		static readonly object Skip = new object();

		static object Copy(object value, Dictionary<Object, Object> map, bool standIn)
		{
			switch (value)
			{
				case null: return null;
				case Object o:
					Object mapped;
					return map.TryGetValue(o, out mapped) ? mapped : o;
				case string _: return value;
				case Events.UnityEventBase e:
					Events.UnityEventBase newEvent = (Events.UnityEventBase)Activator.CreateInstance(e.GetType());
					foreach (Events.PersistentCall call in e.persistentCalls)
					{
						newEvent.persistentCalls.Add(new Events.PersistentCall { target = (Object)Copy(call.target, map, standIn), methodName = call.methodName });
					}
					return newEvent;
				case Array array:
					Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
					for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), map, standIn), i);
					return copy;
				case IList list when list.GetType().IsGenericType && list.GetType().GetGenericTypeDefinition() == typeof(List<>):
					IList newList = (IList)Activator.CreateInstance(list.GetType());
					foreach (object item in list) newList.Add(Copy(item, map, standIn));
					return newList;
			}
			Type type = value.GetType();
			if (type.IsValueType || standIn) return value;
			if (type.GetCustomAttribute<SerializableAttribute>() == null || type.GetConstructor(Type.EmptyTypes) == null || value is Delegate) return Skip;
			object clone = Activator.CreateInstance(type);
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (f.IsDefined(typeof(NonSerializedAttribute), false) || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
				object v = Copy(f.GetValue(value), map, false);
				if (v != Skip) f.SetValue(clone, v);
			}
			return clone;
		}
	}
}
