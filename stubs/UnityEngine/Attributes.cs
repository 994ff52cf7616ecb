// Stand-in for the Unity engine's script attributes.
using System;

namespace UnityEngine
{
	[AttributeUsage (AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute {}

	[AttributeUsage (AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute
	{
		/// <summary>
		/// The name is discarded here; Unity keeps it as the menu item's label.
		/// </summary>
		public ContextMenu (string name) {}
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;

		public RequireComponent (Type type) { m_Type0 = type; }
		public RequireComponent (Type type, Type type2) { m_Type0 = type; m_Type1 = type2; }
	}
}
