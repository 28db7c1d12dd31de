/*
 * Lists the replays stored on a remote simulator and lets the user refresh the list or go back
 * through the simulator's PlayMaker state machine. InitializeComponent wires the Back and Update
 * buttons and builds the first list from the remote file service, using the IP in the context
 * variable Remote_IP. Update asks the service to reload the remote folder; the reload callback
 * rebuilds the list and sends Continue to the state machine. Replays are sorted newest first, and
 * rows already on screen are matched by session id and refreshed instead of recreated.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;
using TellaDor.Services;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_SimulatorReplays : AbstractHComponent, IEventSystemHandler
    {
        private IRemoteFileService _remoteFileService;
        private IContextService _contextService;

        /// <summary>
        /// One row widget per replay shown, in creation order; incoming replays are matched against
        /// it by SessionId.
        /// </summary>
        List<HFsmPIReplays> availableReplays = new List<HFsmPIReplays>();
        List<SessionInfo> _currentReplaysInfo;

        private HDES_SimulatorReplays _simReplaysDescriptor;

        #region FSM_MANAGER -> FSMS en el GameObject de la escena
        /// <summary>
        /// Simulator state machine taken from the FsmFactory at injection; it receives the Back,
        /// Update and Continue events named below.
        /// </summary>
        protected PlayMakerFSM simFSM;

        private const string _fsmBackEvent = "Back";
        private const string _fsmContinueEvent = "Continue";
        private const string _fsmUpdateEvent = "Update";
        #endregion

        private VerticalLayoutGroup _MenuGrid;

        /// <summary>
        /// Fetched from the HDES_SimulatorReplays on the same GameObject the first time it is read
        /// while unset.
        /// </summary>
        public VerticalLayoutGroup MenuGrid
        {
            get
            {
                if (_MenuGrid == null)
                {
                    var menu = this.GetComponent<HDES_SimulatorReplays>();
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
        /// Set true in InitializeComponent once the grid is laid out; row creation is ignored
        /// before then.
        /// </summary>
        private bool iamReady = false;

        #region INJECT DEPENDENCIES
        [Inject]
        void ResolvedDependencies(IRemoteFileService remoteFileService, IContextService contextService, FsmFactory playmakerFSMGameObject)
        {
            // Returns early when dependencies are already set, so a repeated injection keeps the
            // first services and state machine.
            if (ObjectUtil.IsNotNull(_remoteFileService)) return;

            this._remoteFileService = remoteFileService;
            this._contextService = contextService;

            var simFsmGameObject = playmakerFSMGameObject.GetSimulatorFsm();
            simFSM = simFsmGameObject.GetComponent<PlayMakerFSM>();
        }
        #endregion

        public override string ComponentID
        {
            get { return "HCOM_SimulatorReplays"; }
        }

        void Awake()
        {
            iamReady = false;
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            Debug.Log(this.GetType().ToString() + "Initialize component ");
            base.InitializeComponent(screen, descriptor);

            _simReplaysDescriptor = (HDES_SimulatorReplays) descriptor;

            MenuGrid.SetLayoutHorizontal();
            MenuGrid.SetLayoutVertical();
            iamReady = true;

            _simReplaysDescriptor.BackButton.onClick.AddListener(GotoMainScreen);
            _simReplaysDescriptor.UpdateButton.onClick.AddListener(UpdateReplaysList);

            InitializeComponentsList();

        }

        public override void ShowComponent()
        {
            base.ShowComponent();
        }

        public override void ShowComponent(object screenData)
        {
            // Forces the grid to recompute its layout so rows are placed correctly each time the
            // screen is shown.
            MenuGrid.SetLayoutHorizontal();
            MenuGrid.SetLayoutVertical();
        }

        private void InitializeComponentsList()
        {  
            // An empty result skips sorting and row building, but the serial number and IP labels
            // are still refreshed.
            _currentReplaysInfo = _remoteFileService.GetAllRemoteReplays(_contextService.GetVariableValue<string>("Remote_IP"));

            if(_currentReplaysInfo.Count > 0)
            {
                SortReplayList();
                LoadReplaysList();
            }

            LoadSimulatorInfo();
        }  

        private void SortReplayList()
        {
            // Date and Hour are joined and parsed exactly as day/month/year and 24-hour
            // hours:minutes; a string in any other shape makes ParseExact throw a FormatException.
            // OrderByDescending then puts the most recent session first.
            IFormatProvider culture = new CultureInfo("es-ES", true);
            _currentReplaysInfo = _currentReplaysInfo.OrderByDescending(x => System.DateTime.ParseExact(x.Date + " " + x.Hour, "dd/MM/yyyy HH:mm", culture)).ToList();
        }

        private void LoadReplaysList()
        { 
            // On the first build, rows are appended in sorted order and RowIndex is their position
            // in that order.
            if(availableReplays.Count == 0)
            {
                for (int i = 0; i < _currentReplaysInfo.Count; i++)
                {
                    _currentReplaysInfo[i].RowIndex = i;
                    AddReplayInfo(_currentReplaysInfo[i]);
                }
            } 
            else
            {           
                // Later builds walk the sorted list backwards and insert unknown sessions at the
                // top, so new ones stay in order above old ones: with D, C, B, A where only A and
                // B have rows, C goes to index 0 and then D above it, giving D, C, B, A.
                for (int i = _currentReplaysInfo.Count - 1; i >= 0; i--)
                {
                    var replayInfo = _currentReplaysInfo[i];

                    List<HFsmPIReplays> matchingRows = availableReplays.Where(hfsm => hfsm._SessionInfo.SessionId == replayInfo.SessionId).ToList();

                    // RowIndex is updated for both new and refreshed rows so it tracks the sorted
                    // position.
                    replayInfo.RowIndex = i;

                    if (matchingRows.Count == 0)
                        AddReplayInfoInFirstPosition(replayInfo);
                    else
                        matchingRows.First().RefreshData(replayInfo);
                }
            }
        }  

        private void UpdateReplaysList()
        {
            // The list is rebuilt only in the OnReplaysDownloaded callback; the Update event is
            // sent as soon as the reload has been requested.
            _remoteFileService.ReloadRemoteFolderInfo(_contextService.GetVariableValue<string>("Remote_IP"), OnReplaysDownloaded);

            if (ObjectUtil.IsNotNull(simFSM)) simFSM.SendEvent(_fsmUpdateEvent);
        }

        private void OnReplaysDownloaded()
        {
            InitializeComponentsList();
            if (ObjectUtil.IsNotNull(simFSM)) simFSM.SendEvent(_fsmContinueEvent);
        }

        private void LoadSimulatorInfo()
        {
            _simReplaysDescriptor.SerialNumberText.text = _contextService.GetVariableValue<string>("Remote_Serial_Number");
            _simReplaysDescriptor.SimulatorPIText.text = _contextService.GetVariableValue<string>("Remote_IP");
        }

        private void GotoMainScreen()
        {
            if (ObjectUtil.IsNotNull(simFSM)) simFSM.SendEvent(_fsmBackEvent);
        }

        private void AddReplayInfoInFirstPosition(SessionInfo replayInfo)
        {
            if (!iamReady) return;

            // The widget is created from the runtime type name of the session info, which selects
            // the row element.
            HWidget widget = _guiService.CreateHUDElement(replayInfo.GetType().ToString(), MenuGrid.gameObject);
            // Sibling index 0 makes the new row the first child of the grid, above the existing
            // rows.
            widget.transform.SetSiblingIndex(0);

            widget.ParentComponent = this;
            availableReplays.Add(widget.GetComponent<HFsmPIReplays>());

            //Set the data of the button
            widget.ApplyData(replayInfo);

            MenuGrid.SetLayoutHorizontal();
            MenuGrid.SetLayoutVertical();
        }

        private void AddReplayInfo(SessionInfo replayInfo)
        {
            if (!iamReady) return;

            HWidget widget = _guiService.CreateHUDElement(replayInfo.GetType().ToString(), MenuGrid.gameObject);

            widget.ParentComponent = this;
            availableReplays.Add(widget.GetComponent<HFsmPIReplays>());

            //Set the data of the button
            widget.ApplyData(replayInfo);

            MenuGrid.SetLayoutHorizontal();
            MenuGrid.SetLayoutVertical();
        }

        public override void HideComponent()
        {
            base.HideComponent();
        }

        /// <summary>
        /// Removes the button listeners added in InitializeComponent.
        /// </summary>
        void OnDestroy()
        {
            _MenuGrid = null;

            _simReplaysDescriptor.BackButton.onClick.RemoveListener(GotoMainScreen);
            _simReplaysDescriptor.UpdateButton.onClick.RemoveListener(UpdateReplaysList);
        }
    }
}
