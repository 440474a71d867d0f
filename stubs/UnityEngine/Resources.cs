/*
 * Stand-in for Unity's asset loading and serialization. Resources.Load<T>(path) reads
 * Resources/<path>.json next to the program, JSON being the plainest form of Unity's serialized
 * assets:
 *  - a ScriptableObject: its fields by name; enums by name; vectors and colours as objects or
 *    arrays; lists and arrays; [Serializable] classes; another asset by its path.
 *  - a prefab (GameObject): name, tag, layer, active, pos, scale, rot (degrees about z),
 *    components ("component": the class, then its serialized fields) and children. In a
 *    component, "./A/B" refers to an object by its path below the component's own object ("." is
 *    that object); any other string names another asset.
 *  - a sprite or an audio clip asks for no file: a blank placeholder named by its path.
 * A loaded prefab is not in the scene; Instantiate makes a live copy, copying the serialized fields
 * and pointing references inside the copied objects at their copies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type type)
        {
            // Unity's Load gives null when no asset lies at the path. Here a sprite or clip comes
            // back for any path, and the cache, keyed by type name and path, hands out the same
            // placeholder each time.
            if (type == typeof(Sprite) || type == typeof(AudioClip))
            {
                string key = type.Name + ":" + path;
                if (!sCache.TryGetValue(key, out var blank))
                {
                    blank = (Object)Activator.CreateInstance(type);
                    blank.name = path;
                    sCache[key] = blank;
                }
                return blank;
            }
            if (!sCache.TryGetValue(path, out var asset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                if (!File.Exists(file)) return null;
                using var doc = JsonDocument.Parse(File.ReadAllText(file));
                var json = doc.RootElement;
                if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                {
                    asset = Serialization.BuildPrefab(json, Path.GetFileName(path));
                    sCache[path] = asset;
                }
                else
                {
                    asset = (Object)Activator.CreateInstance(type, true);
                    asset.name = Path.GetFileName(path);
                    sCache[path] = asset;
                    Serialization.Fill(asset, json, null);
                }
            }
            if (asset is GameObject go && type != typeof(GameObject))
            {
                return type == typeof(Transform) ? go.transform : go.GetComponent(type);
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }
    }

    internal static class Serialization
    {
        private static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>();
        private static readonly Dictionary<Type, FieldInfo[]> sFields = new Dictionary<Type, FieldInfo[]>();

        internal static Type FindType(string name)
        {
            if (sTypes.TryGetValue(name, out var found)) return found;
            var seen = new HashSet<string>();
            var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (queue.Count > 0 && found == null)
            {
                var assembly = queue.Dequeue();
                if (!seen.Add(assembly.FullName)) continue;
                found = assembly.GetTypes().FirstOrDefault(t => (t.FullName == name || t.Name == name) && typeof(Object).IsAssignableFrom(t));
                foreach (var reference in assembly.GetReferencedAssemblies())
                {
                    if (!seen.Contains(reference.FullName)) queue.Enqueue(Assembly.Load(reference));
                }
            }
            return sTypes[name] = found ?? throw new InvalidDataException("no such type: " + name);
        }

        /// <summary>The fields Unity would serialize: public or [SerializeField], of a serializable type.</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            if (!sFields.TryGetValue(type, out var fields))
            {
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType)));
                }
                sFields[type] = fields = list.ToArray();
            }
            return fields;
        }

        private static bool Serializable(Type t)
        {
            // Nested collections pass this check, because an array or List<> is judged by its
            // element type alone. Unity serializes no array or list whose element is itself an
            // array or list.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType);
        }

        internal static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var copy) ? copy : o;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(Copy(array.GetValue(i), map), i);
                    return newArray;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list) newList.Add(Copy(item, map));
                    return newList;
                case string:
                    return value;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum) return value;
            var result = Activator.CreateInstance(type, true);
            CopyFields(value, result, map);
            return result;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(from.GetType()))
            {
                f.SetValue(to, Copy(f.GetValue(from), map));
            }
        }

        internal static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = CloneObject(source, map);
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, pair.Value, map);
                }
            }
            return copy;
        }

        private static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, false) { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.localEulerAngles = source.transform.localEulerAngles;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                map[c] = go.AddComponentInternal(c.GetType());
            }
            foreach (var child in source.transform.children)
            {
                CloneObject(child.gameObject, map).transform.SetParentInternal(go.transform, false);
            }
            return go;
        }

        internal static GameObject BuildPrefab(JsonElement json, string name)
        {
            var pending = new List<(Component, JsonElement)>();
            var root = Build(json, null, pending);
            if (!json.TryGetProperty("name", out _)) root.name = name;
            foreach (var (component, data) in pending)
            {
                Fill(component, data, component.gameObject);
            }
            return root;
        }

        private static GameObject Build(JsonElement e, Transform parent, List<(Component, JsonElement)> pending)
        {
            var go = new GameObject(e.TryGetProperty("name", out var n) ? n.GetString() : "GameObject", false);
            if (e.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
            if (e.TryGetProperty("layer", out var layer)) go.layer = layer.ValueKind == JsonValueKind.Number ? layer.GetInt32() : LayerMask.NameToLayer(layer.GetString());
            if (e.TryGetProperty("active", out var active)) go.active = active.GetBoolean();
            if (e.TryGetProperty("pos", out var pos)) go.transform.localPosition = (Vector3)Read(typeof(Vector3), pos, null);
            if (e.TryGetProperty("scale", out var scale)) go.transform.localScale = (Vector3)Read(typeof(Vector3), scale, null);
            if (e.TryGetProperty("rot", out var rot)) go.transform.localEulerAngles = new Vector3(0, 0, rot.GetSingle());
            if (parent != null) go.transform.SetParentInternal(parent, false);
            if (e.TryGetProperty("components", out var components))
            {
                foreach (var c in components.EnumerateArray())
                {
                    pending.Add((go.AddComponentInternal(FindType(c.GetProperty("component").GetString())), c));
                }
            }
            if (e.TryGetProperty("children", out var children))
            {
                foreach (var child in children.EnumerateArray())
                {
                    Build(child, go.transform, pending);
                }
            }
            return go;
        }

        internal static void Fill(object target, JsonElement json, GameObject owner)
        {
            var type = target.GetType();
            foreach (var prop in json.EnumerateObject())
            {
                if (prop.Name == "component") continue;
                // When no serialized field matches a key, a public writable property is filled
                // instead, though Unity's serializer fills only fields. A key that matches neither
                // throws here, where Unity drops data for a field the class no longer has.
                var field = Fields(type).FirstOrDefault(f => f.Name == prop.Name);
                var property = type.GetProperty(prop.Name, BindingFlags.Instance | BindingFlags.Public);
                if (field != null)
                {
                    field.SetValue(target, Read(field.FieldType, prop.Value, owner));
                }
                else if (property != null && property.CanWrite)
                {
                    property.SetValue(target, Read(property.PropertyType, prop.Value, owner));
                }
                else
                {
                    throw new InvalidDataException($"{type.Name} has no serialized field {prop.Name}");
                }
            }
        }

        private static object Read(Type t, JsonElement v, GameObject owner)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return v.GetString();
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt32());
            if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t);
            if (t == typeof(LayerMask)) return (LayerMask)(v.ValueKind == JsonValueKind.Number ? v.GetInt32() : LayerMask.GetMask(v.GetString().Split(',')));
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = v.EnumerateArray().Select(item => Read(element, item, owner)).ToList();
                var array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return t.IsArray ? array : Activator.CreateInstance(t, array);
            }
            if (typeof(Object).IsAssignableFrom(t) && v.ValueKind == JsonValueKind.String)
            {
                return Reference(t, v.GetString(), owner);
            }
            if (t.IsValueType && v.ValueKind == JsonValueKind.Array)
            {
                var box = Activator.CreateInstance(t);
                var fields = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
                int i = 0;
                foreach (var item in v.EnumerateArray()) fields[i++].SetValue(box, Read(fields[i - 1].FieldType, item, owner));
                return box;
            }
            var result = Activator.CreateInstance(t, true);
            Fill(result, v, owner);
            return result;
        }

        private static object Reference(Type t, string path, GameObject owner)
        {
            GameObject go;
            if (path == "." || path.StartsWith("./"))
            {
                go = path == "." ? owner : owner?.transform.Find(path.Substring(2))?.gameObject;
            }
            else if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                go = Resources.Load<GameObject>(path);
            }
            else
            {
                return Resources.Load(path, t) ?? throw new InvalidDataException("no asset " + path);
            }
            // A reference whose asset, object or component is not found throws, here and in the
            // asset branch above. Unity reads a broken reference as null instead.
            if (go == null) throw new InvalidDataException("no object " + path);
            object picked = t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform : go.GetComponent(t);
            return picked ?? throw new InvalidDataException($"{path} has no {t.Name}");
        }
    }
}
