namespace VehicleDynamics.ComponentBasedModel
{
    /// <summary>
    /// A vehicle component built on AGX objects: like an AGX script component it initializes once,
    /// at Start or on the first GetInitialized call, and is left uninitialized if Initialize fails.
    /// </summary>
    public abstract class AlgoryxBaseVehicleComponent : BaseVehicleComponent
    {
        private bool? initialized;

        public T GetInitialized<T>() where T : AlgoryxBaseVehicleComponent
        {
            if (initialized == null) initialized = Initialize();
            return initialized.Value ? this as T : null;
        }

        protected virtual bool Initialize()
        {
            return true;
        }

        protected void Start()
        {
            GetInitialized<AlgoryxBaseVehicleComponent>();
        }
    }
}
