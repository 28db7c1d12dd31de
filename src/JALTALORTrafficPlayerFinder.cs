using UnityEngine;

public class JALTALORTrafficPlayerFinder : MonoBehaviour
{
}
