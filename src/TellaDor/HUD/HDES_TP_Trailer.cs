/*
 * Holds Image references for trailer status: opening box, trailer brake and the locked, unlocked
 * and lock subject icons.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_TP_Trailer : AbstractHComponentDescriptor
    {
        public Image OpenningBox;
        public Image TrailerBrake;
        public Image LockedSubject;
        public Image UnlockedSubject;
        public Image LockSubject;
    }
}
