using System;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;

namespace Perception.Sensor
{
    [System.Serializable]
    public class ParkingSensor : SensorBase
    {
        /// <summary>
        /// Indica a cuantos metros es capaz de detectar las vallas o objetos
        /// </summary>
        [Range(0, 15)] public float distance = 3f;

        /// <summary>
        /// LayerMask con el que se aplica la detección del boxcast
        /// </summary>
        public LayerMask layerMask = 0;

        /// Punto inicial del cuadrado del boxcast.
        private Vector3 localBackPoint;
        private Vector3 offsetLocalBackPoint = Vector3.zero;
        private Vector3 boxcastSize;
        private Vector3 boxcastHalfExtends; 
        
        /// <summary>
        /// Resolución en metros para comparar si los objetos detectados por la izquierda y la derecha están a distinta distancia. 
        /// Esto se hace para detectar objetos en los lados de la marcha atrás del vehiculo, aunque la mayoría de veces devolverá
        /// falso por la precisión de los metros decimales.
        /// </summary>
        [Range(0, 1)] public float leftRightDiffResolution;
        
        /// <summary>
        /// Comparador de la distancia de los objetos encontrados hospedados a la izquierda y derecha del vehículo.
        /// Indica si los objetos están más cerca a la izquierda(-) o a la derecha(+).
        /// </summary>
        [HideInInspector] public int leftRightComparer;
        
        /// <summary>
        /// Indica si el sensor esta activo para sacar los datos
        /// </summary>
        [HideInInspector] public bool isActivated;
        
        /// <summary>
        /// Distancia minima a la que se encuentra un obejto a la izquierda del boxcast, teniendo en cuenta el rotado y el trailer
        /// </summary>
        [HideInInspector] public float minDistanceLeft;

        /// <summary>
        /// Distancia mínima a la que se encuentra un objeto a la derecha del boxcast, teniendo en cuenta el rotad y el trailer
        /// </summary>
        [HideInInspector] public float minDistanceRight;

        /// <summary>
        /// Distancia minima a la que se encuentra un objeto
        /// </summary>
        [HideInInspector] public float minDistance;

        /// <summary>
        /// Bool de detección en los 2 raycast
        /// </summary>
        [HideInInspector] public bool isEntity;

        /// <summary>
        /// Distanicia normalizada
        /// </summary>
        [HideInInspector] public float relativeDistance;
        /// <summary>
        /// Referencia a motorVehicle
        /// </summary>
        private IVehicleService vehicleService;
        private IVehicle motorVehicle;
        private IGearbox gearbox;
        private IEngine engine;
        
        /// <summary>
        /// Referencias del vahículo que pasa por la zona de trigger.
        /// </summary>
        [HideInInspector] public Transform lastVehicle;
        
        /// <summary>
        /// Arrays para guardar los resultados del cast
        /// </summary>
        private RaycastHit[] results = new RaycastHit[5];
        
        /// <summary>
        /// Detección de activación o desactivación de park
        /// </summary>
        private FilteredSignalEdge activationAnalysis;

        /// <summary>
        /// Evento de activacion o desactivación de parking
        /// </summary>
        public event Action<bool> onActivation;

        #region Public methods
        public void Init(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
            
            // Activation is passed through an edge filter so that onActivation fires on
            // transitions, not every frame.
            activationAnalysis = new FilteredSignalEdge(0.1f, 0.1f);
        }

        private void OnVehicleReady()
        {
            motorVehicle = vehicleService.MainVehicle.Dynamics;
            var lastUserVehicle = vehicleService.LastVehicle;
            gearbox = motorVehicle.GetInteriorComponent<IGearbox>();
            engine = motorVehicle.GetInteriorComponent<IEngine>();
            
            lastVehicle = lastUserVehicle.Dynamics.VehicleTransform.Transform;
            // The box is sized once, when the vehicle becomes ready. Later changes to distance or
            // the offset do not resize it.
            CalculateLocalBackPointAndSize(lastUserVehicle.Dynamics.VehicleSizeQuery);
        }

        private void CalculateLocalBackPointAndSize(IVehicleSizeQuery vehicleSize)
        {
            localBackPoint = vehicleSize.LocalBackPosition;
            localBackPoint += offsetLocalBackPoint;
            // For example, a 2.5 x 3 x 8 vehicle with distance 3 gives half extents of 1.25, 1.5
            // and 0.09, which is a thin slab swept backwards over distance.
            boxcastSize = vehicleSize.Size;
            /// no se por qué da pequeño en alto...
            boxcastSize.z = distance;
            boxcastHalfExtends = boxcastSize / 2;
            /// y pequeño en profundidad
            boxcastHalfExtends.z = 0.09f;
        }

        public override void Update()
        {
            if (!enabled) return;

            // The sensor is active only in reverse gear with the engine running.
            isActivated = CalculateActivated();
            if (isActivated)
            {
                BoxCast();
                // Outside reverse, the distance fields and the comparer keep the values from the
                // last active frame.
                leftRightComparer = MathUtils.ComparerWithResolution(minDistanceLeft, minDistanceRight, leftRightDiffResolution);
            }

            // This runs even when inactive, so the falling edge that fires onActivation(false) is
            // still detected.
            CalculateActivationAnalysis();
        }

        #endregion
        
        
        /// <summary>
        /// Calcula las detecciones de los dos boxcast en los lados de la parte trasera del vehiculo
        /// </summary>
        private void BoxCast()
        {
            var forward = -lastVehicle.forward;
            var center = lastVehicle.TransformPoint(localBackPoint);
            var rotation = lastVehicle.rotation;
            // Only up to 5 hits are stored, and any hits beyond that are dropped. Trigger
            // colliders are ignored.
            var hitCount = Physics.BoxCastNonAlloc(center, boxcastHalfExtends, forward, results, rotation, distance, layerMask, QueryTriggerInteraction.Ignore);
            // Both sides start at infinity, so a side with no hit keeps infinity.
            minDistanceLeft = Single.PositiveInfinity;
            minDistanceRight = Single.PositiveInfinity;
            
            for (var i = 0; i < hitCount; i++)
            {
                RaycastHit hit = results[i];

                // A hit's side is chosen by its local x in the vehicle frame. A hit at exactly x =
                // 0 counts as right.
                if (lastVehicle.InverseTransformPoint(hit.point).x >= 0)
                {
                    if (hit.distance < minDistanceRight)
                        minDistanceRight = hit.distance;
                }
                else if(hit.distance < minDistanceLeft)
                    minDistanceLeft = hit.distance;
            }

            //calcula la menor distancia detectada por ambos boxcast
            minDistance = minDistanceLeft < minDistanceRight ? minDistanceLeft : minDistanceRight;
            /// por si no hay nadie
            isEntity = minDistance < Single.PositiveInfinity;
            // la distancia normalizada por si en el futuro se necesita.
            relativeDistance = minDistance / distance;
        }
        
        /// <summary>
        /// Genera un evento de activación o desactivación del park sensor dependiendo de si en la entrada al menu de harwdare hay un isUse de ese sensor
        /// </summary>
        private void CalculateActivationAnalysis()
        {
            activationAnalysis.Update(isActivated);

            if (activationAnalysis.HighPulse)
            {
                if(onActivation != null)
                    onActivation(true);
            }
            else if (activationAnalysis.LowPulse)
            {
                if(onActivation != null)  
                    onActivation(false);
            }
        }

        private bool CalculateActivated()
        {
            // The null check covers frames before the vehicle is ready. Gear values below zero
            // mean reverse.
            return motorVehicle != null && gearbox.Gear() < 0 && engine.IsWorking();
        }

        public override void FinalizeInScene()
        {
            
        }
    }
}
