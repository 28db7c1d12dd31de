/*
 * Base for scene audio managers. On injection, Resolve registers the manager with the scene audio
 * service at once if the orchestrator is ready, or later through the orchestrator. The service
 * then calls Init, which runs InitManager and enables the per-frame UpdateManager. It later calls
 * Finish, which stops every tracked sound before FinalizeManager runs. PlayEvent records each
 * posted id in playingAudios and StopEvent removes it, so sounds a subclass forgets are still
 * stopped on Finish or destroy.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class BaseAudioManager : MonoBehaviour, ISceneAudioManager
    {
        [Inject] protected IGlobalAudioService globalAudioService;
        [Inject] protected ISceneAudioService sceneAudioService;
        [Inject] protected IInputService joi;

        private List<PlayingAudioId> playingAudios = new List<PlayingAudioId>();
        
        protected bool initialized = false;
        public enum CollisionMaterial
        {
            Concrete,
            Container,
            Shelving,
            Can,
            Box,
            Metal,
            Wood,
            Meat,
            Plastic,
            None,
        }
        
        protected virtual void InitManager()
        {
       
        }

        protected virtual void FinalizeManager()
        {
           
        }

        protected virtual void UpdateManager()
        {

        }
        [Inject]
        protected virtual void Resolve(IOrchestrator o)
        {
            if(o.OrchestratorReady) InitializeInScene();
            else SubscribeToFlow(o);
        }

        public void SubscribeToFlow(IOrchestrator orchestrator)
        {
            orchestrator.SubscribeInitializeInScene(this);
        }

        public void InitializeInScene()
        {
            sceneAudioService.RegisterManager(this);
        }

        public void Init()
        {
            // Finish nulls the list, so a manager initialized again after finishing gets a fresh
            // one here.
            if (ObjectUtil.IsNull(playingAudios)) playingAudios = new List<PlayingAudioId>();
            InitManager();
            initialized = true;
        }

        public void Finish()
        {
            // Cleared first, so Update stops calling UpdateManager while sounds are being stopped.
            initialized = false; 
            StopAllSounds();
            FinalizeManager();
        }

        private void Update()
        {
            if (!initialized)
                return;
            UpdateManager();
        }

        private void OnDestroy()
        {
            // Covers destruction when the service has not already called Finish.
            if (initialized)
                Finish();
        }

        protected PlayingAudioId PlayEvent(AudioID audioId)
        {
            return PlayEvent(audioId, gameObject);
        }
        protected PlayingAudioId PlayEvent(AudioID audioId, GameObject go)
        {
            if (ObjectUtil.IsNull(audioId)) return null;

            // The service returns null when no bank is loaded, and that null is still added to the
            // list. After Finish the list is null, so the event is still posted but null is
            // returned and nothing is tracked.
            PlayingAudioId playingId = globalAudioService.PlayEvent(audioId, go);
            
            if(ObjectUtil.IsNull(playingAudios)) return null;
            playingAudios.Add(playingId);
            return playingId;
        }

        /// <summary>
        /// Stops through a copy, so the caller's variable keeps its value; use the ref overload to
        /// have it cleared.
        /// </summary>
        protected void StopEvent(PlayingAudioId audioId, bool remove=true)
        {
            StopEvent(ref audioId, remove);
        }
        protected void StopEvent(ref PlayingAudioId audioId, bool remove = true)
        {
            if (ObjectUtil.IsNull(audioId)) return;
            
            globalAudioService.StopEvent(audioId);
            
            //Calling remove null also for keeping coherency with logic objects
            if (ObjectUtil.IsNotNull(playingAudios) && playingAudios.Contains(audioId) && remove)
                playingAudios.Remove(audioId);
            
            // Clearing the caller's field lets a subclass's null check start the sound again
            // later.
            audioId = null;
        }

        protected void SetState(AudioGroupID state)
        {
            globalAudioService.SetState(state);
        }
        protected void SetSwitch(AudioGroupID state)
        {
            globalAudioService.SetSwitch(state, gameObject);
        }
        protected void SetSwitch(AudioGroupID state, GameObject go)
        {
            globalAudioService.SetSwitch(state, go);
        }

        protected void SetValue(AudioID variable, float value)
        {
            globalAudioService.SetValue(variable, value);
        }
        protected void SetValue(AudioID variable, float value, GameObject go)
        {
            globalAudioService.SetValue(variable, value, go);
        }

        protected void SetAuxiliarySend(AudioGroupID auxiliary, float setValue, GameObject go)
        {
            globalAudioService.SetAuxiliarySend(auxiliary, setValue, go);
        }
        
        private void StopAllSounds()
        {
            if (ObjectUtil.IsNull(playingAudios)) return;
            
            CollectionUtils.RemoveAllNulls(playingAudios);
            
            foreach (var sound in playingAudios)
            {
                // Uses remove=false because removing from playingAudios inside this foreach would
                // throw.
                StopEvent(sound, false);
            }

            playingAudios.Clear();
            // Setting the list to null stops tracking until the next Init creates a new list.
            playingAudios = null;
        }
    }
}
