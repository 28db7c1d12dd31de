using UnityEngine;
using AGXUnity;
using AGXUnity.Collide;

/// <summary>
/// Se agregar este script en los objetos sensores para que sean configurados en la inicialización.
/// </summary>
public class SensorAGX : ScriptComponent
{
    private Shape shape;

    /// <summary>
    /// Se obtiene la shape y asigna su código para liberarla de las físicas.
    /// </summary>
    protected override bool Initialize()
    {
        // Requires a Shape on the same GameObject; without one, the next line throws.
        shape = gameObject.GetComponent<Shape>();
        shape.GetInitialized<Shape>();
        // A sensor geometry still reports contacts but generates no contact response, so objects
        // pass through it.
        shape.NativeGeometry.setSensor(true);

        return base.Initialize();
    }

   
}
