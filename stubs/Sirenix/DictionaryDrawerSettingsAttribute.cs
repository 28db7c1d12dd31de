// Stand-in for Odin Inspector's DictionaryDrawerSettingsAttribute, how the inspector draws a dictionary (editor package stand-in).
using System;

namespace Sirenix.OdinInspector
{
	public class DictionaryDrawerSettingsAttribute : Attribute
	{
		public DictionaryDisplayOptions DisplayMode;
	}
}
