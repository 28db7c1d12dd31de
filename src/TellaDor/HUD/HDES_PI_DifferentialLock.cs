/*
 * Descriptor for differential locks in three positions, forward, long and rear. Each position has
 * a toggle, a state image and an icon.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_DifferentialLock : AbstractHComponentDescriptor
    {
        public Toggle DiffLockForwardToogle;
        public Image DiffLockForwardImage;
        public Image DiffLockForwardIcon;

        public Toggle DiffLockLongToogle;
        public Image DiffLockLongImage;
        public Image DiffLockLongIcon;

        public Toggle DiffLockRearToogle;
        public Image DiffLockRearImage;
        public Image DiffLockRearIcon;
    }
}
