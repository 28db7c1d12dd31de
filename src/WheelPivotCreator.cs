/*
 * Initializes a wheels pivot descriptor only once. Every pivot flagged for random placement gets
 * the same random Y position, and the chosen prefab is instantiated under each pivot. Texture
 * offset and random values are then written into each instance's renderer through one reused
 * property block.
 */
using TellaDor.SimulatorModes;
using System.Collections.Generic;
using UnityEngine;

public class WheelPivotCreator : DescriptorCreators<WheelsPivotDescriptor, WheelPivotCreator>, IDescriptorCreators
{
    #region PrivateVariables

    private const int MaxPos = 4;

    private List<GameObject> _gos = new List<GameObject>();
    private int _positionX = 1;

    #endregion

    public override void InitializeCreator(Mode mode)
    {
        // If either flag is already set, the call only logs a warning and changes nothing.
        if (_initialized || Descriptor.IsInitialized)
        {
            Debug.LogWarning(string.Format("El descriptor {0} de {1} se está intentando inicializar y ya está inicializado", Descriptor, Descriptor.gameObject));
            return;
        }
        _initialized = Descriptor.IsInitialized = true;

        _gos.Clear();
        // Gives 0 to 3, because the integer Random.Range excludes MaxPos. The same value goes to
        // every flagged pivot.
        int randomPositionY = Random.Range(0, MaxPos);
        for (int i = 0; i < Descriptor.TransformPivots.Count; i++)
        {
            if (Descriptor.TransformPivots[i].RandomPositionEnable)
                Descriptor.TransformPivots[i].ObjectPositionY = randomPositionY;

            VehicleTextureDescriptor.MyList item = Descriptor.TransformPivots[i];
            if (Descriptor.GosToInstiantate != null && Descriptor.GosToInstiantate.Count > 0)
                _gos.Add(Object.Instantiate(Descriptor.GosToInstiantate[item.GoToInstantiate], item.TransformPivot));
        }

        if (_gos.Count > 0)
            SetSettings();
    }

    public void SetSettings()
    {
        MaterialPropertyBlock block = new MaterialPropertyBlock();

        // Indexes _gos by pivot index, so one instance is expected for every pivot.
        for (int i = 0; i < Descriptor.TransformPivots.Count; i++)
        {
            Renderer renderer = _gos[i].GetComponent<Renderer>();
            if (renderer)
            {
                renderer.GetPropertyBlock(block);
                block.SetVector("_Offset", WheelsPivotDescriptor.OffsetTextures.OffsetY);
                // X always comes from _positionX, which is 1. Y is the pivot's position, either
                // random or preset.
                block.SetVector("_RandomValue", new Vector2(_positionX, Descriptor.TransformPivots[i].ObjectPositionY));
                renderer.SetPropertyBlock(block);
            }
        }
    }
}
