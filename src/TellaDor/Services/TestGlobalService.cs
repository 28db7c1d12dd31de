/*
 * Global service whose GlobalInitialization reports error code 999999 through the injected
 * ErrorHandler instead of signalling readiness. It overrides its ready and failed events but does
 * not raise them in this class.
 */
using TellaDor.Exceptions;
using UnityEngine;

namespace TellaDor.Services {
    public class TestGlobalService : AbstractService, IGlobalService{
        ErrorHandler errorHandler;
        public TestGlobalService(ServiceHelper serviceHelper, ErrorHandler errorHandler) : base(serviceHelper){
            this.errorHandler = errorHandler;
        }
        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public void GlobalInitialization()
        {
            errorHandler.RaiseError(999999, 1, "test init error");
        }
    }
}
