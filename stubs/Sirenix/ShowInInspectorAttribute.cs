// Stand-in for Odin Inspector's ShowInInspectorAttribute, which shows a member in the inspector (editor package stand-in).
using System;

namespace Sirenix.OdinInspector
{
	public class ShowInInspectorAttribute : Attribute
	{
	}
}
