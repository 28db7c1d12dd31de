using UnityEngine;

namespace AGXUnity.Collide
{
  /// <summary>
  /// Unity shape instance for representing a sphere in a simulation with radius.
  /// </summary>
  [AddComponentMenu( "AGXUnity/Shapes/Sphere" )]
  public sealed class Sphere : Shape
  {
    /// <summary>
    /// Collision detection sphere radius, clamped above <see cref="MinimumLength"/>.
    /// </summary>
    [ClampAboveZeroInInspector( false )]
    public float Radius
    {
      get { return m_radius; }
      set {
        // The stored radius is clamped before anything else reads it, so the native shape, the
        // scale and the serialized field never see a value at or below MinimumLength.
        m_radius = Utils.Math.ClampAbove( value, MinimumLength );
        // Native is null until the native shape exists; the stored value is then used when the
        // native sphere is created.
        if ( Native != null )
          Native.setRadius( Radius );
        SizeUpdated();
      }
    }

    /// <summary>
    /// Returns the native instance if this instance is valid.
    /// </summary>
    public agxCollide.Sphere Native { get { return m_shape as agxCollide.Sphere; } }

    /// <summary>
    /// Return the sphere size as width = height = depth = <see cref="Radius"/> * 2.
    /// </summary>
    public override Vector3 GetScale()
    {
      // Diameter on every axis, e.g. radius 0.5 gives a scale of (1, 1, 1).
      return 2.0f * Radius * Vector3.one;
    }

    /// <summary>
    /// Constructs and returns a new sphere instance.
    /// </summary>
    /// <returns>New sphere instance.</returns>
    protected override agxCollide.Shape CreateNative()
    {
      return new agxCollide.Sphere( Radius );
    }

    [SerializeField]
    private float m_radius = 0.5f;
  }
}
