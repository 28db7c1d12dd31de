using System;
using System.Collections.Generic;
using System.Linq;
using Perception.Stimulus;
using UnityEngine;

namespace Perception.Sensor
{
    /// <summary>
    /// Sensor para conos de trafico
    /// </summary>
    [Serializable]
    public class ConeSensor : SensorBase
    {
        /// <summary>
        /// DistaBoundscia maxima a la que se encnetran los conos
        /// </summary>
        [Range(0.1f, 20.0f)] public float maxDistance;

        #region private

        /// <summary>
        /// Diccionario de observables de los conos detectados
        /// </summary>
        private Dictionary<GameObject, RigidBodyObservable> _coneObservables;
        /// <summary>
        /// Lista de los conos detectados
        /// </summary>
        private List<GameObject> _coneInContact;
        /// <summary>
        /// Pares (collider del vehiculo, cono) actualmente en contacto
        /// </summary>
        private HashSet<(GameObject, GameObject)> _conePairsInContact;
        /// <summary>
        /// Observabasble del GameObject que se esta evaluando
        /// </summary>
        private RigidBodyObservable rigidbodyObservable;
        #endregion

        #region public

        /// <summary>
        /// Indica si el vehiculo ha hecho contacto con un cono
        /// </summary>
        [HideInInspector]
        public bool ConeDetected => _coneInContact.Count > 0;

        #endregion

        #region Events

        /// <summary>
        /// Evento que se activa al contactar con un cono
        /// </summary>
        public event Action ConeCollision;

        #endregion


        #region properties

        /// <summary>
        /// Estimulos detectados por el sensor de sightronic
        /// </summary>
        private IEnumerable<SightStimulus> EntitiesDetected { get; set; }

        #endregion

        /// <summary>
        /// Metodo que se ejecuta al inicio del objeto para inicializar el sensor
        /// </summary>
        /// <param name="entitiesDetected">Estimulos detecados por el sensor de sightronic</param>
        public void Init(IEnumerable<SightStimulus> entitiesDetected)
        {
            // Init must run before Update, FinalizeInScene or ConeDetected is read, because the
            // dictionary and the contact list are only created here.
            _coneObservables = new Dictionary<GameObject, RigidBodyObservable>();
            _coneInContact = new List<GameObject>();
            _conePairsInContact = new HashSet<(GameObject, GameObject)>();
            EntitiesDetected = entitiesDetected;
        }

        /// <summary>
        /// Metodo que se ejecuta en cada frame y actualiza el estado del sensor
        /// </summary>
        public override void Update()
        {
            // While the sensor is disabled it neither subscribes nor unsubscribes cones, so
            // handlers attached earlier stay attached and can still change the contact list.
            if (!enabled) return;

            CheckEntities();
        }

        /// <summary>
        /// Metodo que se ejecuta al finalizar la escena y limpia los diccionarios de conos
        /// </summary>
        public override void FinalizeInScene()
        {
            if (!enabled) return;

            // After this the collections are null, so Init must run again before the sensor is
            // re-enabled and updated.
            _coneObservables.Clear();
            _coneObservables = null;
            _coneInContact.Clear();
            _coneInContact = null;
            _conePairsInContact.Clear();
            _conePairsInContact = null;
        }

        #region Cones 

        /// <summary>
        /// Metodo que comprueba las entidades detectadas por el sensor de sightronic y comprueba si son conos y añade o elimina
        /// los diccionarios de conos
        /// </summary>
        private void CheckEntities()
        {
            foreach (var entity in EntitiesDetected)
            {
                // The stimulus source is expected to be a Transform. The observable is searched on
                // the object and its parents, so a cone with a child collider still resolves to
                // its root observable, and all its colliders share one dictionary entry.
                rigidbodyObservable = (entity.Source as Transform).gameObject.GetComponentInParent<RigidBodyObservable>();

                // Stimuli without an observable are skipped before the tag check and are never
                // tracked.
                if(ObjectUtil.IsNull(rigidbodyObservable)) continue;

                if (ObjectUtil.IsNotNull(entity.multiTag) && entity.multiTag.Tags.Contains(Tags.Cone))
                {
                    // A cone is subscribed once while it is within maxDistance and unsubscribed
                    // once it is seen beyond it. Cones that simply stop appearing in
                    // EntitiesDetected stay subscribed.
                    if (entity.minDistance <= maxDistance)
                    {
                        if (!_coneObservables.Keys.Contains(rigidbodyObservable.gameObject))
                        {
                            AddObservable(rigidbodyObservable.gameObject, rigidbodyObservable);
                        }
                    }
                    else
                    {
                        if (_coneObservables.Keys.Contains(rigidbodyObservable.gameObject))
                        {
                            // The stored observable is passed, so the unsubscribe targets the same
                            // instance that was subscribed.
                            RemoveObservable(rigidbodyObservable.gameObject, _coneObservables[rigidbodyObservable.gameObject]);
                        }
                    }
                }
            }
        }
        
        
        /// <summary>
        /// Metodo que elimina el observable del diccionario de observables y desactiva los eventos de trigger del observable
        /// </summary>
        /// <param name="go"></param>
        /// <param name="rigidbodyObservable"></param>
        private void RemoveObservable(GameObject go, RigidBodyObservable rigidbodyObservable)
        {
            if (ObjectUtil.IsNotNull(rigidbodyObservable))
            {
                rigidbodyObservable.OnTriggerEnterObserver -= ConeInContact;
                rigidbodyObservable.OnTriggerExitObserver -= ConeOutContact;
            }

            _coneObservables.Remove(go);
        }

        /// <summary>
        /// Metodo que añade un observable al diccionario de observables y activa los eventos de trigger del observable
        /// </summary>
        /// <param name="go"></param>
        /// <param name="rigidbodyObservable"></param>
        private void AddObservable(GameObject go, RigidBodyObservable rigidbodyObservable)
        {
            if (ObjectUtil.IsNotNull(rigidbodyObservable))
            {
                rigidbodyObservable.OnTriggerEnterObserver += ConeInContact;
                rigidbodyObservable.OnTriggerExitObserver += ConeOutContact;
            }

            // Dictionary.Add throws on a duplicate key, so callers check Contains first.
            _coneObservables.Add(go, rigidbodyObservable);
        }

        /// <summary>
        /// Metodo que se ejecuta al salir del contacto con un cono
        /// </summary>
        /// <param name="col">Collider que ha salido del contacto con el cono</param>
        /// <param name="self">GameObject del cono</param>
        private void ConeOutContact(Collider col, GameObject self)
        {
            // Removes one vehicle collider and cone contact. ConeDetected becomes false only when
            // every contact that entered has left.
            if (_conePairsInContact.Remove((col.gameObject, self))) _coneInContact.Remove(col.gameObject);
        }
        
        /// <summary>
        /// Metodo que se ejecuta al entrar en contacto con un cono
        /// </summary>
        /// <param name="col">Collider del cono con el que se ha entrado en contacto</param>
        /// <param name="self">GameObject del cono</param>
        private void ConeInContact(Collider col, GameObject self)
        {
            //Layera == P_UserVehicle
            if (col.isTrigger == false && col.gameObject.layer == LayerMask.NameToLayer("P_UserVehicle")
                                       && _conePairsInContact.Add((col.gameObject, self)))
            {
                // The event fires before the collider is added. The pair check above makes it
                // fire once per collider and cone until that collider exits and enters again.
                if (ObjectUtil.IsNotNull(ConeCollision)) ConeCollision();
                _coneInContact.Add(col.gameObject);
            }
        }
        #endregion
    }
}
