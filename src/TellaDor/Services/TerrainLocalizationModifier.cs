/*
 * A serializable plain class, so Unity stores its albedo and normal Texture2DArray references
 * inline in the asset that contains it; the public properties read and replace the private
 * serialized fields.
 */
using System;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The terrain texture arrays of one scenery in one country.
    /// </summary>
    [Serializable]
    public class TerrainLocalizationModifier
    {
        [SerializeField] private Texture2DArray _texture2DArrayAlbedo;
        [SerializeField] private Texture2DArray _texture2DArrayNormal;

        public Texture2DArray Texture2DArrayAlbedo
        {
            get => _texture2DArrayAlbedo;
            set => _texture2DArrayAlbedo = value;
        }

        public Texture2DArray Texture2DArrayNormal
        {
            get => _texture2DArrayNormal;
            set => _texture2DArrayNormal = value;
        }
    }
}
