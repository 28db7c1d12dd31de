/*
 * Base for vehicle factories that wraps one piece collection. Setup starts its loading with a
 * completion callback, IsReady reports when loading is done, and pieces are then obtained by name
 * or through typed accessors in subclasses. The factory also carries the vehicle's parsed and
 * serialized settings, and Dispose releases the collection.
 */
using System;
using TellaDor.Services;
using Zenject;

namespace VehicleFactory
{
    /// <summary>
    /// Interface definiton for vehicles
    /// </summary>
    public abstract class BaseVehicleFactory
    {
        private readonly BaseVehiclePieceCollection basePieceCollection;
        protected readonly ParsedSettings parsedSettings;
        protected readonly VehicleDynamics.SerializedSettings serializedSettings;
        protected DiContainer container;

        public int Id
        {
            // Id comes from the piece collection, not from ParsedSettings.id.
            get { return basePieceCollection.id; }
        }

        public ParsedSettings ParsedSettings
        {
            get { return parsedSettings; }
        }

        public VehicleDynamics.SerializedSettings SerializedSettings
        {
            get { return serializedSettings; }
        }

        public bool IsPIVehicle { get; set; }

        public BaseVehicleFactory(BaseVehiclePieceCollection basePieceCollection, ParsedSettings parsedSettings, VehicleDynamics.SerializedSettings serializedSettings, DiContainer container)
        {
            this.basePieceCollection = basePieceCollection;
            this.container = container;
            this.parsedSettings = parsedSettings;
            this.serializedSettings = serializedSettings;
        }

        /// <summary>
        /// Settings default to a new ParsedSettings, and serializedSettings stays null because it
        /// is not assigned here.
        /// </summary>
        public BaseVehicleFactory(BaseVehiclePieceCollection basePieceCollection, DiContainer container)
        {
            this.basePieceCollection = basePieceCollection;
            this.container = container;
            this.parsedSettings = new ParsedSettings();
        }

        public void Setup(IGameObjectCreationService gameObjectCreationService, Action onFactoryLoaded)
        {
            basePieceCollection.Setup(gameObjectCreationService, onFactoryLoaded);
        }

        public void Dispose()
        {
            basePieceCollection.Dispose();
        }

        public bool IsReady()
        {
            // Reflects the collection's own loaded state, which Setup starts.
            return basePieceCollection.IsLoaded();
        }

        public T InstantiateByPieceName<T>(string pieceName)
        {
            // pieceName must name a piece in the collection; T is the type Get is asked to return.
            return basePieceCollection.GetPieceByName(pieceName).Get<T>();
        }
    }
}
