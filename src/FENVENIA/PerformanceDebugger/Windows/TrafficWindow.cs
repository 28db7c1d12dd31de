/*
 * Gives debug controls that trigger traffic events through the injected ITrafficService: a spawn
 * button for each crossing entity type, accident, broken car and ambulance buttons, four preset
 * intensity levels, and an on-demand Golf. The Golf is spawned by a coroutine run through
 * ICoroutineService, which stores the spawned vehicle in the shared CoroutineResult. Once that
 * result is set, a remove button releases the vehicle and clears it. The sections are drawn in a
 * fixed order inside one scroll view.
 */
using UnityEngine;
using Zenject;
using TellaDor.Services;


namespace FENVENIA.PerformanceDebugger.Windows
{
    public class TrafficWindow : BaseWindow
    {
        [Inject]
        private ITrafficService trafficService;

        [Inject]
        private ICoroutineService coroutineService;

        private Vector2 scroll = Vector2.zero;

        protected override Vector2 WindowSize() => new Vector2(250, 400);

        /// <summary>
        /// Holds the last Golf spawned from this window. DoStart must run before PrintWindow, or
        /// the result check in PrintOnDemand dereferences null.
        /// </summary>
        private CoroutineResult<TSTrafficAI> car;
        protected override void DoStart()
        {
            car = new CoroutineResult<TSTrafficAI>();
        }

        protected override void PrintWindow()
        {
            scroll = GUILayout.BeginScrollView(scroll);
            PrintCrossing();
            PrintAccidentAndBrokenCar();
            PrintEmergency();
            PrintIntensities();
            PrintOnDemand();
            GUILayout.EndScrollView();
        }

        private void PrintOnDemand()
        {
            if (GUILayout.Button("Golf"))
            {
                // The spawn runs as a coroutine, so the remove button appears only on a repaint
                // after the coroutine has set car.result.
                coroutineService.StartCoroutine(this, trafficService.SpawnTrafficEntity(VehicleFactory.TrafficVehicleInfo.Id.Golf, 1, car));
            }

            if(car.result != null)
            if (GUILayout.Button("Remove Golf"))
            {
                trafficService.ReleaseTrafficEntity(car.result);
                // Cleared so the remove button hides and the same vehicle is not handed to
                // ReleaseTrafficEntity again.
                car.result = null;
            }
        }

        private void PrintCrossing()
        {
            foreach (var type in EnumUtils.GetValues<TCrossingEntityType>())
            {
                GUILayout.BeginHorizontal();

                if (GUILayout.Button(type.ToString()))
                    trafficService.SpawnCrossingEntityByDifficulty(type, TDifficulty.Medium);

                GUILayout.EndHorizontal();
            }
        }

        private void PrintAccidentAndBrokenCar()
        {
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Accident"))
                trafficService.SpawnAccidentByDifficulty(TDifficulty.Medium);

            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Broken Car"))
                trafficService.SpawnBrokenCarByDifficulty(TDifficulty.Medium);

            GUILayout.EndHorizontal();
        }

        private void PrintEmergency()
        {
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Emergency"))
                trafficService.SpawnVehicleByDistance(VehicleFactory.TrafficVehicleInfo.Id.Ambulance, 50, true);

            GUILayout.EndHorizontal();
        }

        private void PrintIntensities()
        {
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Intensity: None"))
                trafficService.TrafficIntensity = 0;
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Intensity: Low"))
                trafficService.TrafficIntensity = 0.33f;
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Intensity: Mid"))
                trafficService.TrafficIntensity = 0.66f;
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Intensity: High"))
                trafficService.TrafficIntensity = 1f;
            GUILayout.EndHorizontal();
        }
    }
}
