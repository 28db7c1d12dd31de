/*
 * Setup gathers the collection's VehiclePiece fields by reflection, loads each through the
 * creation service and counts completions down. It calls onLoaded when the count reaches 0, or at
 * once when there are no pieces. Dispose releases every piece and clears the flag.
 */
using System;
using System.Linq;
using TellaDor.Services;

namespace VehicleFactory
{
    /// <summary>
    /// The pieces of one vehicle, found among the collection's VehiclePiece fields; Setup loads
    /// them all and calls back once the last one is in.
    /// </summary>
    [Serializable]
    public abstract class BaseVehiclePieceCollection
    {
        public int id;

        private bool loaded;

        public void Setup(IGameObjectCreationService gameObjectCreationService, Action onLoaded)
        {
            var pieces = ReflectionUtils.GetAllFields<VehiclePiece>(this).ToArray();
            // Each callback captures pending. The one that brings it to 0 sets loaded and calls
            // onLoaded, which also holds if a piece calls back inside Load, since pending is set
            // before any load starts.
            int pending = pieces.Length;
            loaded = pending == 0;
            if (loaded)
            {
                onLoaded?.Invoke();
                return;
            }
            foreach (var piece in pieces)
            {
                piece.Load(gameObjectCreationService, () =>
                {
                    if (--pending > 0) return;
                    loaded = true;
                    onLoaded?.Invoke();
                });
            }
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public VehiclePiece GetPieceByName(string pieceName)
        {
            // The fields are read again by reflection on each call; First throws
            // InvalidOperationException when no piece has that name.
            return ReflectionUtils.GetAllFields<VehiclePiece>(this).First(piece => piece.name == pieceName);
        }

        public void Dispose()
        {
            foreach (var piece in ReflectionUtils.GetAllFields<VehiclePiece>(this)) piece.Release();
            loaded = false;
        }
    }
}
