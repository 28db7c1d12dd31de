/*
 * Specialises the asset controller for indication items whose hierarchy root carries the mesh and
 * the scale, with this controller object below it. Initialisation loads the record by the id in
 * the root's name, scales the root to the record's Size and collects the MeshRenderers under the
 * root; their blending then follows the enabled flag. New items get an initial placement, while
 * restored ones keep their saved transform and counter-scale this object against the root. A
 * vertical toggle switches the mesh between standing and lying flat. A dropdown picks a color for
 * every item except those made from the no-pass prefab.
 */
using System;
using TrainingManager;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using TMPro;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services;

public class IndicationController : AssetController
{
    [SerializeField][Header("Indication")] 
    private Toggle verticalToggle = null;
    [SerializeField] 
    private const float verticalDistanceToFloor = 3f;
    [SerializeField] 
    private TMP_Dropdown colorDropdown;
    [SerializeField] 
    private GameObject colorOptionRow;
    [SerializeField] 
    private GameObject noPassIndicationPrefab;

    private GameObject assetPrefab;
    
    /// <summary>
    /// Static read-only access to the lift height applied when an indication stands vertically.
    /// </summary>
    public static float VerticalDistanceToFloor => verticalDistanceToFloor;

    /// <summary>
    /// SetupMaterialWithBlendMode handles only these two modes and throws on any other value.
    /// </summary>
    private enum BlendMode
    {
        Opaque,
        Transparent
    }
    
    public override void InitItem()
    {
        InitItem(false);
    }

    /// <summary>
    /// restoring is true only when called from Restore, which must skip PlaceInitial.
    /// </summary>
    private void InitItem(bool restoring)
    {
        var subStrings = transform.root.gameObject.name.Split('_');
        _aId = Convert.ToInt32(subStrings.Last());
        Asset = _tmGlobalService.TMAssetsManager.GetItem(_aId);
        
        assetPrefab = transform.root.gameObject;
        assetPrefab.transform.localScale = Asset.Size;
        // GetComponentsInChildren includes the root's own renderer. Reading material gives each
        // renderer its own material instance, so the changes below don't alter shared materials.
        indicationRenderers = assetPrefab.GetComponentsInChildren<MeshRenderer>().ToList();
        
        // we want the HoverBox to be gray by default, so we disable emission
        indicationRenderers.ForEach(renderer => renderer.material.DisableKeyword("_EMISSION"));
        
        // PlaceInitial moves and rotates relative to the current transform, so running it on a
        // restored item would offset that item a second time.
        if (!restoring)
            PlaceInitial();
        
        // Opaque while the enable toggle is on, semi-transparent otherwise.
        SetTransparency(enableToggle.isOn);

        // An object counts as a no-pass item when its root name contains the no-pass prefab's
        // name; such items get no color option.
        if (assetPrefab.name.Contains(noPassIndicationPrefab.name))
        {
            colorOptionRow.SetActive(false);
        }
    }
    
    public override void Restore(TMAsset asset)
    {
        Asset = asset;
        ReadScripts();
        InitItem(true);
        
        // Resets this object's own rotation, then cancels the root's scale on each axis: a Size of
        // (2, 1, 4) gives a local scale of (0.5, 1, 0.25).
        transform.localEulerAngles = Vector3.zero;
        var invertedSize = new Vector3(1f / Asset.Size.x, 1f / Asset.Size.y, 1f / Asset.Size.z);
        transform.localScale = invertedSize;

        // UpdateValues must run before SetColor. It loads Asset.Color into the dropdown, and
        // SetColor writes the dropdown value back into Asset.Color. In the reverse order, a stale
        // dropdown value would overwrite the saved color.
        UpdateValues();

        if (!assetPrefab.name.Contains(noPassIndicationPrefab.name))
        {
            SetColor();
        }
    }

    public void PlaceInitial()
    {
        // Vertical items are raised verticalDistanceToFloor (3) units in local Y. Other items are
        // rotated 90 degrees about their own X axis so they lie flat. Only the changed value is
        // written back to the record.
        if (Asset.Vertical)
        {
            assetPrefab.transform.localPosition += new Vector3(0, verticalDistanceToFloor, 0);
            MoveItem();
        }
        else
        {
            assetPrefab.transform.Rotate(new Vector3(90, 0, 0));
            RotateItem();
        }
    }
    
    public void ShowScaleGizmo()
    {
        // The gizmo scales the root, not this object; ScaleItem later copies the root's scale into
        // the record.
        _tmSceneService.ShowScaleGizmo(assetPrefab);
    }

    public override void ScaleItem()
    {
        // Copies the root's scale into Size, then gives this object the reciprocal scale so the
        // root's scaling is cancelled for it.
        Asset.Size = assetPrefab.transform.localScale;
        var invertedSize = new Vector3(1f / Asset.Size.x, 1f / Asset.Size.y, 1f / Asset.Size.z);
        transform.localScale = invertedSize;
    }

    /// <summary>
    /// Exact inverse of SwitchToVertical. The Y offset is applied in parent space and the rotation
    /// about local X, so lowering 3 units and rotating +90 undoes raising 3 units and rotating -90.
    /// </summary>
    public void SwitchToHorizontal()
    {
        assetPrefab.transform.localPosition += new Vector3(0, -verticalDistanceToFloor, 0);
        MoveItem();
        assetPrefab.transform.Rotate(new Vector3(90, 0, 0));
        RotateItem();
        Asset.Vertical = false;
    }
    
    public void SwitchToVertical()
    {
        assetPrefab.transform.localPosition += new Vector3(0, verticalDistanceToFloor, 0);
        MoveItem();
        assetPrefab.transform.Rotate(new Vector3(-90, 0, 0));
        RotateItem();
        Asset.Vertical = true;
    }

    public void OnVerticalTogglePressed()
    {
        // When the toggle already matches the record, as it does after UpdateValues sets it,
        // nothing moves, so the offset is never applied twice.
        if (verticalToggle.isOn == Asset.Vertical)
            return;
        
        if (verticalToggle.isOn)
        {
            SwitchToVertical();
            verticalToggle.GetComponent<ItemToggleController>().ChangeBackground();
        }
        else
        {
            SwitchToHorizontal();
            verticalToggle.GetComponent<ItemToggleController>().ChangeBackground();
        }
    }
    
    public override void UpdateValues()
    {
        base.UpdateValues();
        verticalToggle.isOn = Asset.Vertical;
        // Asset.Color holds the dropdown index that SetColor stores.
        colorDropdown.value = Asset.Color;
    }

    private List<MeshRenderer> indicationRenderers;
    /// <summary>
    /// Alpha given to every collected renderer's color while the item is disabled.
    /// </summary>
    private const float _invisibleHaloAlpha = 0.25f;

    private void SetTransparency(bool isActive)
    {
        foreach (var renderer in indicationRenderers)
        {
            // Renderers whose material fails this check are skipped.
            if (!ObjectUtil.IsNotNull(renderer.material))
                continue;
            
            var color = renderer.material.color;
            if (isActive)
            {
                SetupMaterialWithBlendMode(renderer.material, BlendMode.Opaque);
                color.a = 1f;
            }
            else
            {
                SetupMaterialWithBlendMode(renderer.material, BlendMode.Transparent);
                color.a = _invisibleHaloAlpha;
            }

            renderer.material.color = color;
        }
    }

    /// <summary>
    /// Used in the Unity UI component
    /// </summary>
    public override void SetEnabled() 
    {
        base.SetEnabled();
        SetTransparency(enableToggle.isOn);
    }

    private void SetupMaterialWithBlendMode(Material material, BlendMode blendMode)
    {
        switch (blendMode)
        {
            case BlendMode.Opaque:
                // Opaque: the source replaces the destination (One, Zero), depth is written, and
                // the alpha keywords are off. renderQueue -1 falls back to the shader's own queue.
                material.SetOverrideTag("RenderType", "");
                material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
                material.SetInt("_ZWrite", 1);
                material.DisableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                material.renderQueue = -1;
                break;
            case BlendMode.Transparent:
                // Transparent: premultiplied-alpha blending (One, OneMinusSrcAlpha) without depth
                // writes, drawn in queue 3000, after opaque geometry.
                material.SetOverrideTag("RenderType", "Transparent");
                material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                material.SetInt("_ZWrite", 0);
                material.DisableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
                material.renderQueue = 3000;
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(blendMode), blendMode, null);
        }
    }

    public void SetColor()
    {
        Asset.Color = colorDropdown.value;
        // Only the root's own renderer is recolored, not the other renderers in
        // indicationRenderers.
        var buildIndicationMaterial = assetPrefab.GetComponent<MeshRenderer>().material;

        // Index 0 sets green and index 1 sets white for both the base and the emission color. Any
        // other index leaves the material unchanged.
        switch (Asset.Color)
        {
            case 0:
                buildIndicationMaterial.SetColor("_Color", Color.green);
                buildIndicationMaterial.SetColor("_EmissionColor", Color.green);
                break;
            case 1:
                buildIndicationMaterial.SetColor("_Color", Color.white);
                buildIndicationMaterial.SetColor("_EmissionColor", Color.white);
                break;
        }
    }
}
