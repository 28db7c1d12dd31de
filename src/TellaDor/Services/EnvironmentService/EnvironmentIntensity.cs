/*
 * Validates and steps weather intensities against the per-weather lists in
 * EnvironmentConditions.IntensityDefault. List order gives the stepping order, and the first entry
 * is the fallback. CheckIntensity returns a usable value directly. SetIntensity, UpIntensity and
 * DownIntensity return whether the request was accepted and give the resulting intensity through
 * the out parameter. A weather with no list yields NONE.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class EnvironmentIntensity
    {
        private const string LogTag = "EnvironmentService";

        public static EnvironmentParams.TIntensity CheckIntensity(EnvironmentParams.TWeather weather,
            EnvironmentParams.TIntensity intensity)
        {
            if (!EnvironmentConditions.IntensityDefault.TryGetValue(weather,
                out List<EnvironmentParams.TIntensity> availableIntensity))
            {
                Debug.LogError("EnvironmentService This weather does not have intensitiesDefault");
                return EnvironmentParams.TIntensity.NONE;
            }

            // Example: with a list [A, B], B is returned unchanged and an unlisted C falls back to
            // A. An empty list would make the index throw.
            return availableIntensity.Contains(intensity) ? intensity : availableIntensity[0];
        }

        public bool SetIntensity(EnvironmentParams.TWeather currentWeather, EnvironmentParams.TIntensity currentIntensity,
             out EnvironmentParams.TIntensity intensity)
        {
            if (!EnvironmentConditions.IntensityDefault.TryGetValue(currentWeather,
                out List<EnvironmentParams.TIntensity> availableIntensity))
            {
                intensity = EnvironmentParams.TIntensity.NONE;
                return false;
            }
            
            // Round-trips the value through its enum name, which gives back the same member, so
            // the check below tests the incoming intensity itself.
            EnvironmentParams.TIntensity newIntensity =
                (EnvironmentParams.TIntensity) System.Enum.Parse(typeof(EnvironmentParams.TIntensity),
                    currentIntensity.ToString());
            
            if (!availableIntensity.Contains(newIntensity))
            {
                // The out value is a usable fallback even though the call reports false.
                intensity = availableIntensity[0];
                return false;
            }

            intensity = newIntensity;
            return true;

        }
        
        
        public bool UpIntensity(EnvironmentParams.TWeather currentWeather, EnvironmentParams.TIntensity currentIntensity,
            out EnvironmentParams.TIntensity intensity)
        {
            if (!EnvironmentConditions.IntensityDefault.TryGetValue(currentWeather,
                out List<EnvironmentParams.TIntensity> availableIntensity))
            {
                intensity = EnvironmentParams.TIntensity.NONE;
                return false;
            }
            
            // IndexOf gives -1 for an intensity not in the list.
            int elementIndex = availableIntensity.IndexOf(currentIntensity);
            
            // Example with [L, M, H]: H sits at the last index, so it stays H and the call returns
            // false. M at index 1 moves to H and returns true. An unlisted value becomes -1 + 1 =
            // 0, which is L.
            if (elementIndex == availableIntensity.Count -1)
            {
                intensity = currentIntensity;
                return false;
            }

            intensity = availableIntensity[elementIndex += 1];

            return true;
        }
        
        
        public bool DownIntensity(EnvironmentParams.TWeather currentWeather, EnvironmentParams.TIntensity currentIntensity,
            out EnvironmentParams.TIntensity intensity)
        {
            if (!EnvironmentConditions.IntensityDefault.TryGetValue(currentWeather,
                out List<EnvironmentParams.TIntensity> availableIntensity))
            {
                intensity = EnvironmentParams.TIntensity.NONE;
                return false;
            }
            
            // Here an unlisted intensity (-1) is not caught by the zero check and falls back to the first entry.
            int elementIndex = availableIntensity.IndexOf(currentIntensity);
            
            // Example with [L, M, H]: L at index 0 stays L and returns false, while H at index 2
            // moves to M.
            if (elementIndex == 0)
            {
                intensity = currentIntensity;
                return false;
            }
            
            intensity = availableIntensity[Mathf.Max(elementIndex - 1, 0)];


            return true;
        }
    }
}
