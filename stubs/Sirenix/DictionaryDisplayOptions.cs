// Stand-in for Odin Inspector's DictionaryDisplayOptions, the inspector's dictionary layouts (editor package stand-in).
namespace Sirenix.OdinInspector
{
	public enum DictionaryDisplayOptions
	{
		OneLine,
		Foldout,
		CollapsedFoldout,
		ExpandedFoldout
	}
}
