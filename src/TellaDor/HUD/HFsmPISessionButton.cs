/*
 * Shows one simulator on the network as a list row with its serial number, address, student name
 * and status. ApplyData or RefreshData store the SimulatorNetSession and fill the row; Start wires
 * the connect and replay buttons and refills it. Both buttons put the simulator's address and
 * serial number into the context; connect then sends fsmEvent to the simulator FSM, while replay
 * sends Replay.
 */
using UnityEngine;
using Zenject;
using TellaDor.Services;
using TellaDor.Services.Impl;
using UnityEngine.UI;
using UnityEngine.Events;

namespace TellaDor.HUD
{
	public class HFsmPISessionButton : HWidget
	{
		public string fsmEvent;

		[Inject]
		FsmFactory playmakerFSMGameObject;

		[Inject]
		INetworkService networkService;

		[Inject]
		IContextService _contextService;

		protected PlayMakerFSM simFSM;
		public Text stateText;
		public Text serialNumberText;
		public Text ipText;
		public Text userNameText;
		public Button conectButton;
		public Button loadReplayButton;
		public Image activeStatusImage;
		public Image deactiveStatusImage;
		public Image backgroundImage;

        [SerializeField]
        protected ButtonDescriptionInfo buttonDescriptionData;
        public SimulatorNetSession SimulatorNetSession { get; private set; }


		[Inject]
		protected void Initialize()
		{
			GameObject playMakerFSM = playmakerFSMGameObject.GetSimulatorFsm();
			simFSM = playMakerFSM.GetComponent<PlayMakerFSM>();
		}

		void Start()
		{
			conectButton.onClick.AddListener(ConectToPI);
			loadReplayButton.onClick.AddListener(LoadReplay);
			LoadTextFields();
		}

		void LoadTextFields()
		{
			serialNumberText.text = SimulatorNetSession.SerialNumber;
			ipText.text = SimulatorNetSession.Address;
			userNameText.text = SimulatorNetSession.Student.Name;

			// Status is a string compared with the name of SimulatorStatus.Simulation; only that
			// state shows the active image and allows connecting, and any other string shows the
			// inactive state.
			if (SimulatorNetSession.Status.Equals(SimulatorStatus.Simulation.ToString()))
			{
				stateText.text = _localization.Get("Locution_0830");
				activeStatusImage.gameObject.SetActive(true);
				deactiveStatusImage.gameObject.SetActive(false);
				conectButton.interactable = true;
			}
			else
			{
				stateText.text = _localization.Get("Locution_0836");
				activeStatusImage.gameObject.SetActive(false);
				deactiveStatusImage.gameObject.SetActive(true);
				conectButton.interactable = false;
			}

			// Rows with an even RowIndex get the default row colour, while odd ones get white.
			if (SimulatorNetSession.RowIndex % 2 == 0)
				backgroundImage.color = HUDDefaultConstants.BackgroundColorRow;
			else
				backgroundImage.color = Color.white;
		}

		void ConectToPI()
		{
			_contextService.SetVariableValue<string>("Remote_IP", SimulatorNetSession.Address);
			_contextService.SetVariableValue<string>("Remote_Serial_Number", SimulatorNetSession.SerialNumber);
			// Sets the network service's target to this simulator's address and port before the
			// FSM event is sent.
			networkService.SetSimulationAddress(SimulatorNetSession.Address, SimulatorNetSession.Port);
			if (ObjectUtil.IsNotNull(simFSM))
				simFSM.SendEvent(fsmEvent);
		}

		void LoadReplay()
		{
			_contextService.SetVariableValue<string>("Remote_IP", SimulatorNetSession.Address);
			_contextService.SetVariableValue<string>("Remote_Serial_Number", SimulatorNetSession.SerialNumber);
			playmakerFSMGameObject.GetSimulatorFsm().GetComponent<PlayMakerFSM>().SendEvent("Replay");
		}

		public override void ApplyData(object data)
		{
			// Throws InvalidCastException for other types; null returns early with no row filled.
			SimulatorNetSession = (SimulatorNetSession)data;
			if (SimulatorNetSession == null)
				return;
            // Each applied session starts from a fresh ButtonDescriptionInfo, replacing any
            // Inspector value.
            buttonDescriptionData = new ButtonDescriptionInfo();
			LoadTextFields();
		}

		public override void RefreshData(object data)
		{
			// Other types and null are ignored, and buttonDescriptionData is kept as is.
			if (!(data is SimulatorNetSession))
				return;

			SimulatorNetSession = (SimulatorNetSession)data;

			LoadTextFields();
		}
	}
}
