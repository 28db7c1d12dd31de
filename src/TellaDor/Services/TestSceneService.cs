/*
 * Scene service whose InitializeInScene reports error code 999999 through the injected
 * ErrorHandler. Its exercise-end and finalize handlers have empty bodies. The ready and failed
 * events are overridden but not raised in this class.
 */
using TellaDor.Exceptions;
using UnityEngine;

namespace TellaDor.Services {
    public class TestSceneService : AbstractService, ISceneService{
        ErrorHandler errorHandler;
        public TestSceneService(ServiceHelper serviceHelper, ErrorHandler errorHandler) : base(serviceHelper){
            this.errorHandler = errorHandler;
        }

        /// <summary>
        /// The exercise configuration argument is ignored; only the error is raised.
        /// </summary>
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration){
            errorHandler.RaiseError(999999, 1, "test init error");
        }

        public void OnExerciseEndInScene()
        {
            
        }

        public void FinalizeInScene(){
        }

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;
    }
}
