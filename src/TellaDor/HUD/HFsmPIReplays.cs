/*
 * Shows one remote replay session as a list row and, on its button, downloads that session's
 * replay and telemetry and sends Connect to the simulator FSM. ApplyData or RefreshData store the
 * SessionInfo and fill the labels; Start wires the button and refills them, so a session must be
 * applied before Start runs.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TellaDor.Services;
using UnityEngine.SceneManagement;
using TellaDor.Configuration;

namespace TellaDor.HUD
{
    public class HFsmPIReplays : HWidget
    {
        public string fsmEvent;

        FsmFactory _playmakerFSMGameObject;
        IRemoteFileService _remoteFileService;
        IContextService _contextService;
        IConfiguration _configuration;
        ParamDB _paramDB;
        protected PlayMakerFSM simFSM;
        public Text dateText;
        public Text hourText;
        public Text studentNameText;
        public Text sceneText;
        public Text vehicleText;
        public Button loadReplayButton;
        public Image backgroundImage;
        /// <summary>
        /// Set only through ApplyData or RefreshData, and must be set before LoadFields runs.
        /// </summary>
        public SessionInfo _SessionInfo { get; private set; }


        [Inject]
        void Initialize(IRemoteFileService remoteFileService, IContextService contextService
            , FsmFactory playmakerFSMGameObject, IConfiguration configuration)
        {
            _playmakerFSMGameObject = playmakerFSMGameObject;
            _remoteFileService = remoteFileService;
            _contextService = contextService;
            _configuration = configuration;
            GameObject playMakerFSM = _playmakerFSMGameObject.GetSimulatorFsm();
            simFSM = playMakerFSM.GetComponent<PlayMakerFSM>();
            _paramDB = _configuration.OriginalSimParametersDB;
        }

        void Start()
        {
            loadReplayButton.onClick.AddListener(LoadReplay);
            LoadFields();
        }

        void LoadFields()
        {
            dateText.text = _SessionInfo.Date;
            hourText.text = _SessionInfo.Hour;
            studentNameText.text = _SessionInfo.StudentName;

            string scenery = string.Empty;
            string vehicleType = string.Empty;

            // "-" marks an unset value and leaves the label empty; any other code must match a
            // value of the SCENARIO parameter, because First throws InvalidOperationException when
            // none does.
            if (!_SessionInfo.Scenery.Equals("-"))
                scenery = _paramDB.GetParamByID("SCENARIO").Values.First(x => x.Value.Equals(_SessionInfo.Scenery)).Title;
            if (!_SessionInfo.Vehicle.Equals("-"))
                vehicleType = _paramDB.GetParamByID("VEHICLE_TYPE").Values.First(x => x.Value.Equals(_SessionInfo.Vehicle)).Title;

            sceneText.text = _localization.Get(scenery);
            vehicleText.text = _localization.Get(vehicleType);

            // Alternates row shading: rows 0, 2 and 4 get the default row colour, while odd rows
            // get white.
            if (_SessionInfo.RowIndex % 2 == 0)
                backgroundImage.color = HUDDefaultConstants.BackgroundColorRow;
            else
                backgroundImage.color = Color.white;
        }

        void LoadReplay()
        {
            // Remote_IP must already be in the context; HFsmPISessionButton stores it when a
            // session row's buttons are pressed.
            Services.RemoteFile.RemoteFileDownloadPaths remoteFilePaths = _remoteFileService.DownloadRemoteReplay(_contextService.GetVariableValue<string>("Remote_IP"), _SessionInfo.SessionId);
            _contextService.SetVariableValue<string>("ReplayFilePath", remoteFilePaths.ReplayPath);
            _contextService.SetVariableValue<string>("TelemetryFilePath", remoteFilePaths.TelemetryPath);
            // Fetches the simulator FSM again and sends Connect only after both paths are in the
            // context.
            _playmakerFSMGameObject.GetSimulatorFsm().GetComponent<PlayMakerFSM>().SendEvent("Connect");
        }

        public override void ApplyData(object data)
        {
            // A value of another type throws InvalidCastException here; null is accepted and
            // leaves the row unfilled.
            _SessionInfo = (SessionInfo)data;
            if (_SessionInfo == null)
                return;

            LoadFields();
        }

        public override void RefreshData(object data)
        {
            // Unlike ApplyData, other types and null are ignored, since the is test fails for
            // null.
            if (!(data is SessionInfo))
                return;

            _SessionInfo = (SessionInfo)data;

            LoadFields();
        }
    }
}
