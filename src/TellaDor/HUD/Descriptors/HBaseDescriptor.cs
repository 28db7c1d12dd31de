/*
 * Empty MonoBehaviour that other HUD descriptor components can derive from.
 */
using UnityEngine;

namespace TellaDor.HUD.Descriptors
{
	public class HBaseDescriptor : MonoBehaviour
	{
	}
}
