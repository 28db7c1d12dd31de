/*
 * Holds a traffic vehicle's chassis renderer, minimap icon, dust particles, dip light and
 * animator, plus pivots for the icon, dust and light. ValidateDescriptor stops at the first
 * missing required reference, writes a message to ValidateMsg and returns false. A missing
 * animator only sets the message and falls through to the base check. On destroy, it destroys the
 * chassis renderer's material instances.
 */
using UnityEngine;

public class JALTALORTrafficVehicleGraphicsDescriptor : BaseDescriptor
{
	#region PrivateFields

	[SerializeField] private Renderer _chasisRenderer;
	[SerializeField] private GameObject _minimapIcon;
	[SerializeField] private Transform _minimapIconPivot;
	[SerializeField] private ParticleSystem _dustParticleSystems;
	[SerializeField] private Transform _dustParticleSystemPivot;
    [SerializeField] private Transform _dipLight;
	[SerializeField] private Transform _dipLightPivot;
	[SerializeField] private Animator _animator;

    private MaterialPropertyBlock _materialPropertyBlock;

	#endregion

   public override bool ValidateDescriptor()
	{
		if (ObjectUtil.IsNull(ChasisRenderer))
		{
			ValidateMsg = "There is no ChasisRenderer attached to JALTALORTrafficVehicleGraphicsDescriptor. Please fill";
			return false;
		}

		if (ObjectUtil.IsNull(MinimapIconPivot) || ObjectUtil.IsNull(MinimapIcon))
		{
			ValidateMsg = "There is no MinimapIcon attached to JALTALORTrafficVehicleGraphicsDescriptor. Please fill";
			return false;
		}

		if (ObjectUtil.IsNull(DustParticleSystemPivot) || ObjectUtil.IsNull(DustParticleSystem))
		{
			ValidateMsg = "There is no DustParticleSystem attached to JALTALORTrafficVehicleGraphicsDescriptor. Please fill";
			return false;
		}

		if (ObjectUtil.IsNull(DipLightPivot) || ObjectUtil.IsNull(DipLight))
		{
			ValidateMsg = "There is no DipLight attached to JALTALORTrafficVehicleGraphicsDescriptor. Please fill";
			return false;
		}

		if (ObjectUtil.IsNull(VehicleAnimator))
		{
			// There is no return here, so the result is whatever base.ValidateDescriptor returns.
			ValidateMsg = "There is no VehicleAnimator attached to JALTALORTrafficVehicleGraphicsDescriptor. Please fill";
		}

		return base.ValidateDescriptor();
	}

	public GameObject MinimapIcon { get => _minimapIcon; set => _minimapIcon = value; }
	public Renderer ChasisRenderer { get => _chasisRenderer; set => _chasisRenderer = value; }
	public Transform DipLight { get => _dipLight; set => _dipLight = value; }
	public ParticleSystem DustParticleSystem { get => _dustParticleSystems; set => _dustParticleSystems = value; }
	public Animator VehicleAnimator { get => _animator; set => _animator = value; }
	public Transform MinimapIconPivot { get => _minimapIconPivot; set => _minimapIconPivot = value; }
	public Transform DustParticleSystemPivot { get => _dustParticleSystemPivot; set => _dustParticleSystemPivot = value; }
	public Transform DipLightPivot { get => _dipLightPivot; set => _dipLightPivot = value; }
	public GameObject DipLightClone { get; protected internal set; }
	public ParticleSystem DustParticleClone { get; protected internal set; }
	[SerializeField]
    void OnDestroy()
    {
        // Renderer.materials gives instanced copies and a new array on each read, so each instance
        // is destroyed by index.
        for (int i = 0; i < ChasisRenderer.materials.Length; i++)
        {
            Destroy(ChasisRenderer.materials[i]);
        }
    }
}
