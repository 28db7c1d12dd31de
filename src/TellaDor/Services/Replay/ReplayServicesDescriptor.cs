/*
 * Empty MonoBehaviour with no members, usable only as a marker component.
 */
using UnityEngine;

namespace TellaDor.Services.Replay
{
	public class ReplayServicesDescriptor : MonoBehaviour
	{
	}
}
