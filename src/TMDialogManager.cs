using System;
using UnityEngine;

/// <summary>
/// The training manager editor's dialogs; listeners hear when an exercise has been converted.
/// </summary>
public class TMDialogManager : MonoBehaviour
{
    public event Action ExerciseConverted;
}
