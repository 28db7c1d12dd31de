// Stand-in for Odin Inspector's RequiredAttribute, which marks a reference the inspector wants filled (editor package stand-in).
using System;

namespace Sirenix.OdinInspector
{
	public class RequiredAttribute : Attribute
	{
	}
}
