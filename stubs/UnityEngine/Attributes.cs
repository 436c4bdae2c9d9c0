// Stand-in for UnityEngine's inspector attributes (not Unity's code): markers only; SerializeField also tells
// the engine stand-in's Instantiate/JsonUtility that a private field is saved.
using System;

namespace UnityEngine
{
	public abstract class PropertyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	/// <summary>
	/// Unity's SpaceAttribute can also be used with no height. In this stub a height is required.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : PropertyAttribute
	{
		public readonly float height;
		public SpaceAttribute(float height) { this.height = height; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : PropertyAttribute
	{
		public readonly float min;
		public readonly float max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	/// <summary>
	/// Unity's TextAreaAttribute also has a (minLines, maxLines) constructor and fields. This stub
	/// has only the empty form.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class TextAreaAttribute : PropertyAttribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type requiredType;
		public RequireComponent(Type requiredComponent) { requiredType = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class CreateAssetMenuAttribute : Attribute
	{
		public string fileName { get; set; }
		public string menuName { get; set; }
	}
}
