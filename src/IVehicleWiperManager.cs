/*
 * Contract for vehicle wipers: play and stop events, a status and an animator.
 */
using UnityEngine;

public interface IVehicleWiperManager
{
    event System.Action<Animator> OnPlayWiper;
    event System.Action OnStopWiper;
    int GetWiperStatus();
    Animator GetMainAnimator();
}
