/*
 * Prepares a vehicle for integration by destroying listed objects, disabling listed components and
 * reassigning collider layers, either at Start or from the Apply context menu. Editor helpers fill
 * the axle list from wheel names and add Animator objects, plus input, audio and display
 * components, to the destroy and disable lists. OnValidate logs a missing vehicle or incomplete
 * axles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using VehiclePhysics;

public class VPPIntegration : MonoBehaviour
{
    public VehicleBase vehicle;
    public Rigidbody cameraTarget;

    [Tooltip("Decide when to apply the necessary integration actions")] [Header("When to apply")]
    public WhenToApply whenToApply;

    [Header("List of gameObjects to destroy")] public bool destroyGameObjects = true;

    private readonly List<Type> destroyHelp = new List<Type>
    {
        typeof(Animator)
    };

    private readonly List<Type> disableHelp = new List<Type>
    {
        typeof(VPStandardInput),
        typeof(VPAudio),
        typeof(VPPerformanceDisplay)
    };

    [Header("List of components to disable")]
    public bool disableComponents = true;

    [Tooltip("Keep empty to ignore")] [Header("Colliders Layer")]
    public ColliderLayerChangerManager layerChanger;

    public List<GameObject> gameObjectsToDestroy;

    [Header("List of miscellaneous transforms for Tellador usage")]
    public List<Transform> miscellaneousTransforms;

    public List<MonoBehaviour> componentsToDisable;

    [Header("Axle List")] public List<AxlePhysicIntegration> axlesIntegrationList;

    private void Start()
    {
        // With OnDemand nothing runs here, and Apply must then be called by other code or from the
        // context menu.
        if (whenToApply == WhenToApply.Start) Apply();
    }

    [ContextMenu("Apply")]
    public void Apply()
    {
        // The steps run in this order on every call; the two flags guard only the first two, and
        // the layer step is skipped only by the manager's own changeLayers flag.
        DestroyGameObjects();
        DisableComponents();
        ChangeLayer();
    }

    private void DestroyGameObjects()
    {
        if (destroyGameObjects) gameObjectsToDestroy.ForEach(go => Destroy(go));
    }

    private void DisableComponents()
    {
        if (disableComponents) componentsToDisable.ForEach(component => component.enabled = false);
    }


    private void ChangeLayer()
    {
        layerChanger.CalculateLayerMask();
        layerChanger.Apply(gameObject);

        // This still runs when layer changing is switched off, since that flag stops only the
        // manager's Apply.
        vehicle.NotifyCollidersChanged();
    }

    [ContextMenu("Help Fill")]
    private void HelpWheel()
    {
        vehicle = GetComponent<VehicleBase>();
        HelpFillAxles();
        HelpFillDisableList();
        HelpFillDestroyList();
    }

    [ContextMenu("Help Fill Axles")]
    private void HelpFillAxles()
    {
        if (axlesIntegrationList == null)
            axlesIntegrationList = new List<AxlePhysicIntegration>();
        else
            axlesIntegrationList.Clear();

        var AllWheels = GetComponentsInChildren<VPWheelCollider>(true);
        // This uses integer division and includes inactive children: 5 wheel colliders give 2
        // axles, so an odd wheel gets no entry.
        var totalAxles = AllWheels.Length / 2; // Assume symmetrical wheel quantity
        for (var i = 0; i < totalAxles; i++)
        {
            var pair = new AxlePhysicIntegration();
            pair.axleIndex = i;
            ParseName(pair, AllWheels);
            axlesIntegrationList.Add(pair);
        }
    }

    private void ParseName(AxlePhysicIntegration axle, VPWheelCollider[] wheels)
    {
        // Matches names ending in wheel, digits, an underscore and a side letter; Wheel_1_R, for
        // example, gives axle 1 on the right side.
        var pattern = "wheel_(\\d)+_(L|R)$";
        var regex = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        foreach (var wheel in wheels)
        {
            var name = WheelName(wheel);
            var match = regex.Match(name);
            if (match.Success)
            {
                var index = int.Parse(match.Groups[1].Value);
                // IgnoreCase lets "l" match, so the side letter is compared without regard to case.
                var left = match.Groups[2].Value.Equals("L", StringComparison.OrdinalIgnoreCase);
                // Every wheel is scanned for each axle, so a later match with the same index and
                // side replaces an earlier one, and an unmatched side stays null.
                if (index == axle.axleIndex)
                {
                    if (left)
                        axle.leftWheelCollider = wheel;
                    else
                        axle.rightWheelCollider = wheel;
                }
            }
        }
    }

    private string WheelName(VPWheelCollider wheel)
    {
        return wheel.wheelTransform != null ? wheel.wheelTransform.name : wheel.name;
    }

    [ContextMenu("Help Fill Disable List")]
    private void HelpFillDisableList()
    {
        var monoBehaviours = GetComponentsInChildren<MonoBehaviour>(true);
        foreach (var monoBehaviour in monoBehaviours)
        {
            // GetType compares the exact type, so subclasses of the listed types are not matched.
            var shouldDisable = disableHelp.Contains(monoBehaviour.GetType());
            var alreadyAdded = componentsToDisable.Contains(monoBehaviour);
            if (shouldDisable && !alreadyAdded) componentsToDisable.Add(monoBehaviour);
        }
    }

    [ContextMenu("Help Fill Destroy List")]
    private void HelpFillDestroyList()
    {
        var comps = GetComponentsInChildren<Component>(true);
        foreach (var component in comps)
        {
            var shouldDelete = destroyHelp.Contains(component.GetType());
            // Duplicates are checked by GameObject, so an object holding several matching
            // components is listed once.
            var alreadyAdded = gameObjectsToDestroy.Contains(component.gameObject);
            if (shouldDelete && !alreadyAdded) gameObjectsToDestroy.Add(component.gameObject);
        }
    }

    private void OnValidate()
    {
        // Runs in the editor on load and on inspector edits; the axles are checked only once a
        // vehicle is assigned.
        if (vehicle == null)
            Debug.LogError("Vehicle reference is empty in: " + GetType().Name + " " + gameObject.name, gameObject);
        else
            ValidateAxles();
    }

    private void Reset()
    {
        // Runs when the component is added or reset in the inspector, setting the default layer
        // name and using this object's Rigidbody as the camera target.
        layerChanger.defaultLayer = "P_UserVehicle";
        cameraTarget = GetComponent<Rigidbody>();
    }


    private void ValidateAxles()
    {
        var totalAxles = axlesIntegrationList.Count;
        // An empty list logs this error, and All then returns true, so no second error follows.
        if (totalAxles == 0)
            Debug.LogError("Axle list is empty. Please check: " + GetType().Name, gameObject);

        var validAxles = axlesIntegrationList.All(axle => axle.IsValid());
        if (!validAxles)
            Debug.LogError("There is some VPCollider empty in an axle. Please check: " + GetType().Name, gameObject);
    }

    [Serializable]
    public class AxlePhysicIntegration
    {
        public VPWheelCollider leftWheelCollider;
        public VPWheelCollider rightWheelCollider;
        public VPWheelCollider uniqueWheelCollider;
        public int axleIndex = 0;

        public VPWheelCollider LeftWheelCollider => leftWheelCollider;

        public VPWheelCollider RightWheelCollider => rightWheelCollider;

        public VPWheelCollider UniqueWheelCollider => uniqueWheelCollider;

        /// <summary>
        /// True only for a single-wheel axle: the unique collider is set and both sides are empty.
        /// </summary>
        public bool HasUniqueWheel => uniqueWheelCollider != null && leftWheelCollider == null &&
                                      rightWheelCollider == null;

        /// <summary>
        /// An axle with both sides set is valid even if a unique wheel is also set; otherwise only
        /// the unique wheel counts.
        /// </summary>
        public bool IsValid()
        {
            var hasLRWheel = leftWheelCollider != null && rightWheelCollider != null;
            if (hasLRWheel) return true;

            return uniqueWheelCollider != null;
        }
    }

    public enum WhenToApply
    {
        Start,
        OnDemand
    }
}
