using RouteCreator;
using TellaDor.HUD;
using TellaDor.Services.Locutions;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// Guides the user's vehicle along its route, one point after another: as the vehicle comes
    /// within AnnounceDistance of the next point, the driver is told what to do there (turn left or
    /// right, go straight on, or that the route ends there), and once it is within ReachDistance
    /// the point is passed; passing the last point completes the route. After a spawn the next
    /// point is the end of the route's segment nearest to the vehicle.
    /// </summary>
    public class InstructionsManager
    {
        public const float AnnounceDistance = 30f;
        public const float ReachDistance = 5f;

        /// <summary>
        /// A point where the route turns by more degrees than this is announced as a turn.
        /// </summary>
        public const float TurnAngle = 30f;

        private readonly Route route;
        private readonly IVehicleService vehicleService;
        private readonly IVehicleTransform userTransform;
        private readonly IGlobalLocutionService locutionService;
        private readonly IGUIService guiService;
        private readonly ILocalizationService localizationService;
        private int next;
        private bool announced;
        private bool completed;

        public InstructionsManager(Route route, IVehicleService vehicleService, IVehicleTransform userTransform, IGlobalLocutionService locutionService,
            IGUIService guiService, ILocalizationService localizationService)
        {
            this.route = route;
            this.vehicleService = vehicleService;
            this.userTransform = userTransform;
            this.locutionService = locutionService;
            this.guiService = guiService;
            this.localizationService = localizationService;
            vehicleService.OnCompletedSpawn += FindNextPoint;
            FindNextPoint();
            Debug.Log("Route " + route.Name + ": " + route.Points.Count + " points from " + route[0].position + " to " + route[route.Points.Count - 1].position + ", next point " + next);
        }

        public void Update()
        {
            if (completed) return;
            Vector3 position = userTransform.Position;
            Vector3 point = route[next].position;
            float distance = Vector3.Distance(new Vector3(position.x, 0f, position.z), new Vector3(point.x, 0f, point.z));
            if (!announced && distance <= AnnounceDistance)
            {
                announced = true;
                Show(localizationService.Get(Instruction(next)) + " " + Mathf.RoundToInt(distance) + " m");
            }
            if (distance > ReachDistance) return;

            Debug.Log("Route " + route.Name + ": point " + next + " passed at " + position);
            announced = false;
            if (++next < route.Points.Count) return;
            completed = true;
            Show(localizationService.Get("tm_route_completed"));
        }

        public void Finish()
        {
            vehicleService.OnCompletedSpawn -= FindNextPoint;
            locutionService.Stop();
        }

        private void FindNextPoint()
        {
            if (completed) return;
            route.DistanceTo(userTransform.Position, out Vector3 nearest, out int segment);
            next = Mathf.Min(segment + 1, route.Points.Count - 1);
            announced = false;
        }

        /// <summary>
        /// What the driver does at the route's point: the key of its text.
        /// </summary>
        private string Instruction(int index)
        {
            if (index == route.Points.Count - 1) return "tm_route_end";
            Vector3 from = route[index].position - route[index - 1].position;
            Vector3 to = route[index + 1].position - route[index].position;
            float turn = Vector3.SignedAngle(new Vector3(from.x, 0f, from.z), new Vector3(to.x, 0f, to.z), Vector3.up);
            return turn > TurnAngle ? "tm_route_turn_right" : turn < -TurnAngle ? "tm_route_turn_left" : "tm_route_straight_on";
        }

        private void Show(string text)
        {
            guiService.ShowMessage(new IndicationMessageData(text, string.Empty));
        }
    }
}
