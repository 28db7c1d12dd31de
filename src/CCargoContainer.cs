/*
 * Holds a cargo amount capped by a maximum and keeps a cached fill ratio in step with it. Every
 * write goes through SetCargo, so an override sees each change, and SetCargoRatioFromOthers also
 * raises OnSetRatioFromOthers after the write.
 */
using System;
using UnityEngine;

public abstract class CCargoContainer : MonoBehaviour
{
    protected float cargo;
    protected float ratio;
    protected float maxCargo = 100;

    public float GetCargo()
    {
        return cargo;
    }

    /// <summary>
    /// Event raised when a manager sets the current cargo of a component from the ratio value
    /// </summary>
    public event Action OnSetRatioFromOthers;

    public virtual float MaxCargo
    {
        get
        {
            return maxCargo;
        }

        set
        {
            maxCargo = value;
        }
    }


    /// <summary>
    /// The ratio is cargo over maxCargo, and a value above the maximum is cut to it: with maxCargo
    /// 100, SetCargo(40) gives ratio 0.4, while SetCargo(150) stores 100 with ratio 1.
    /// </summary>
    public virtual void SetCargo(float newCargo)
    {
        cargo = newCargo;
        ratio = cargo / maxCargo;
        if (cargo > maxCargo)
        {
            cargo = maxCargo;
            ratio = 1.0f;
        }
    }

    public virtual void SetCargoRatioFromOthers(float _ratio)
    {
        SetCargo(maxCargo * _ratio);
        if (OnSetRatioFromOthers != null)
            OnSetRatioFromOthers();
    }


    public float AddCargo(float addCargo, bool canBeLoadedWhenFull = false)
    {
        float newCargo = addCargo + cargo;

        newCargo = Mathf.Clamp(newCargo, 0, canBeLoadedWhenFull ? float.PositiveInfinity : maxCargo);

        // Returns the change actually applied after clamping: cargo 90 plus 20 stops at 100 and
        // returns 10, and cargo 10 minus 30 stops at 0 and returns -10.
        float returnCargo = newCargo - cargo;
        SetCargo(newCargo);
        return returnCargo;
    }

    public float GetCargoRatio
    {
        get
        {
            return ratio;
        }
    }
}
