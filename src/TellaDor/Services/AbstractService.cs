namespace TellaDor.Services
{
    /// <summary>
    /// Base of the plain-class services; the helper counts their instances.
    /// </summary>
    public abstract class AbstractService : IService
    {
        protected readonly ServiceHelper serviceHelper;

        protected AbstractService(ServiceHelper serviceHelper)
        {
            this.serviceHelper = serviceHelper;
        }

        public virtual string ServiceName => GetType().ToString();
        public bool IsServiceReady { get; protected set; }
        public abstract event ServiceReady OnServiceReady;
        public abstract event ServiceInitializationFailed OnServiceFailed;

        /// <summary>
        /// True when the helper has seen an instance of this service before.
        /// </summary>
        protected bool CheckInstance()
        {
            bool previous = serviceHelper.HasBeenInstancedPreviously(this);
            serviceHelper.AddInstance(this);
            return previous;
        }
    }
}
