using RouteCreator;
using TellaDor.HUD;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// Keeps the user's vehicle on its route: once the vehicle is farther than MaxDistance from the
    /// route's line, a popup tells the driver it left the route, and when the popup closes the
    /// vehicle is put back, stopped: at the exercise's enabled spawn point nearest to where it left
    /// the route, or, in an exercise without one, on the route where it left it, facing along it.
    /// A vehicle that goes on past the route's last point has driven it to its end: it is no
    /// longer watched.
    /// </summary>
    public class OutOfRouteManager
    {
        /// <summary>
        /// How far from the route's line the vehicle may go, in metres: its lane and the next.
        /// </summary>
        public const float MaxDistance = 5f;

        /// <summary>
        /// How long the popup shows before the vehicle is put back, in seconds.
        /// </summary>
        public const float PopupSeconds = 4f;

        private readonly Route route;
        private readonly IVehicleTransform userTransform;
        private readonly IVehicleSpawnerService vehicleSpawner;
        private readonly global::TrainingManager.TmExercise exercise;
        private readonly IGUIService guiService;
        private readonly ICoroutineService coroutineService;
        private readonly PopUpData popup;
        private bool outOfRoute;
        private bool finished;

        public OutOfRouteManager(Route route, IVehicleTransform userTransform, IVehicleSpawnerService vehicleSpawner, global::TrainingManager.TmExercise exercise,
            IGUIService guiService, ILocalizationService localizationService, ICoroutineService coroutineService)
        {
            this.route = route;
            this.userTransform = userTransform;
            this.vehicleSpawner = vehicleSpawner;
            this.exercise = exercise;
            this.guiService = guiService;
            this.coroutineService = coroutineService;
            popup = ScriptableObject.CreateInstance<PopUpData>();
            popup.title = localizationService.Get("tm_out_of_route_title");
            popup.message = localizationService.Get("tm_out_of_route");
            popup.autoClose = true;
            popup.closeAt = PopupSeconds;
            popup.hideScreenOnShow = false;
        }

        public void Update()
        {
            if (outOfRoute || finished) return;
            float distance = route.DistanceTo(userTransform.Position, out Vector3 nearest, out int segment);
            if (PastTheEnd(userTransform.Position, segment))
            {
                finished = true;
                return;
            }
            if (distance <= MaxDistance) return;

            outOfRoute = true;
            Debug.Log("Route " + route.Name + ": out of the route at " + userTransform.Position + ", " + distance.ToString("0.0") + " m from it");
            guiService.ShowPopup(popup, "DefaultBlockSmallPopupPrefab", POPUP_CLOSE_MODE.LAST);
            Quaternion along = segment + 1 < route.Points.Count ? Quaternion.LookRotation(route[segment + 1].position - route[segment].position) : route.InitialRotation();
            coroutineService.CallDelayed(PopupSeconds, () => PutBack(nearest, along));
        }

        private bool PastTheEnd(Vector3 position, int segment)
        {
            int last = route.Points.Count - 1;
            if (last < 1 || segment != last - 1) return false;
            Vector3 end = route[last].position;
            Vector3 ahead = position - end;
            Vector3 along = end - route[last - 1].position;
            return ahead.x * along.x + ahead.z * along.z > 0f;
        }

        private void PutBack(Vector3 left, Quaternion along)
        {
            global::TrainingManager.TMSpawnPoint spawnPoint = null;
            foreach (var candidate in exercise.SpawnPoints)
                if (candidate.Enabled && (spawnPoint == null || Vector3.Distance(candidate.Position, left) < Vector3.Distance(spawnPoint.Position, left)))
                    spawnPoint = candidate;
            if (spawnPoint != null)
                vehicleSpawner.RequestSpawnAt(spawnPoint.Position, Quaternion.Euler(spawnPoint.Angle));
            else
                vehicleSpawner.RequestSpawnAt(left, along);
            outOfRoute = false;
        }
    }
}
