using System;
using System.Collections.Generic;

namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// The exercise's faults: counted by category and id, heard as they happen, with the
    /// security and efficiency points they cost.
    /// </summary>
    public interface IInfractionService : ISceneService
    {
        int SecurityMaxPoints { get; set; }
        int EfficiencyMaxPoints { get; set; }
        int SecurityCurrentPoints { get; }
        int EfficiencyCurrentPoints { get; }
        int Count(Category category);
        int Count(InfractionId id);
        void SubscribeAnyInfraction(Action<InfractionEventData> callback);
        void UnSubscribeAnyInfraction(Action<InfractionEventData> callback);
        void SubscribeInfractionPoints(Action<InfractionPointsData> OnInfractionPoints);
        void UnSubscribeInfractionPoints(Action<InfractionPointsData> OnInfractionPoints);
        void SetDisplayInfractions(bool display);
        bool GetDisplayInfractions();
        List<InfractionEventData> GetInfractionList();
    }
}
