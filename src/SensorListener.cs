/*
 * Forwards AGX contact events that involve one sensor geometry to callbacks, throttled so that at
 * most one event passes per 2.0 of simulation time. The timestamp _lastTime is shared by impact,
 * contact and separation, so an event of one kind also blocks the other kinds.
 */
using System;
using agxCollide;
using agxSDK;
using UnityEngine;

public class SensorListener : ContactEventListener
{
    private Func<double, GeometryContact, KeepContactPolicy> _impactCallback;
    private Func<double, GeometryPair, bool> _separationCallback;
    private Func<double, GeometryContact, KeepContactPolicy> _contactCallback;

    /// <summary>
    /// Starts at 0, so events before time 2.0 are dropped. For example, an impact forwarded at 10.0
    /// blocks a contact at 11.5, and a separation at 12.1 passes and moves the stamp to 12.1.
    /// </summary>
    private double _lastTime;

    private const int objectA = 0;
    private const int objectB = 1;
    
    public SensorListener(Func<double, GeometryContact, KeepContactPolicy> impactCallback, Func<double, GeometryPair, bool> separationCallback, Func<double, GeometryContact, KeepContactPolicy> contactCallback, Geometry sensorGeometry)
    {
        _impactCallback = impactCallback;
        _separationCallback = separationCallback;
        _contactCallback = contactCallback;
        // Impacts, contacts and separations are requested from the engine.
        setMask(ActivationMask.IMPACT | ActivationMask.CONTACT | ActivationMask.SEPARATION);
        // The filter limits events to contacts that involve sensorGeometry.
        setFilter(new GeometryFilter(sensorGeometry));
    }

    public override KeepContactPolicy impact(double time, GeometryContact contactInfo)
    {
        KeepContactPolicy keepContact = KeepContactPolicy.KEEP_CONTACT;
        if (_impactCallback is null)
            return keepContact;

        if (time - _lastTime < 2.0f)
            return keepContact;

        _lastTime = time;
        
        // The impact is still forwarded after this log; the ternary picks geometry 0 when it is
        // the sensor, and geometry 1 otherwise.
        if (contactInfo.geometry(objectA).isSensor() || contactInfo.geometry(objectB).isSensor())
        {
            Debug.Log("Is Sensor " + contactInfo.geometry((uint)(contactInfo.geometry(objectA).isSensor() ? objectA : objectB)).getName());
        }
        
        return _impactCallback(time, contactInfo);
    }

    public override KeepContactPolicy contact(double time, GeometryContact contactInfo)
    {
        KeepContactPolicy keepContact = KeepContactPolicy.KEEP_CONTACT;
        if (_contactCallback is null)
            return keepContact;

        if (time - _lastTime < 2.0f)
            return keepContact;

        _lastTime = time;
        
        // Here a sensor on either side ends the event without calling the callback, although
        // _lastTime has already moved forward.
        if (contactInfo.geometry(objectA).isSensor() || contactInfo.geometry(objectB).isSensor())
            return KeepContactPolicy.KEEP_CONTACT;

        return _contactCallback(time, contactInfo);
    }

    public override void separation(double time, GeometryPair geometryPairInfo)
    {
        if (time - _lastTime < 2.0f)
            return;
        
        _separationCallback?.Invoke(time, geometryPairInfo);
        _lastTime = time;
    }
}
