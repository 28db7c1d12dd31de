// Stand-in for Odin Inspector's ReadOnlyAttribute, which shows a member greyed out in the inspector (editor package stand-in).
using System;

namespace Sirenix.OdinInspector
{
	public class ReadOnlyAttribute : Attribute
	{
	}
}
