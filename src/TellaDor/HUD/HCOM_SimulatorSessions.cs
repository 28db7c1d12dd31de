/*
 * Shows one button per simulator session announced by the network service, plus a local replay
 * file picker and a shutdown button. Sessions arrive through the network service's received and
 * deleted events, subscribed at injection and removed in OnDestroy; each received event carries
 * all known sessions, so rows are added or refreshed by matching Address. Deleting a session
 * destroys its row and moves selection to the first remaining one. Picking a replay file stores
 * its path and any matching telemetry path in the context, then sends LocalReplay to the simulator
 * state machine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.IO;
using TellaDor.Services;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_SimulatorSessions : AbstractHComponent, IEventSystemHandler
    {
        private INetworkService _networkService;
        private IContextService _contextService;
        private FsmFactory _playmakerFSMGameObject;
        private ICoroutineService _coroutineService;

        private HDES_SimulatorSessions _simSessionDescriptor;

        /// <summary>
        /// Row widgets in creation order; each is matched to sessions by its
        /// SimulatorNetSession.Address.
        /// </summary>
        List<HFsmPISessionButton> devicesConnected = new List<HFsmPISessionButton>();

        private VerticalLayoutGroup _MenuGrid;

        public VerticalLayoutGroup MenuGrid
        {
            get
            {
                if (_MenuGrid == null)
                {
                    var menu = this.GetComponent<HDES_SimulatorSessions>();
                    _MenuGrid = menu.Grid;
                }

                return _MenuGrid;
            }

            set
            {
                _MenuGrid = value;
            }
        }

        /// <summary>
        /// False until InitializeComponent; sessions arriving earlier are not added, but the next
        /// received event passes the whole dictionary again and adds them then.
        /// </summary>
        private bool iamReady = false;

        void Awake()
        {
            iamReady = false;
        }

        #region FSM_MANAGER -> FSMS en el GameObject de la escena
        protected PlayMakerFSM simFSM;

        private const string _fsmLocalReplayEvent = "LocalReplay";
        #endregion

        public override string ComponentID
        {
            get { return "HCOM_SimulatorSessions"; }
        }

        #region INJECT DEPENDENCIES
        [Inject]
        void ResolvedDependencies(INetworkService networkService, IContextService contextService, FsmFactory playmakerFSMGameObject, ICoroutineService coroutineService)
        {
            // Guards against a second injection, which would subscribe the handlers to the network
            // events again.
            if (ObjectUtil.IsNotNull(_networkService)) return;

            this._networkService = networkService;
            this._contextService = contextService;
            this._playmakerFSMGameObject = playmakerFSMGameObject;
            this._coroutineService = coroutineService;

            _networkService.OnSimulationSessionReceived += HandleOnSimulationSessionReceived;
            _networkService.OnSimulationSessionDeleted += HandleOnSimulationSessionDeleted;

            var simFsmGameObject = playmakerFSMGameObject.GetSimulatorFsm();
            simFSM = simFsmGameObject.GetComponent<PlayMakerFSM>();
        }
        #endregion

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            Debug.Log(this.GetType().ToString() + " Initialize component ");
            base.InitializeComponent(screen, descriptor);

            _simSessionDescriptor = (HDES_SimulatorSessions) descriptor;

            MenuGrid.SetLayoutHorizontal();
            MenuGrid.SetLayoutVertical();
            iamReady = true;

            _simSessionDescriptor.LocalReplayButton.onClick.AddListener(SelectReplayFile);
            _simSessionDescriptor.ShutdownButton.onClick.AddListener(onClickShutdown);
            
        }

        public override void ShowComponent(object screenData)
        {
            MenuGrid.SetLayoutHorizontal();
            MenuGrid.SetLayoutVertical();
        }

        /// <summary>
        /// An unknown address changes nothing. After removal, selection moves to the first
        /// remaining row so keyboard or controller navigation still has a target.
        /// </summary>
        private void HandleOnSimulationSessionDeleted(string address)
        {
            var device = devicesConnected.FirstOrDefault(hfsm => hfsm.SimulatorNetSession.Address == address);
            if (device != null)
            { 
                devicesConnected.Remove(device);

                UnityEngine.Object.Destroy(device.gameObject);

                MenuGrid.SetLayoutHorizontal();
                MenuGrid.SetLayoutVertical();

                if (devicesConnected.Count > 0)
                    EventSystem.current.SetSelectedGameObject(devicesConnected[0].gameObject);
            }
        }

        /// <summary>
        /// RowIndex is the session's position in the dictionary's value enumeration. With no rows
        /// yet, all sessions are appended; afterwards each is matched by Address, refreshed if
        /// found and appended at the bottom if not.
        /// </summary>
        private void HandleOnSimulationSessionReceived(SimulatorNetSession lastSession, Dictionary<string, SimulatorNetSession> allSessions)
        {
            List<SimulatorNetSession> sessions = allSessions.Values.ToList();

            if (devicesConnected.Count == 0)
            {
                for (int i = 0; i < sessions.Count; i++)
                {
                    sessions[i].RowIndex = i;
                    AddSimulatorSession(sessions[i]);
                }
            }
            else
            {
                for (int i = 0; i < sessions.Count; i++)
                {
                    var session = sessions[i];
                    var device = devicesConnected.FirstOrDefault(hfsm => hfsm.SimulatorNetSession.Address == session.Address);

                    session.RowIndex = i;
                    if (device == null)
                        AddSimulatorSession(session);
                    else
                        device.RefreshData(session);
                }
            }
        }

        private void onClickShutdown()
        {
            AppQuit.CloseApp(_coroutineService);
        }

        private void AddSimulatorSession(SimulatorNetSession netSession)
        {
            if (!iamReady) return;

            // The session's runtime type name selects the widget, and the new row is appended at
            // the end of the grid.
            HWidget widget = _guiService.CreateHUDElement(netSession.GetType().ToString(), MenuGrid.gameObject);

            widget.ParentComponent = this;
            devicesConnected.Add(widget.GetComponent<HFsmPISessionButton>());

            //Set the data of the button
            widget.ApplyData(netSession);

            MenuGrid.SetLayoutHorizontal();
            MenuGrid.SetLayoutVertical();
        }

        /// <summary>
        /// Releases the button listeners and network handlers added in InitializeComponent and
        /// ResolvedDependencies, so a destroyed component no longer receives session events.
        /// </summary>
        void OnDestroy()
        {
            _MenuGrid = null;
            _simSessionDescriptor.LocalReplayButton.onClick.RemoveListener(SelectReplayFile);
            if (_networkService != null)
            {
                _networkService.OnSimulationSessionReceived -= HandleOnSimulationSessionReceived;
                _networkService.OnSimulationSessionDeleted -= HandleOnSimulationSessionDeleted;

            }
            _simSessionDescriptor.ShutdownButton.onClick.RemoveListener(onClickShutdown);
        }

        private void SelectReplayFile()
        {
            // The panel opens at the root of the drive that holds the system directory and accepts
            // a single file with the smkrz extension.
            var rootDir = Path.GetPathRoot(Environment.SystemDirectory);
            string title = "Select Replay File";

            var extensions = new[] {
                new SFB.ExtensionFilter("Replay Files", "smkrz" ),            
            };

            bool multiselect = false;

            string[] response = SFB.StandaloneFileBrowser.OpenFilePanel(title, rootDir, extensions, multiselect);

            // A null or empty response leaves the context unchanged and sends no event.
            if (ObjectUtil.IsNotNull(response) && response.Length > 0)
            {
                string filePath = response[0].ToString();
                var fileDir = Path.GetDirectoryName(filePath);

                // When filePath is rooted, Path.Combine returns it unchanged, so the stored value
                // is the selected path.
                _contextService.SetVariableValue<string>("ReplayFilePath", Path.Combine(fileDir, filePath));

                // The telemetry file is looked for by renaming prefix and extension:
                // replay_01.smkrz becomes telemetry_01.csv, then telemetry_01.smkt; if neither
                // exists, TelemetryFilePath is set to an empty string.
                string telemetryPath = Path.Combine(fileDir, filePath.Replace("replay_", "telemetry_").Replace(".smkrz", ".csv"));
                if (File.Exists(telemetryPath))
                    _contextService.SetVariableValue<string>("TelemetryFilePath", telemetryPath);
                else
                {
                    telemetryPath = Path.Combine(fileDir, filePath.Replace("replay_", "telemetry_").Replace(".smkrz", ".smkt"));
                    if (File.Exists(telemetryPath))
                        _contextService.SetVariableValue<string>("TelemetryFilePath", telemetryPath);
                    else
                        _contextService.SetVariableValue<string>("TelemetryFilePath", string.Empty);
                }

                // Sent only after both context variables have been written.
                _playmakerFSMGameObject.GetSimulatorFsm().GetComponent<PlayMakerFSM>().SendEvent(_fsmLocalReplayEvent);
            }
        }
    }
}
