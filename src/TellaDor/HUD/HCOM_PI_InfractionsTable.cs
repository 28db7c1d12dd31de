/*
 * Builds the scrolling list of infraction rows and the security and efficiency point counters. In
 * replay mode it fills the list once from the service's stored infractions, in order. In live mode
 * it subscribes and puts each new row at the top, so the newest row comes first. The points
 * subscription is active in both modes. OnDestroy repeats the same replay-mode check so that it
 * unsubscribes from exactly what InitializeComponent subscribed to.
 */
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using Zenject;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HCOM_PI_InfractionsTable : AbstractHComponent
    {
        private HDES_PI_InfractionsTable _descriptor;

        /// <summary>
        /// Read once at initialization. A value of zero or less hides that category's label and
        /// makes OnInfractionPoints ignore it.
        /// </summary>
        private int _maxEfficiencyPoints;
        private int _maxSecurityPoints;
        
        [Inject] private IInfractionService _infractionService;
        [Inject] private IContextService _contextService;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            _descriptor = (HDES_PI_InfractionsTable)descriptor;
            SetInitialValues();
            
            if (hln.IsReplayMode())
                InitializeInfractionList();
            else
                _infractionService.SubscribeAnyInfraction(OnInfraction);

            _infractionService.SubscribeInfractionPoints(OnInfractionPoints);
        }

        private void InitializeInfractionList()
        {
            var infractionList = _infractionService.GetInfractionList();
            // Rows are appended in list order. Live rows, unlike these, are moved to the top.
            foreach (var infraction in infractionList)
                OnInfractionReplay(infraction);
        }

        private void SetInitialValues()
        {
            _maxEfficiencyPoints = _infractionService.EfficiencyMaxPoints;
            _maxSecurityPoints = _infractionService.SecurityMaxPoints;
        }

        public override void ShowComponent(object screenData)
        {
            // Counters start full, for example "20/20", until OnInfractionPoints reports lower
            // values.
            if(_maxSecurityPoints > 0)
            {
               _descriptor.securityPointsText.text = "SECURITY POINTS";
               _descriptor.securitypoints.text = _maxSecurityPoints + "/" + _maxSecurityPoints;
            }
            else
            {
                // Only the label object is deactivated; the value text is left untouched.
                _descriptor.securityPointsText.gameObject.SetActive(false);
            }

            if(_maxEfficiencyPoints > 0)
            {
                _descriptor.efficiencyPointsText.text = "EFFICIENCY POINTS";
                _descriptor.efficiencyPoints.text = _maxEfficiencyPoints + "/" + _maxEfficiencyPoints;
            }
            else
            {
                _descriptor.efficiencyPointsText.gameObject.SetActive(false);
            }
        }
        
        private void OnInfractionPoints(InfractionPointsData infractionPointsData)
        {
            if(_maxSecurityPoints > 0)
                _descriptor.securitypoints.text = infractionPointsData.CurrentSecurityPoints + "/" + _maxSecurityPoints;
            
            if(_maxEfficiencyPoints > 0)
                _descriptor.efficiencyPoints.text = infractionPointsData.CurrentEfficiencyPoints + "/" + _maxEfficiencyPoints;
        }

        private void OnInfraction(InfractionEventData infractionEventData)
        {
            var infractionRowGo = CreateInfractionButton();
            // Moving the row to first position keeps the most recent infraction at the top of the
            // list.
            infractionRowGo.transform.SetAsFirstSibling();
            InfractionInitialize(infractionEventData, infractionRowGo);
        }

        private void OnInfractionReplay(InfractionEventData infractionEventData)
        {
            var infractionRowGo = CreateInfractionButton();
            InfractionInitialize(infractionEventData, infractionRowGo);
        }

        /// <summary>
        /// Creates infraction row button row
        /// </summary>
        private GameObject CreateInfractionButton()
        {
            // Instantiating through the Zenject container injects the new row's fields, including
            // the row's optional replay service.
            var infractionRowGo = _container.InstantiatePrefab(_descriptor.infractionsTextGO);
            infractionRowGo.transform.SetParent(_descriptor.scrollViewContent.transform);
            return infractionRowGo;
        }

        private void InfractionInitialize(InfractionEventData infractionEventData, GameObject infractionRowGo)
        {
            LoadDescriptorsToComponents(infractionRowGo);

            // The prefab must carry an HCOM_PI_InfractionRowButton, or the Initialize call fails
            // on a null component.
            var infractionRowButton = infractionRowGo.GetComponent<HCOM_PI_InfractionRowButton>();
            infractionRowButton.Initialize(infractionEventData);
        }

        private void OnDestroy()
        {
            if(!hln.IsReplayMode())
                _infractionService.UnSubscribeAnyInfraction(OnInfraction);

            _infractionService.UnSubscribeInfractionPoints(OnInfractionPoints);
        }
    }
}
