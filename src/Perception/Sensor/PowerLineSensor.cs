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
    /// Sensor para lineas electricas
    /// </summary>
    [Serializable]
    public class PowerLineSensor : SensorBase
    {
        /// <summary>
        /// Maxima distancia de detección de linea electrica
        /// </summary>
        [Range(0.1f, 20.0f)] public float maxDistance;

        /// <summary>
        /// Diccionario de observables de las lineas electricas detectadas
        /// </summary>
        private Dictionary<GameObject, RigidBodyObservable> _powerLineObservables;
        /// <summary>
        /// Lista de los objetos en contacto con lineas electricas
        /// </summary>
        private List<GameObject> _powerLineInContact;
        
        /// <summary>
        /// This holds the last stimulus visited in CheckEntities and is shared with the exit
        /// handler.
        /// </summary>
        private GameObject stimulusGO;

        /// <summary>
        /// Indica si el vehiculo ha hecho contacto con una linea electrica
        /// </summary>
        [HideInInspector]
        public bool PowerLineDetected => _powerLineInContact.Count > 0;

        /// <summary>
        /// Estimulos o obejtos detectados por el sightronic
        /// </summary>
        private IEnumerable<SightStimulus> EntitiesDetected { get; set; }

        /// <summary>
        /// Metodo que se ejecuta al inicio de la escena para inicilizar el sensor con los parametros necesarios
        /// </summary>
        /// <param name="entitiesDetected"></param>
        public void Init(IEnumerable<SightStimulus> entitiesDetected)
        {
            _powerLineObservables = new Dictionary<GameObject, RigidBodyObservable>();
            _powerLineInContact = new List<GameObject>();
            // Init must run before Update or PowerLineDetected is read, since the collections are
            // only created here.
            EntitiesDetected = entitiesDetected;
        }

        /// <summary>
        /// Metodo que se ejecuta cada frame y actualiza el estado del sensor
        /// </summary>
        public override void Update()
        {
            if (!enabled) return;

            CheckEntities();
        }
        
        /// <summary>
        /// Metodo que se ejecuta al finalizar la escena y limpia los diccionarios del sensor
        /// </summary>
        public override void FinalizeInScene()
        {
            if (!enabled) return;

            _powerLineObservables.Clear();
            _powerLineInContact = null;
            _powerLineObservables.Clear();
            _powerLineInContact = null;
        }

        /// <summary>
        /// Metodo que comprueba los objetos o estimulos detectados por el sightronic y añade al
        /// diccionario de observables las lineas electricas que aun no se observan
        /// </summary>
        private void CheckEntities()
        {
            foreach (var entity in EntitiesDetected)
            {
                stimulusGO = (entity.Source as Transform).gameObject;
                bool isPowerLine = ObjectUtil.IsNotNull(entity.multiTag) && entity.multiTag.Tags.Contains(Tags.PowerLine);
                // Power lines are only ever added here, whatever their distance, and they are
                // removed only through the exit handler.
                bool isPowerLineInside = _powerLineObservables.Keys.Contains(stimulusGO);
                
                if (isPowerLine && !isPowerLineInside)
                {
                    RigidBodyObservable rigidbodyObservable = stimulusGO.GetComponent<RigidBodyObservable>();
                    AddObservable(stimulusGO, rigidbodyObservable);
                }
            }
        }
        
        /// <summary>
        /// Metodo que elimina un observable del diccionario de observables 
        /// </summary>
        /// <param name="go"></param>
        /// <param name="rigidbodyObservable"></param>
        private void RemoveObservable(GameObject go, RigidBodyObservable rigidbodyObservable)
        {
            if (ObjectUtil.IsNotNull(rigidbodyObservable))
            {
                rigidbodyObservable.OnTriggerEnterObserver -= PowerLineInContact;
                rigidbodyObservable.OnTriggerExitObserver -= PowerLineOutContact;
            }

            _powerLineObservables.Remove(go);
        }

        /// <summary>
        /// Metodo que añade un observable al diccionario de observables 
        /// </summary>
        /// <param name="go"></param>
        /// <param name="rigidbodyObservable"></param>
        private void AddObservable(GameObject go, RigidBodyObservable rigidbodyObservable)
        {
            if (ObjectUtil.IsNotNull(rigidbodyObservable))
            {
                rigidbodyObservable.OnTriggerEnterObserver += PowerLineInContact;
                rigidbodyObservable.OnTriggerExitObserver += PowerLineOutContact;
            }

            _powerLineObservables.Add(go, rigidbodyObservable);
        }

        /// <summary>
        /// Metodo que se ejecuta cuando un objeto sale del trigger del sensor
        /// </summary>
        /// <param name="col">Collider del objeto que ha salido del trigger</param>
        /// <param name="self">GameObject del objeto que ha salido del trigger</param>
        private void PowerLineOutContact(Collider col, GameObject self)
        {
            // This uses stimulusGO, the last stimulus scanned, rather than col or self. The
            // observable that is unsubscribed is therefore the one keyed by that object.
            bool isObserving = _powerLineObservables.Keys.Contains(stimulusGO);
            
            if (_powerLineInContact.Contains(col.gameObject)) _powerLineInContact.Remove(col.gameObject);

            if(isObserving) RemoveObservable(stimulusGO, _powerLineObservables[stimulusGO]);
        }

        /// <summary>
        /// Metodo que se ejecuta cuando un objeto entra en el trigger del sensor
        /// </summary>
        /// <param name="col"></param>
        /// <param name="self"></param>
        private void PowerLineInContact(Collider col, GameObject self)
        {
            // Every non-trigger collider not tagged Player is added with no duplicate check. If
            // the same collider enters twice it appears twice, and one exit removes only one copy.
            if (!col.CompareTag("Player"))
            {
                if (!col.isTrigger)
                    _powerLineInContact.Add(col.gameObject);
            }
        }
    }
}
