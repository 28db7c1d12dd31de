/*
 * Tags an object with a single lane number set in the inspector.
 */
using UnityEngine;

public class LevelCrossingDescriptor : MonoBehaviour
{
    public int lane;
}
