/*
 * Declares how parts subscribe to AGX contact events and how rigid bodies are registered with
 * their tags. Each remove method takes only the ICollisionable, not the callback, so a listener is
 * identified by that object alone.
 */
using System;
using AGXUnity;
using UnityEngine;

namespace TellaDor.Services.Algoryx
{
    /// <summary>
    /// Routes AGX contacts between registered parts and tagged scene bodies to the parts' callbacks.
    /// </summary>
    public interface IAlgoryxCollisionsService : ISceneService
    {
        /// <summary>
        /// Enter and stay callbacks receive a double, two GameObjects, the AGX GeometryContact and
        /// a Tags array, and they return agxSDK's KeepContactPolicy. Exit callbacks receive a
        /// GeometryPair instead and return a bool.
        /// </summary>
        void AddEnterListener(ICollisionable collisionable, Func<double, GameObject, GameObject, agxCollide.GeometryContact, Tags[], agxSDK.ContactEventListener.KeepContactPolicy> callback);
        void RemoveEnterListener(ICollisionable collisionable);
        void AddStayListener(ICollisionable collisionable, Func<double, GameObject, GameObject, agxCollide.GeometryContact, Tags[], agxSDK.ContactEventListener.KeepContactPolicy> callback);
        void RemoveStayListener(ICollisionable collisionable);
        void AddExitListener(ICollisionable collisionable, Func<double, GameObject, GameObject, agxCollide.GeometryPair, bool> callback);
        void RemoveExitListener(ICollisionable collisionable);
        bool RegisterDynamicRigidBody(RigidBody rigidBody, MultiTag tags);
        void DesregisterDynamicRigidBody(RigidBody rigidBody);
        T GetPlugin<T>() where T : class;
    }
}
