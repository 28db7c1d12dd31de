using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using System;

namespace TellaDor
{
/// <summary>
/// Helpers for aligning HUD number text.
/// </summary>
public static class HudUtils
{
    /**
    * The bureau font (and possibly others) has to small 1's compared
    * with the other numbers in the font. This list is intended
    * to hold a numbers in a font we don't want to align left
    */
    public static readonly string[] BureauFontNumberExclusion = new[]{ "1" };


    /**
     * Align text either left or right if is in the list of exceptions
     **/
    public static void SetTextAnchorByNumbers(Text text, string[] numbers, TextAnchor textAnchorNormal, TextAnchor textAnchorException)
    {
        // Only an exact match on the whole text picks the exception anchor. A multi-digit text
        // such as "11" gets the normal anchor.
        text.alignment = (numbers.Contains(text.text) ? textAnchorException : textAnchorNormal);
    }
}
}
