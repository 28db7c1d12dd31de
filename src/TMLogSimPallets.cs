using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The logistics pallets of the exercise scene: each pallet type's name in the editor and the
/// placeholder model the editor shows for it. A pallet's type is its index in the list.
/// </summary>
public class TMLogSimPallets : MonoBehaviour
{
    [System.Serializable]
    public class Pallet
    {
        public string palletNameUI;
        public GameObject placeholderGO;
    }

    public List<Pallet> pallets = new List<Pallet>();
}
