// Stand-in for the Unity engine: the inspector attributes that src places.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	// Unity allows it on classes only; src also puts it on an enum (defaultDirection.cs), so both are legal here.
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
