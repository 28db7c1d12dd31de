// Stand-in for Odin's SerializedScriptableObject, a ScriptableObject whose dictionaries Odin serializes (the engine stand-in keeps fields as set).
namespace Sirenix.OdinInspector
{
	public class SerializedScriptableObject : UnityEngine.ScriptableObject
	{
	}
}
