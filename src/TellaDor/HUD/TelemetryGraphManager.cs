/*
 * Plots telemetry values on a Graph component and can also write them to Text labels. Subclasses
 * declare entries in CreateChannels, called from Awake; the injected service then raises ready,
 * pause and play events. OnPlay starts a sampling coroutine only once injected, with the service
 * unpaused and ready or subscribed, the panel enabled and no sampler running. Disabling or pausing
 * stops sampling; a not-ready event removes the entries and destroys this component.
 */
using Graph;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    [RequireComponent(typeof(Graph.Graph))]
    public abstract class TelemetryGraphManager : MonoBehaviour
    {
        private IGlobalTelemetryService _globalTelemetryService;
        private IEnumerator updateGraphCoroutine;

        /// <summary>
        /// Samples per second, read when sampling starts: 3 gives a wait of about 0.33 s, and a
        /// change applies only on the next start.
        /// </summary>
        public float fps = 3f;

        private Graph.Graph graph;
        private bool _telemetryReady = false;
        private bool _initialized = false;
        private bool _panelEnabled = false;
        private bool _isRunning = false;

        /// <summary>
        /// One entry per plotted channel or text label; label entries use channel id -1 and are
        /// never plotted.
        /// </summary>
        private class TelemetryToGraph
        {
            public int channelId;
            public TelemetryId telemetryId;
            public Text text;

            public float value;

            public TelemetryToGraph(int channelId, TelemetryId telemetryId)
            {
                this.channelId = channelId;
                this.telemetryId = telemetryId;
            }

            public TelemetryToGraph(Text text, TelemetryId telemetryId)
            {
                this.channelId = -1;
                this.telemetryId = telemetryId;
                this.text = text;
            }

            /// <summary>
            /// value holds whatever the call wrote through its out parameter; the label changes
            /// only on success, with two decimals, so 3.14159 shows "3.14".
            /// </summary>
            public void UpdateValue(IGlobalTelemetryService telemetry)
            {
                if (telemetry.TryGetValue(telemetryId, out value))
                {
                    if (ObjectUtil.IsNotNull(text))
                        text.text = string.Format("{0:0.00}", value);
                }
            }
        }

        /// <summary>
        /// Shared by plotted channels and labels, in the order they were added.
        /// </summary>
        private List<TelemetryToGraph> channels;
        protected abstract void CreateChannels();

        void Awake()
        {
            // Fetched before CreateChannels because AddChannel registers each channel on the
            // graph.
            graph = GetComponent<Graph.Graph>();
            CreateChannels();
        }

        [Inject]
        void Inject(IGlobalTelemetryService globalTelemetryService)
        {
            _globalTelemetryService = globalTelemetryService;
            _globalTelemetryService.OnSceneTelemetryServiceReady += OnReadyTelemetryService;
            _globalTelemetryService.OnSceneTelemetryServiceNoReady += OnNoReadyTelemetryService;
            _globalTelemetryService.OnPauseGraph += OnPause;
            _globalTelemetryService.OnPlayGraph += OnPlay;

            _initialized = true;

            // Injection can come after OnEnable, whose OnPlay was rejected while _initialized was
            // false; this call retries it.
            if (enabled)
                OnPlay();
        }

        void OnPlay()
        {
            if (_initialized && !_globalTelemetryService.TelemetryPaused()
                && (_telemetryReady || _globalTelemetryService.AmSubscribedToService()) && _panelEnabled && !_isRunning)
            {
                graph.PlayGraph();
                InitializeGraphSimulation();
            }
        }

        void OnPause()
        {
            if (_isRunning)
            {
                graph.PauseGraph();
                FinalizedGraphSimulation();
            }
        }

        public void ShowChannel(int id, bool isVisible)
        {
            graph.SetChannelVisible(id, isVisible);
        }

        protected void AddChannel(Color color, TelemetryId telemetryId, bool useSecondYaxis = false)
        {
            if (channels == null)
                channels = new List<TelemetryToGraph>();

            // The id is the list position, labels included: AddValue followed by AddChannel gives
            // that channel id 1, so code addressing channels by number depends on call order.
            int id = channels.Count;
            channels.Add(new TelemetryToGraph(id, telemetryId));
            graph.CreateChannel(id, color, useSecondYaxis);

        }

        protected void AddValue(Text text, TelemetryId telemetryId)
        {
            if (channels == null)
                channels = new List<TelemetryToGraph>();

            channels.Add(new TelemetryToGraph(text, telemetryId));
        }

        IEnumerator UpdateGraph()
        {
            // Unity runs the coroutine up to its first yield inside StartCoroutine, so the flag is
            // set before InitializeGraphSimulation returns and a repeated OnPlay is rejected.
            _isRunning = true;
            WaitForSeconds wait = new WaitForSeconds(1f / fps);
            while (_isRunning)
            {
                // One timestamp per pass keeps every channel's point on the same x value.
                float time = Time.timeSinceLevelLoad;
                for (int i = 0; i < channels.Count; i++)
                {
                    var channel = channels[i];
                    channel.UpdateValue(_globalTelemetryService);

                    if (channel.channelId.Equals(-1))
                        continue;

                    Vector2 point = new Vector2(time, channel.value);
                    graph.AddPoint(channel.channelId, point);
                }

                graph.Refresh();
                yield return wait;
            }
        }

        void OnEnable()
        {
            _panelEnabled = true;
            OnPlay();
        }

        void OnDisable()
        {
            _panelEnabled = false;
            OnPause();
        }

        /// <summary>
        /// Unsubscribing stops the service from calling back into a destroyed component.
        /// </summary>
        void OnDestroy()
        {
            _initialized = false;
            _telemetryReady = false;
            FinalizedGraphSimulation();
            RemoveChannels();
            if (ObjectUtil.IsNotNull(_globalTelemetryService))
            {
                _globalTelemetryService.OnSceneTelemetryServiceReady -= OnReadyTelemetryService;
                _globalTelemetryService.OnSceneTelemetryServiceNoReady -= OnNoReadyTelemetryService;
                _globalTelemetryService.OnPauseGraph -= OnPause;
                _globalTelemetryService.OnPlayGraph -= OnPlay;
            }
        }

        /// <summary>
        /// Only records readiness; sampling starts on the next play event or enable.
        /// </summary>
        private void OnReadyTelemetryService()
        {
            _telemetryReady = true;
        }

        private void OnNoReadyTelemetryService()
        {
            // Ignored before injection and after OnDestroy has cleared _initialized.
            if (!_initialized)
                return;

            _telemetryReady = false;
            FinalizedGraphSimulation();
            RemoveChannels();
            // Destroys this component only; the GameObject and its Graph remain.
            Destroy(this);
        }

        /// <summary>
        /// Clearing the flag both ends the loop and lets OnPlay start a new sampler.
        /// </summary>
        private void FinalizedGraphSimulation()
        {
            if (ObjectUtil.IsNotNull(updateGraphCoroutine))
                StopCoroutine(updateGraphCoroutine);

            _isRunning = false;
        }

        private void RemoveChannels()
        {
            if (ObjectUtil.IsNotNull(channels))
            {
                // Each entry's channel id is hidden, then the list is emptied, so later AddChannel
                // ids restart at 0.
                for (int i = 0; i < channels.Count; i++)
                    graph.SetChannelVisible(channels[i].channelId, false);
                channels.Clear();
            }
        }

        private void InitializeGraphSimulation()
        {
            updateGraphCoroutine = UpdateGraph();
            StartCoroutine(updateGraphCoroutine);
        }
    }
}
