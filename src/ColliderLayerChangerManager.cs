/*
 * Assigns physics layers to a vehicle's colliders. Every non-trigger collider under a parent goes
 * to a default layer, then each listed changer moves its own colliders to its named layer. A
 * LayerMask combining the default layer and every listed layer is built separately by
 * CalculateLayerMask.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class ColliderLayerChangerManager
{
    public bool changeLayers = true;
    public string defaultLayer;
    public ColliderLayerChanger[] otherLayers;

    public LayerMask LayerMask { get; private set; }

    public void CalculateLayerMask()
    {
        // Resets the mask so repeated calls drop bits from earlier settings; layers at indexes 8
        // and 9, for example, give 0x300.
        LayerMask = (LayerMask) 0;
        foreach (var changer in otherLayers)
            LayerMask = LayerMask | (1 << LayerMask.NameToLayer(changer.layer));

        LayerMask = LayerMask | (1 << LayerMask.NameToLayer(defaultLayer));
    }

    public void Apply(GameObject parent)
    {
        if (!changeLayers) return;

        var allOtherColliders = parent.GetComponentsInChildren<Collider>()
            .Where(c => !c.isTrigger)
            .ToArray();

        // The default layer is applied first, so the listed changers that run after it override it
        // for their own colliders.
        var vehicleChanger = new ColliderLayerChanger(defaultLayer, allOtherColliders);
        vehicleChanger.Apply();

        foreach (var changer in otherLayers)
            changer.Apply();
    }

    [Serializable]
    public class ColliderLayerChanger
    {
        public string layer;
        public Collider[] colliders;

        private int layerIndex;

        public ColliderLayerChanger(string layer, Collider[] colliders)
        {
            this.layer = layer;
            this.colliders = colliders;
        }

        public void Apply()
        {
            if (string.IsNullOrEmpty(layer))
                throw new ArgumentException($"Layer {layer}is empty or not defined");

            // ChangeLayer reads this cached index, so calling it before any Apply writes layer 0.
            layerIndex = LayerMask.NameToLayer(layer);
            if (layerIndex < 0)
                throw new ArgumentException($"Layer {layer} is empty or not defined");

            foreach (var c in colliders)
                ChangeLayer(c);
        }

        public void ChangeLayer(Collider c)
        {
            if (c.isTrigger)
                throw new ArgumentException($"{c.name} is a Trigger. It is not allowed to change a trigger collider");

            c.gameObject.layer = layerIndex;
        }
    }
}
