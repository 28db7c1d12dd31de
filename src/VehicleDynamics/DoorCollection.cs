using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The doors of a vehicle (a bus): the first is the main door, the others the secondary
    /// doors. A door opens and closes with its button unless it is blocked; the closest door to
    /// a point is the one a passenger walks to.
    /// </summary>
    public class DoorCollection : MonoBehaviour, IDoorCollection
    {
        public List<Door> doors = new List<Door>();

        private readonly HashSet<int> open = new HashSet<int>();
        private readonly HashSet<int> blocked = new HashSet<int>();

        public void ToogleMainDoor() => Toogle(0);

        public void ToogleSecondaryDoors()
        {
            bool opening = !IsSecondaryDoorsOpen();
            for (int i = 1; i < doors.Count; i++) Set(i, opening);
        }

        public void ToogleAll()
        {
            bool opening = !IsAnyOpen();
            for (int i = 0; i < doors.Count; i++) Set(i, opening);
        }

        public bool IsAnyOpen() => open.Count > 0;

        public bool IsSecondaryDoorsOpen() => open.Any(i => i > 0);

        public bool IsOpen(int index) => open.Contains(index);

        public void Block(int index) => blocked.Add(index);

        public void Unblock(int index) => blocked.Remove(index);

        public void GetClosestDoor(Vector3 position, out int index, out Door door)
        {
            index = -1;
            door = null;
            float closest = float.PositiveInfinity;
            for (int i = 0; i < doors.Count; i++)
            {
                float distance = Vector3.Distance(position, doors[i].transform.position);
                if (distance >= closest) continue;
                closest = distance;
                index = i;
                door = doors[i];
            }
        }

        private void Toogle(int index) => Set(index, !IsOpen(index));

        private void Set(int index, bool opening)
        {
            if (index >= doors.Count || blocked.Contains(index)) return;
            if (opening) open.Add(index);
            else open.Remove(index);
        }
    }
}
