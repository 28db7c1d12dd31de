// Stand-in for Odin Inspector's TitleGroupAttribute, which groups members under a title in the inspector (editor package stand-in).
using System;

namespace Sirenix.OdinInspector
{
	public class TitleGroupAttribute : Attribute
	{
		public TitleGroupAttribute(string title)
		{
		}
	}
}
