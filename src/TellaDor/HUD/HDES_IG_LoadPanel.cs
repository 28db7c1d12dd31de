/*
 * Holds the UI references for one in-game cargo panel: seven readout wrappers, each pairing a show
 * bool with a TonsCargo or Percent, and three Text fields. Every wrapper field has an initializer,
 * so the wrapper object exists from construction onward. The readout inside it starts null and its
 * flag false until set.
 */
using System;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Cargo panel: digit rows for the cargo and the unloaded materials, each shown only when
    /// its show flag is set, and texts for load cycles, wasted cargo and unloaded tons.
    /// </summary>
    public class HDES_IG_LoadPanel : AbstractHComponentDescriptor
    {
        /// <summary>
        /// Seven wrappers share one shape, a bool plus one readout. Only CargoPercentPanel holds a
        /// Percent; all the others hold a TonsCargo.
        /// </summary>
        [Serializable] public class CargoPanel { public bool show; public TonsCargo Cargo; }
        [Serializable] public class CargoPercentPanel { public bool show; public Percent CargoPercent; }
        [Serializable] public class MaterialUnloadedOnCrusherPanel { public bool show; public TonsCargo MaterialUnloadedOnCrusher; }
        [Serializable] public class RocksUnloadedOnDumperPanel { public bool show; public TonsCargo RocksUnloadedOnDumper; }
        [Serializable] public class RocksUnloadedOnGroundPanel { public bool show; public TonsCargo RocksUnloadedOnGround; }
        [Serializable] public class SandUnloadedOnDumperPanel { public bool show; public TonsCargo SandUnloadedOnDumper; }
        [Serializable] public class SandUnloadedOnGroundPanel { public bool show; public TonsCargo SandUnloadedOnGround; }

        public CargoPanel cargoInGamePanel = new CargoPanel();
        public CargoPercentPanel cargoPercentInGamePanel = new CargoPercentPanel();
        public MaterialUnloadedOnCrusherPanel MaterialUnloadedOnCrusherInGamePanel = new MaterialUnloadedOnCrusherPanel();
        public RocksUnloadedOnDumperPanel RocksUnloadedOnDumperInGamePanel = new RocksUnloadedOnDumperPanel();
        public RocksUnloadedOnGroundPanel RocksUnloadedOnGroundInGamePanel = new RocksUnloadedOnGroundPanel();
        public SandUnloadedOnDumperPanel SandUnloadedOnDumperInGamePanel = new SandUnloadedOnDumperPanel();
        public SandUnloadedOnGroundPanel SandUnloadedOnGroundInGamePanel = new SandUnloadedOnGroundPanel();
        /// <summary>
        /// These three Text fields have no wrapper, no show flag and no initializer, so each is
        /// null until assigned.
        /// </summary>
        public Text LoadCycles;
        public Text WastedCargo;
        public Text TonsUnloaded;
    }
}
