/*
 * Filters AGX contact events and passes them to callbacks given at construction. Impacts and
 * contacts are forwarded only when CanInvokeCallback is true and both geometries belong to rigid
 * bodies; otherwise, or when a callback is null, the contact is kept. Separations check only the
 * flag.
 */
using System;
using agxCollide;
using agxSDK;

public class CollisionListener : ContactEventListener
{
    /// <summary>
    /// Defaults to false, so no event reaches a callback until the owner sets it.
    /// </summary>
    public bool CanInvokeCallback;
    private Func<double, GeometryContact, KeepContactPolicy> _impactCallback;
    private Func<double, GeometryPair, bool> _separationCallback;
    private Func<double, GeometryContact, KeepContactPolicy> _contactCallback;
    
    private const int objectA = 0;
    private const int objectB = 1;
    
    public CollisionListener(Func<double, GeometryContact, KeepContactPolicy> impactCallback, Func<double, GeometryPair, bool> separationCallback, Func<double, GeometryContact, KeepContactPolicy> contactCallback)
    {
        _impactCallback = impactCallback;
        _separationCallback = separationCallback;
        _contactCallback = contactCallback;
    }

    public override KeepContactPolicy impact(double arg0, GeometryContact contactInfo)
    {
        if (!(contactInfo.rigidBody(objectA) != null && contactInfo.rigidBody(objectB) != null) || !CanInvokeCallback)
            return KeepContactPolicy.KEEP_CONTACT;
        // A null callback falls back to KEEP_CONTACT through the null-conditional and
        // null-coalescing operators.
        return _impactCallback?.Invoke(arg0, contactInfo) ?? KeepContactPolicy.KEEP_CONTACT;
    }

    public override KeepContactPolicy contact(double arg0, GeometryContact contactInfo)
    {
        if (!(contactInfo.rigidBody(objectA) != null && contactInfo.rigidBody(objectB) != null) || !CanInvokeCallback)
            return KeepContactPolicy.KEEP_CONTACT;
        return _contactCallback?.Invoke(arg0, contactInfo) ?? KeepContactPolicy.KEEP_CONTACT;
    }

    public override void separation(double arg0, GeometryPair geometryPairInfo)
    {
        if (!CanInvokeCallback)
            return;
        // The bool result of the separation callback is discarded.
        _separationCallback?.Invoke(arg0, geometryPairInfo);
    }
}
