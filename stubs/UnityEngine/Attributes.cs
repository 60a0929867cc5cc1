// Stand-in for the Unity engine (UnityEngine): the attributes the scripts carry for Unity's inspector.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute
	{
		/// <summary>
		/// The header text is dropped in this stub, whereas Unity keeps it in a readonly header
		/// field.
		/// </summary>
		public HeaderAttribute(string header)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;

		public RequireComponent(Type type)
		{
			this.type = type;
		}
	}
}
