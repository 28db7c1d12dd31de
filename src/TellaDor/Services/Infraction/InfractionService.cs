using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services.Network.Messages;
using TellaDor.Services.SceneryService;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// The exercise's faults: owns the detectors below it, starts those the scenery's infraction
    /// filter applies, records each fault with the points the exercise gives its id, counts them by
    /// id and category, takes the points from the security or efficiency total, writes it to the
    /// data bus (Infraction) and tells the subscribers. Each fault and the points left go to the
    /// other stations, whose services record and tell them the same way: the instructor's, which
    /// detects none, hears the trainee's.
    /// </summary>
    public class InfractionService : MonoService, IInfractionService
    {
        [Inject] private IConfiguration configuration;
        [Inject] private IContextService contextService;
        [Inject] private INetworkMessageService netMessages;
        [InjectOptional] private IDataBusService dataBus;

        private readonly List<InfractionEventData> infractions = new List<InfractionEventData>();
        private readonly Dictionary<InfractionId, int> pointsById = new Dictionary<InfractionId, int>();
        private InfractionMonobehaviour[] detectors = new InfractionMonobehaviour[0];
        private Action<InfractionEventData> onAnyInfraction;
        private Action<InfractionPointsData> onInfractionPoints;
        private bool displayInfractions = true;
        private NetworkMessageID infractionMessageId;
        private NetworkMessageID pointsMessageId;

        public override event ServiceReady OnServiceReady;
#pragma warning disable 67
        public override event ServiceInitializationFailed OnServiceFailed;
#pragma warning restore 67

        public int SecurityMaxPoints { get; set; }
        public int EfficiencyMaxPoints { get; set; }
        public int SecurityCurrentPoints => SecurityMaxPoints - Points(Category.Security);
        public int EfficiencyCurrentPoints => EfficiencyMaxPoints - Points(Category.Efficiency);

        /// <summary>
        /// Loads the points of the exercise's infractions and its licence points (the security
        /// maximum) and starts the applicable detectors.
        /// </summary>
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            SecurityMaxPoints = exerciseConfiguration?.ExerciseTemplate?.TrainingManagerExercise?.TotalLicensePoints ?? 0;
            if (contextService.ExerciseInfractions != null)
                foreach (var infraction in contextService.ExerciseInfractions)
                    pointsById[(InfractionId)int.Parse(infraction.ID)] = int.Parse(infraction.Points);

            // The instructor's station detects nothing: its faults are the trainee's.
            var filter = configuration.GetSetting<BasicScenerySetting>()?.InfractionFilter;
            detectors = GetComponentsInChildren<InfractionMonobehaviour>(true)
                .Where(d => !SimMode.IsInstructorMode() && (filter == null || filter.ApplicableInfractions.Contains(d.id))).ToArray();
            foreach (var detector in detectors)
            {
                detector.OnInfraction += OnInfraction;
                detector.gameObject.SetActive(true);
                detector.Init();
            }
            InitNet();

            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        /// <summary>
        /// Faults stop being detected when the exercise ends.
        /// </summary>
        public void OnExerciseEndInScene()
        {
            foreach (var detector in detectors) detector.enabled = false;
        }

        public void FinalizeInScene()
        {
            foreach (var detector in detectors) detector.Dispose();
            detectors = new InfractionMonobehaviour[0];
            onAnyInfraction = null;
            onInfractionPoints = null;
            netMessages.UnRegisterClientMessageHandler(infractionMessageId);
            netMessages.UnRegisterClientMessageHandler(pointsMessageId);
            IsServiceReady = false;
        }

        private void InitNet()
        {
            netMessages.RegisterServerBroadcastOthers<InfractionNetMessage>(NetMessageType.INFRACTION);
            netMessages.RegisterServerBroadcastOthers<InfractionPointsNetMessage>(NetMessageType.INFRACTION_POINTS);
            infractionMessageId = netMessages.RegisterClientMessageHandler<InfractionNetMessage>(NetMessageType.INFRACTION, OnNetInfraction);
            pointsMessageId = netMessages.RegisterClientMessageHandler<InfractionPointsNetMessage>(NetMessageType.INFRACTION_POINTS, OnNetInfractionPoints);
        }

        private void OnInfraction(InfractionEventData infraction)
        {
            pointsById.TryGetValue(infraction.Id, out int points);
            infraction.Points = points;
            AddInfraction(infraction);
            SetInfractionPoints(new InfractionPointsData(SecurityCurrentPoints, EfficiencyCurrentPoints));

            var message = new InfractionNetMessage();
            message.AddData((int)infraction.Id, (int)infraction.Category, infraction.LocutionKey, infraction.Time, infraction.Points);
            netMessages.ClientSendMessageToServer(NetMessageType.INFRACTION, message);
            netMessages.ClientSendMessageToServer(NetMessageType.INFRACTION_POINTS, new InfractionPointsNetMessage(SecurityCurrentPoints, EfficiencyCurrentPoints));
        }

        /// <summary>
        /// Records a fault with the points it costs and tells the subscribers; a replay and the
        /// instructor's station hand over the recorded or received faults this way.
        /// </summary>
        public void AddInfraction(InfractionEventData infraction)
        {
            infractions.Add(infraction);
            Debug.Log("Infraction " + infraction);
            dataBus?.Write(DataBusKey.Infraction, infraction);
            onAnyInfraction?.Invoke(infraction);
        }

        private void OnNetInfraction(BaseNetMessage message)
        {
            var data = ((InfractionNetMessage)message).Data;
            var id = (InfractionId)data.infractionId;
            AddInfraction(new InfractionEventData(id, (Category)data.categoryId, Count(id) + 1, data.locution, data.time, data.points));
        }

        private void OnNetInfractionPoints(BaseNetMessage message)
        {
            var points = (InfractionPointsNetMessage)message;
            SetInfractionPoints(new InfractionPointsData(points.SecurityPoints, points.EfficiencyPoints));
        }

        /// <summary>
        /// Tells the points subscribers the points left; a replay plays the recorded ones this way.
        /// </summary>
        public void SetInfractionPoints(InfractionPointsData points)
        {
            onInfractionPoints?.Invoke(points);
        }

        private int Points(Category category) => infractions.Where(i => i.Category == category).Sum(i => i.Points);

        public int Count(Category category) => infractions.Count(i => i.Category == category);

        public int Count(InfractionId id) => infractions.Count(i => i.Id == id);

        public void SubscribeAnyInfraction(Action<InfractionEventData> callback) => onAnyInfraction += callback;

        public void UnSubscribeAnyInfraction(Action<InfractionEventData> callback) => onAnyInfraction -= callback;

        public void SubscribeInfractionPoints(Action<InfractionPointsData> OnInfractionPoints) => onInfractionPoints += OnInfractionPoints;

        public void UnSubscribeInfractionPoints(Action<InfractionPointsData> OnInfractionPoints) => onInfractionPoints -= OnInfractionPoints;

        public void SetDisplayInfractions(bool display) => displayInfractions = display;

        public bool GetDisplayInfractions() => displayInfractions;

        public List<InfractionEventData> GetInfractionList() => new List<InfractionEventData>(infractions);
    }
}
