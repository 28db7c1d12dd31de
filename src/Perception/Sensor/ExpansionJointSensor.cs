using Rewired;
using VehicleDynamics;
using VehiclePhysics;
using System;
using System.Collections.Generic;
using System.Linq;
using Perception.Stimulus;
using UnityEngine;
using Input = UnityEngine.Input;

namespace Perception.Sensor
{
    /// <summary>
    /// Sensor para juntas de dilatacion
    /// </summary>
    [Serializable]
    public class ExpansionJointSensor : SensorBase
    {
        /// <summary>
        /// Distancia maxima en la que se encuentra una junta de dilatacion
        /// </summary>
        [Range(0.1f, 5.0f)] public float maxDistance;
        
        /// <summary>
        /// Diccionario de observables de las juntas de dilatacion detectadas
        /// </summary>
        private Dictionary<GameObject, RigidBodyObservable> _expasionJointObservables;
        /// <summary>
        /// Lista de los objetos en contacto con las juntas de dilatacion
        /// </summary>
        private List<GameObject> _expasionJointInContact;

        private IVehicleService vehicleService;

        /// <summary>
        /// Nombre del material fisico de la junta de dilatacion
        /// </summary>
        private string expansionJointPhysicMaterialName;

        /// <summary>
        /// Diciionario que guarda la posicion de cada rueda del vehiculo
        /// </summary>
        private Dictionary<VehiclePhysics.VehicleBase.WheelState, Vector3> wheelPosition;
        /// <summary>
        /// Distancia maxima a la que se puede lanzar un rayo para detectar la junta de dilatacion
        /// </summary>
        private float maxRaycastDistance;
        private int groundLayerMask;
        /// <summary>
        /// Vector auxiliar para la direccion de la rueda
        /// </summary>
        private Vector3 wheelDisplacement;

        /// <summary>
        /// Indica si el vehiculo esta en un area de junta de dilatacion
        /// </summary>
        private bool expansionJointInArea;
        /// <summary>
        /// Indica si una de las ruedas del vehiculo esta en una junta de dilatacion
        /// </summary>
        private bool expansionJointWheelContactDetected;

        /// <summary>
        /// Diccionario que guarda si cada rueda del vehiculo esta en una junta de dilatacion
        /// </summary>
        private Dictionary<VehiclePhysics.VehicleBase.WheelState, bool> isWheelInExpansionJoint;

        /// <summary>
        /// Indica si se ha detectado contacto con una junta de dilatacion
        /// </summary>
        [HideInInspector] public bool ExpasionJointDetected => _expasionJointInContact.Count > 0;
        
        #region Events
        
        /// <summary>
        /// Evento que se activa al entrar o salir las ruedas de una junta de dilatacion
        /// </summary>
        public event Action<bool> OnActivation;
        
        #endregion


        #region properties
        
        private IEnumerable<SightStimulus> EntitiesDetected { get; set; }

        #endregion

        /// <summary>
        /// Método de inicializacion
        /// </summary>
        /// <param name="entitiesDetected">Estimulos detecados por el sensor de sightronic</param>
        public void Init(IEnumerable<SightStimulus> entitiesDetected, IVehicleService vehicleService)
        {
            _expasionJointObservables = new Dictionary<GameObject, RigidBodyObservable>();
            _expasionJointInContact = new List<GameObject>();
            this.EntitiesDetected = entitiesDetected;
            this.vehicleService = vehicleService;

            // The sphere sweep only hits ground and terrain layers, so other colliders can never
            // report a joint.
            groundLayerMask = 1 << LayerMask.NameToLayer("P_Ground");
            groundLayerMask |= (1 << LayerMask.NameToLayer("P_GroundTerrain"));
        }

        /// <summary>
        /// Metodo que se ejecuta en cada frame
        /// </summary>
        public override void Update()
        {
            if (!enabled) return;

            CheckEntities();
            // This must run after CheckEntities, which recomputes expansionJointInArea for this
            // frame.
            CheckWheelsContact();
        }

        /// <summary>
        /// Metodo que las entidades detectadas por el sensor de sightronic y comprueba si son juntas de dilatacion y añade o elimina
        /// los diccionarios de juntas de dilatacion
        /// </summary>
        private void CheckEntities()
        {
            // This is reset every frame, so the area flag only reflects stimuli present in the
            // current scan.
            expansionJointInArea = false;
            foreach (var entity in EntitiesDetected)
            {
                if (ObjectUtil.IsNotNull(entity.multiTag) && entity.multiTag.Tags.Contains(Tags.ExpansionJoint))
                {
                    expansionJointInArea = true;

                    if (entity.minDistance <= maxDistance)
                    {
                        if (!_expasionJointObservables.Keys.Contains((entity.Source as Transform).gameObject))
                        {
                            // The observable is taken from the object itself, not its parents. A
                            // null observable is still stored as a key, which stops the object
                            // from being looked up again while it stays in range.
                            RigidBodyObservable rigidbodyObservable = (entity.Source as Transform).gameObject.GetComponent<RigidBodyObservable>();

                            AddObservable((entity.Source as Transform).gameObject, rigidbodyObservable);
                        }
                    }
                    else
                    {
                        if (_expasionJointObservables.Keys.Contains((entity.Source as Transform).gameObject))
                        {
                            RemoveObservable((entity.Source as Transform).gameObject,
                                _expasionJointObservables[(entity.Source as Transform).gameObject]);
                        }
                    }
                }
            }
        }

        #region ExpansionJoint

        /// <summary>
        /// Elimina un observable del diccionario de observables y desactiva los eventos del observable
        /// </summary>
        /// <param name="go"></param>
        /// <param name="rigidbodyObservable"></param>
        private void RemoveObservable(GameObject go, RigidBodyObservable rigidbodyObservable)
        {
            if (ObjectUtil.IsNotNull(rigidbodyObservable))
            {
                rigidbodyObservable.OnTriggerEnterObserver -= ExpansionJointInContact;
                rigidbodyObservable.OnTriggerExitObserver -= ExpansionJointOutContact;
            }

            _expasionJointObservables.Remove(go);
        }

        /// <summary>
        /// Añade un observable al diccionario de observables y activa los eventos del observable
        /// </summary>
        /// <param name="go"></param>
        /// <param name="rigidbodyObservable"></param>
        private void AddObservable(GameObject go, RigidBodyObservable rigidbodyObservable)
        {
            if (ObjectUtil.IsNotNull(rigidbodyObservable))
            {
                rigidbodyObservable.OnTriggerEnterObserver += ExpansionJointInContact;
                rigidbodyObservable.OnTriggerExitObserver += ExpansionJointOutContact;
            }

            _expasionJointObservables.Add(go, rigidbodyObservable);
        }
        
        /// <summary>
        /// Metodo que se ejecuta al salir del contacto con una junta de dilatacion
        /// </summary>
        /// <param name="col">Objeto que hace contacto</param>
        /// <param name="self">Objeto con el que se hace contacto</param>
        private void ExpansionJointOutContact(Collider col, GameObject self)
        {
            if (_expasionJointInContact.Contains(col.gameObject)) _expasionJointInContact.Remove(col.gameObject);
        }

        /// <summary>
        /// Metodo que se ejecuta al entrar en contacto con una junta de dilatación
        /// </summary>
        /// <param name="col">Objeto que hace contacto</param>
        /// <param name="self">Objeto con el que se hace contacto</param>
        private void ExpansionJointInContact(Collider col, GameObject self)
        {
            // Only colliders tagged SnowPlow count towards ExpasionJointDetected, and each is
            // added at most once.
            if (ObjectUtil.IsNotNull(col.gameObject.GetComponent<MultiTag>()) 
                && col.gameObject.GetComponent<MultiTag>().Tags.Contains(Tags.SnowPlow) 
                && !_expasionJointInContact.Contains(col.gameObject))
                _expasionJointInContact.Add(col.gameObject);
        }

        #endregion

        #region Wheels

        /// <summary>
        /// Metodo que comprueba el estado de contacto de las ruedas con la junta de dilatación y lanza eventos cuando
        /// lo detecta
        /// </summary>
        private void CheckWheelsContact()
        {
            // Wheel checks run only while a joint-tagged stimulus is visible, so wheel states and
            // positions are not updated outside such areas.
            if (expansionJointInArea)
            {
                bool isEntering = false;
                bool isExiting = false;

                var dynamics = vehicleService.MainVehicle.Dynamics;
                if (dynamics != null)
                {
                    foreach (VehiclePhysics.VehicleBase.WheelState wheel in dynamics.Wheels.WheelStates())
                    {
                        CheckWheelContact(wheel, ref isEntering, ref isExiting);
                    }
                }

                // Events are raised only when every wheel that changed this frame moved the same
                // way. For example, if one wheel enters and another exits in the same frame, no
                // event fires and the flag keeps its value.
                if (isEntering && !isExiting)
                {
                    expansionJointWheelContactDetected = true;

                    /// eventos
                    Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>    ENTRANDO EN JUNTA DE DILATACIÓN " +
                        (OnActivation == null ? "(nadie registrado para recibir el evento)" : ""));
                    OnActivation?.Invoke(true);
                }
                else if (isExiting && !isEntering)
                {
                    expansionJointWheelContactDetected = false;
                    /// eventos
                    Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>    SALIENDO DE JUNTA DE DILATACIÓN " +
                        (OnActivation == null ? "(nadie registrado para recibir el evento)" : ""));
                    OnActivation?.Invoke(false);
                }
            }
            else if (expansionJointWheelContactDetected)
            {
                expansionJointWheelContactDetected = false;
                /// eventos
                Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>    FORZANDO SALIDA DE JUNTA DE DILATACIÓN " +
                    (OnActivation == null ? "(nadie registrado para recibir el evento)" : ""));
                OnActivation?.Invoke(false);
            }
        }

        /// <summary>
        /// Metodo que comprueba el estado de contacto de una rueda especifica con una junta de dilatación
        /// </summary>
        /// <param name="wheel">Rueda a comprobar</param>
        /// <param name="isEntering">bool que indica si se esta entrando en la junta</param>
        /// <param name="isExiting">bool que indica si se esta saliendo de la junta</param>
        private void CheckWheelContact(VehiclePhysics.VehicleBase.WheelState wheel, ref bool isEntering, ref bool isExiting)
        {
            bool isWheelReportedInExpansionJoint = false;
            
            /// si la rueda no está inicializada por primera vez
            if (!isWheelInExpansionJoint.ContainsKey(wheel))
                isWheelInExpansionJoint[wheel] = false;


            /// 1) método: usar material físico de la rueda y del suelo
            if (wheel.lastGroundHit.physicMaterial != null)
            {
                /// si el material físico es el de junta de dilatación
                isWheelReportedInExpansionJoint = wheel.lastGroundHit.physicMaterial.name.Equals(expansionJointPhysicMaterialName);
                
                if (isWheelReportedInExpansionJoint)
                    Debug.Log($">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> DETECTADA JUNTA POR MATERIAL ({wheel.GetHashCode()})");
            }
            else
            {
                Debug.Log($">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> NO hay material físico " +
                    $"{((wheel.groundMaterial != null) ? ((wheel.groundMaterial.physicMaterial != null) ? wheel.groundMaterial.physicMaterial.name : "groundMaterial.null") : "null")}" +
                    $"({wheel.GetHashCode()})");
            }


            /// 2) método: mirar desplazamiento y rayos cast/recast
            var currentPos = wheel.wheelCol.transform.position;

            // On the first frame for a wheel the previous position equals the current one, so the
            // sweep has zero length.
            if (!wheelPosition.ContainsKey(wheel))
                wheelPosition[wheel] = currentPos;
            
            // This is the displacement since the last check. Sweeping along it catches joints
            // crossed between frames; at 30 m/s and 50 fps the step is 0.6 m.
            wheelDisplacement = currentPos - wheelPosition[wheel];

            // The sweep only runs when the material check has not already reported a joint.
            if (!isWheelReportedInExpansionJoint && currentPos.magnitude < maxRaycastDistance)
            {
                RaycastHit[] hits = Physics.SphereCastAll(
                    wheelPosition[wheel],
                    wheel.normalizedLoad,
                    wheelDisplacement,
                    wheelDisplacement.magnitude,
                    groundLayerMask
                );

                for (int i=0; i<hits.Length; i++)
                {
                    if (hits[i].collider.sharedMaterial != null && hits[i].collider.sharedMaterial.name.Equals(expansionJointPhysicMaterialName))
                    {
                        isWheelReportedInExpansionJoint = true;
                        break; /// sale del bucle
                    }
                }

                if (isWheelReportedInExpansionJoint)
                    Debug.Log($">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> DETECTADA JUNTA POR RAYO " +
                        $"magnitude: {currentPos.magnitude}" +
                        $"({wheel.GetHashCode()})");
            }

            // The position is stored after the sweep so that the next frame's sweep starts where
            // this one ended.
            wheelPosition[wheel] = currentPos;


            /// control de generación de evento
            if (isWheelInExpansionJoint[wheel] != isWheelReportedInExpansionJoint)
            {
                if (isWheelReportedInExpansionJoint)
                    isEntering = true;
                else
                    isExiting = true;
                
                isWheelInExpansionJoint[wheel] = isWheelReportedInExpansionJoint;
            }
        }

        #endregion

        /// <summary>
        /// Metodo que se ejecuta al finalizar la escena
        /// </summary>
        public override void FinalizeInScene()
        {
            if (!enabled) return;

            _expasionJointObservables.Clear();
            _expasionJointObservables = null;
            _expasionJointInContact.Clear();
            _expasionJointInContact = null;
        }


        #region constructores
        /// <summary>
        /// Constructor
        /// </summary>
        public ExpansionJointSensor()
        {
            // These defaults are set only here. Init does not clear the wheel dictionaries, so
            // wheel state carries over between Init calls.
            expansionJointPhysicMaterialName = "ExpansionJoint";
            maxRaycastDistance = 10.0f;
            groundLayerMask = 0;
            expansionJointInArea = false;
            expansionJointWheelContactDetected = false;
            isWheelInExpansionJoint = new Dictionary<VehiclePhysics.VehicleBase.WheelState, bool>();
            wheelPosition = new Dictionary<VehiclePhysics.VehicleBase.WheelState, Vector3>();
            wheelDisplacement = Vector3.zero;
        }

        #endregion
    }
}
