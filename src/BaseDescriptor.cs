using UnityEngine;

/// <summary>
/// Base of the components that describe a part of a prefab and check that it is filled in.
/// </summary>
public class BaseDescriptor : MonoBehaviour
{
	public string ValidateMsg { get; set; }

	public virtual bool ValidateDescriptor()
	{
		return true;
	}
}
