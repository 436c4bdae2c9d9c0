// Stand-in for UnityEngine's JsonUtility (not Unity's code): reads the fields Unity saves (public or
// [SerializeField]): numbers, bools, strings, enums (as numbers or names), nested [Serializable] objects, arrays and
// List<T>. References to Unity objects are not read (left as they are).
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			using (JsonDocument doc = JsonDocument.Parse(json)) Fill(doc.RootElement, objectToOverwrite);
		}

		static void Fill(JsonElement e, object target)
		{
			foreach (FieldInfo f in Object.SavedFields(target.GetType()))
				if (e.TryGetProperty(f.Name, out JsonElement v)) f.SetValue(target, Read(v, f.FieldType, f.GetValue(target)));
		}

		static object Read(JsonElement v, Type t, object old)
		{
			if (typeof(Object).IsAssignableFrom(t) || v.ValueKind == JsonValueKind.Null) return old;
			if (t == typeof(string)) return v.GetString();
			if (t == typeof(bool)) return v.GetBoolean();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
			if (t == typeof(float)) return v.GetSingle();
			if (t == typeof(double)) return v.GetDouble();
			if (t.IsPrimitive) return Convert.ChangeType(v.GetDecimal(), t, CultureInfo.InvariantCulture);
			if (t.IsArray)
			{
				Array a = Array.CreateInstance(t.GetElementType(), v.GetArrayLength());
				int i = 0;
				foreach (JsonElement e in v.EnumerateArray()) a.SetValue(Read(e, t.GetElementType(), null), i++);
				return a;
			}
			if (typeof(IList).IsAssignableFrom(t))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (JsonElement e in v.EnumerateArray()) list.Add(Read(e, t.GetGenericArguments()[0], null));
				return list;
			}
			object o = old ?? Object.Create(t);
			Fill(v, o);
			return o;
		}
	}
}
