/*
 * Holds two sprite arrays, one for infractions and one for panels.
 */
using UnityEngine;
    
public class HDES_Numbers: MonoBehaviour
{
    public Sprite[] InfractionNumbers;
    public Sprite[] PanelNumbers;
}
