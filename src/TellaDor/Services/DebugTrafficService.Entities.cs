using System.Collections;
using UnityEngine;

namespace TellaDor.Services
{
    public partial class DebugTrafficService
    {
        private Vector3? _targetposition;
        private Quaternion? _targetrotation;

        /// <summary>
        /// A reboot of the exercise takes the crossing entities off the road.
        /// </summary>
        public IEnumerator Reboot()
        {
            ClearCrossingEntities();
            yield break;
        }

        /// <summary>
        /// The debug traffic's pool holds no roadside charges.
        /// </summary>
        public void SpawnArmyExplosionEventByDifficulty(TArmyExplosionEvents cEvent, TDifficulty diff = TDifficulty.Easy)
        {
        }
    }
}
