/*
 * Drives transforms of a vehicle model from input actions read through IInputService, so hardware
 * controls appear as rotations or offsets of their counterparts in the scene. The file holds two
 * designs. The VehicleMovable MonoBehaviours are marked Obsolete; they subscribe in Start and
 * unsubscribe in OnDestroy. In the descriptor-based design, each VehicleMovableDescriptor names
 * through Handler the VehicleMovableComponent subclass that VehicleHandlesVehicleBehaviour creates
 * by reflection, passing it the input service and the descriptor. Button-driven kinds react to
 * press and release events, while axis-driven kinds poll the axis every frame; the behaviour ends
 * all components during a spawn and starts them again afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using TellaDor.Vehicles;
using UnityEngine;
using Zenject;


namespace TellaDor.Services.VR
{
    /// <summary>
    /// Base of the MonoBehaviour controls: InputCallback is hooked to the pressed and released
    /// events of signal, and each subclass decides in OnValueChanged how the reading moves
    /// transformToMove.
    /// </summary>
    [Obsolete("Use UserVehicleBehaviours to handle hardware controls -> VehicleHandlesVehicleBehaviour + descriptores ")]
    public abstract class VehicleMovable : BaseUserVehicleBehaviour
    {
        [Inject] protected IInputService inputService;
        public string helpName = "";
    
        /// <summary>
        /// Rewired action id whose events and axis this control follows.
        /// </summary>
        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int signal = 11;
        public Transform transformToMove;

        public abstract void OnValueChanged(int signal, float axisValue, bool pressedValue);
        
        /// <summary>
        /// Start and OnDestroy tie the subscription to the object's lifetime; subclasses change
        /// what is hooked by overriding SubscribeToInput and UnsubscribeToInput.
        /// </summary>
        void Start()
        {
            SubscribeToInput();
        }

        void OnDestroy()
        {
            UnsubscribeToInput();
        }

        protected virtual void SubscribeToInput()
        {
            inputService.SubscribeButtonPressed(InputCallback, signal);
            inputService.SubscribeButtonReleased(InputCallback, signal);
        }

        protected virtual void UnsubscribeToInput()
        {
            inputService.UnsubscribeButtonPressed(InputCallback, signal);
            inputService.UnsubscribeButtonReleased(InputCallback, signal);
        }

        /// <summary>
        /// Forwards the action id, axis and button state carried by the event, so one handler
        /// serves both press and release.
        /// </summary>
        protected void InputCallback(InputEventData data)
        {
            OnValueChanged(data.GetActionId(), data.GetAxis(), data.GetButton());
        }
        
        /// <summary>
        /// Vector3 is a struct, so baseValue is a copy and only the component named by axis is
        /// replaced; for example, axis Y with (10, 20, 30) and 5 gives (10, 5, 30). Callers assign
        /// the result back to the transform property, because a struct returned by a property
        /// cannot be changed in place.
        /// </summary>
        public Vector3 ApplyValueOnAxis(Axis axis, Vector3 baseValue, float valueToApply)
        {
            if (axis == Axis.X)
                baseValue.x = valueToApply;
            if (axis == Axis.Y)
                baseValue.y = valueToApply;
            if (axis == Axis.Z)
                baseValue.z = valueToApply;
            return baseValue;
        }
        
    }
    
    /// <summary>
    /// Rotates transformToMove about buttonAxis to pressedPosition degrees while the signal is
    /// held, and back to initialPosition on release.
    /// </summary>
    [Obsolete("Use UserVehicleBehaviours to handle hardware controls -> VehicleHandlesVehicleBehaviour + descriptores ")]
    public class VehicleMovableAxisButton : VehicleMovable
    {
        public Axis buttonAxis = Axis.Y;
        public float initialPosition = 0.0f;
        public float pressedPosition = 0.0f;
    
        public override void OnValueChanged(int signal, float axisValue, bool pressedValue)
        {
            if (pressedValue)
                Apply(pressedPosition);
            else
                Apply(initialPosition);
        }

        private void Apply(float value)
        {
            transformToMove.localEulerAngles = ApplyValueOnAxis(buttonAxis, transformToMove.localEulerAngles, value);
        }
    }

    [Obsolete("Use UserVehicleBehaviours to handle hardware controls -> VehicleHandlesVehicleBehaviour + descriptores ")]
    public partial class VehicleMovableAxisContinous : VehicleMovable
    {
        /// <summary>
        /// Axis-driven kind: its SubscribeToInput override only records the feedback renderer's
        /// starting color and subscribes to nothing, so Update polling the axis each frame is what
        /// moves the control.
        /// </summary>
        public Axis buttonAxis = Axis.Y;
        [SerializeField] public FloatPair topValue = new FloatPair(0.0f, 0.0f);
        [SerializeField] public FloatPair bottomValue = new FloatPair(0.0f, 0.0f);
        [SerializeField] public Renderer feedbackRenderer;
        
        protected override void SubscribeToInput()
        {
            // Saved so that ApplyColor can return to it when the reading drops to 0.05 or below.
            initialColor = feedbackRenderer.sharedMaterial.color;
        }

        /// <summary>
        /// Polls the axis every frame; pressedValue is not used by this kind.
        /// </summary>
        private void Update()
        {
            OnValueChanged(signal, inputService.GetAxis(signal), true);
        }

        public override void OnValueChanged(int signal, float axisValue, bool pressedValue)
        {
            Apply(axisValue);
        }

        private void Apply(float value)
        {
            ApplyColor(value);
            transformToMove.localEulerAngles = ApplyValueOnAxis(buttonAxis, transformToMove.localEulerAngles, GetScaledValue(value));
        }

        private void ApplyColor(float value)
        {
            if(ObjectUtil.IsNull(feedbackRenderer))
                return;

            // The 0.05 threshold treats small readings as released: 0.03 shows initialColor and
            // 0.2 shows feedbackColor. Writing sharedMaterial changes the material for every
            // renderer that shares it.
            Color endColor = value <= 0.05f ? initialColor : feedbackColor;
            feedbackRenderer.sharedMaterial.color = endColor;
        }

        private float GetScaledValue(float value)
        {
            // Clamping keeps the input inside the range handed to MathUtils.Scale; with
            // bottomValue (0, 0) and topValue (1, 30), an input of 1.4 is clamped to 1, the top of
            // the input range, paired with graphic value 30.
            float clampedValue = Mathf.Clamp(value, bottomValue.inputValue, topValue.inputValue);
            return MathUtils.Scale(clampedValue, bottomValue.inputValue, topValue.inputValue,
                bottomValue.graphicValue, topValue.graphicValue);
        }
    }

    [Obsolete("Use UserVehicleBehaviours to handle hardware controls -> VehicleHandlesVehicleBehaviour + descriptores ")]
    public partial class VehicleMovableAxisContinousVector3 : VehicleMovable
    {
        /// <summary>
        /// Both endpoint pairs start at input 0 with a zero rotation until they are set in the
        /// inspector.
        /// </summary>
        public VehicleMovableAxisContinousVector3() :base()
        {
            topValue = new FloatVector3Pair(0.0f, Vector3.zero);
            bottomValue = new FloatVector3Pair(0.0f, Vector3.zero);
        }

        /// <summary>
        /// This kind has no Update, so its pose changes only when a press or release event for
        /// signal arrives through the base subscription.
        /// </summary>
        public override void OnValueChanged(int signal, float axisValue, bool pressedValue)
        {
            Apply(axisValue);
        }

        private void Apply(float value)
        {
            transformToMove.localEulerAngles = GetScaledValue(value);
        }

        /// <summary>
        /// The reading is normalized to 0..1 between the two input values, and the whole Euler
        /// vector is then blended between the two graphic rotations. Vector3.Lerp clamps its
        /// factor, so readings outside the range hold the nearer end pose.
        /// </summary>
        private Vector3 GetScaledValue(float value)
        {
            float scaledValue =
                MathUtils.Scale(value, bottomValue.inputValue, topValue.inputValue, 0f, 1f);
            return Vector3.Lerp(bottomValue.graphicValue, topValue.graphicValue,
                scaledValue);
        }
    }

    /// <summary>
    /// Picks one rotation per signal from values: an event for any listed signal applies that
    /// entry's graphicValue, and Update returns to the entry for the base signal once no other
    /// listed button is held.
    /// </summary>
    [Obsolete("Use UserVehicleBehaviours to handle hardware controls -> VehicleHandlesVehicleBehaviour + descriptores ")]
    public class VehicleMovableAxisMultiplePositions : VehicleMovable
    { 
        public List<SignalValue> values = new List<SignalValue>();
        public Axis buttonAxis = Axis.Y;

        protected override void SubscribeToInput()
        {
            // Every listed signal is subscribed, not just the base signal.
            foreach (SignalValue signalValue in values)
            {
                inputService.SubscribeButtonPressed(InputCallback, signalValue.signal);
                inputService.SubscribeButtonReleased(InputCallback, signalValue.signal);
            }
        }

        protected override void UnsubscribeToInput()
        {
            foreach (SignalValue signalValue in values)
            {
                inputService.UnsubscribeButtonPressed(InputCallback, signalValue.signal);
                inputService.UnsubscribeButtonReleased(InputCallback, signalValue.signal);
            }
        }

        public override void OnValueChanged(int signal, float axisValue, bool pressedValue)
        {
            Apply(signal);
        }
        
        /// <summary>
        /// While any other listed button is held, the pose set by its event stays. With none held,
        /// the base signal's entry is applied each frame as the rest position. For example, with
        /// entries 11 -&gt; 0, 12 -&gt; 20 and 13 -&gt; 40 and signal 11, holding 13 keeps 40, and
        /// releasing it returns to 0.
        /// </summary>
        private void Update()
        {
            foreach (SignalValue signalValue in values)
            {
                if (signalValue.signal == signal)
                    continue;
                if(inputService.GetButton(signalValue.signal))
                    return;
            }
            Apply(signal);
        }

        private void Apply(int signal)
        {
            // When several entries share a signal the first one wins; a signal with no entry
            // leaves the transform untouched.
            var activeItems = values.Where(c => c.signal == signal).ToList();

            if (!activeItems.Any())
                return;

            transformToMove.localEulerAngles =
                ApplyValueOnAxis(buttonAxis, transformToMove.localEulerAngles, activeItems[0].graphicValue);
        }
    }
    
    /// <summary>
    /// Same press and release logic as VehicleMovableAxisButton, but moves localPosition along
    /// buttonAxis instead of rotating.
    /// </summary>
    [Obsolete("Use UserVehicleBehaviours to handle hardware controls -> VehicleHandlesVehicleBehaviour + descriptores ")]
    public class VehicleMovablePressButton : VehicleMovable
    {
        public Axis buttonAxis = Axis.Y;
        public float initialPosition = 0.0f;
        public float pressedPosition = 0.0f;
        
        public override void OnValueChanged(int signal, float axisValue, bool pressedValue)
        {
            if(pressedValue)
                Apply(pressedPosition);
            else
                Apply(initialPosition);
        }

        private void Apply(float value)
        {
            transformToMove.localPosition = ApplyValueOnAxis(buttonAxis, transformToMove.localPosition, value);
        }
    }

    [Obsolete("Use UserVehicleBehaviours to handle hardware controls -> VehicleHandlesVehicleBehaviour + descriptores ")]
    public class VehicleMovableWheelContinous : VehicleMovable
    {
        public Axis buttonAxis = Axis.Z;
        public float bottomAxisValue = -0.9f;
        public float topAxisValue = 0.9f;
        public float center = 180.0f;
        public float side = 570.0f;

        /// <summary>
        /// The empty override means no button events are hooked; Update reads the axis every frame
        /// instead.
        /// </summary>
        protected override void SubscribeToInput()
        {
            //Axis movables does not use button events for optimization
        }

        private void Update()
        {
            OnValueChanged(signal, inputService.GetAxis(signal), true);
        }

        public override void OnValueChanged(int signal, float axisValue, bool pressedValue)
        {
            Apply(axisValue);
        }

        private void Apply(float value)
        {
            transformToMove.localEulerAngles = ApplyValueOnAxis(buttonAxis, transformToMove.localEulerAngles, GetScaledValue(value));
        }

        private float GetScaledValue(float value)
        {
            // Input is clamped to [-0.9, 0.9] by default and paired with target endpoints center +
            // side = 750 at the bottom and center - side = -390 at the top. The direction is
            // therefore reversed, and the swing spans 570 degrees either side of 180.
            return MathUtils.Scale(Mathf.Clamp(value, bottomAxisValue, topAxisValue), bottomAxisValue, topAxisValue, center + side, center - side);
        }
    }

    /// <summary>
    /// Plain-object counterpart of VehicleMovable that takes its settings from a descriptor;
    /// VehicleHandlesVehicleBehaviour creates it and calls Start, Update and End itself. Each
    /// subclass keeps its own field typed as its matching descriptor.
    /// </summary>
    public class VehicleMovableComponent
    {
        protected readonly IInputService InputService;

        private readonly VehicleMovableDescriptor _descriptor;

        public string HelpName = "";

        /// <summary>
        /// Protected, so it is reached through derived constructors or by reflection with
        /// non-public binding, which VehicleHandlesVehicleBehaviour uses when a descriptor's
        /// Handler is this base type.
        /// </summary>
        protected VehicleMovableComponent(IInputService inputService, VehicleMovableDescriptor descriptor)
        {
            InputService = inputService;
            _descriptor = descriptor;
        }

        public void Start()
        {
            SubscribeToInput();
        }

        public void End()
        {
            UnsubscribeToInput();
        }

        protected virtual void SubscribeToInput()
        {
            // The current axis and button state is applied before subscribing, so the transform
            // matches the hardware at once instead of waiting for the next press or release.
            OnValueChanged(_descriptor.Signal, InputService.GetAxis(_descriptor.Signal), InputService.GetButton(_descriptor.Signal));
            InputService.SubscribeButtonPressed(InputCallback, _descriptor.Signal);
            InputService.SubscribeButtonReleased(InputCallback, _descriptor.Signal);
        }

        protected virtual void UnsubscribeToInput()
        {
            InputService.UnsubscribeButtonPressed(InputCallback, _descriptor.Signal);
            InputService.UnsubscribeButtonReleased(InputCallback, _descriptor.Signal);
        }

        protected void InputCallback(InputEventData data)
        {
            OnValueChanged(data.GetActionId(), data.GetAxis(), data.GetButton());
        }

        /// <summary>
        /// Empty in the base, so a component of the base type listens to input but moves nothing.
        /// </summary>
        protected virtual void OnValueChanged(int signal, float axisValue, bool pressedValue)
        {
        }

        /// <summary>
        /// Called every frame by VehicleHandlesVehicleBehaviour.OnUpdate once it is ready;
        /// event-driven kinds leave it empty.
        /// </summary>
        public virtual void Update()
        {
        }

        protected Vector3 ApplyValueOnAxis(Axis axis, Vector3 baseValue, float valueToApply)
        {
            if (axis == Axis.X)
                baseValue.x = valueToApply;
            if (axis == Axis.Y)
                baseValue.y = valueToApply;
            if (axis == Axis.Z)
                baseValue.z = valueToApply;
            return baseValue;
        }
    }
    
    public class VehicleMovableAxisButtonComponent : VehicleMovableComponent
    {
        private readonly VehicleMovableAxisButtonDescriptor _descriptor;

        /// <summary>
        /// The initial state read in the base Start goes through here too, so a button already held
        /// at start shows PressedPosition immediately.
        /// </summary>
        protected override void OnValueChanged(int signal, float axisValue, bool pressedValue)
        {
            Apply(pressedValue ? _descriptor.PressedPosition : _descriptor.InitialPosition);
        }

        private void Apply(float value)
        {
            _descriptor.TransformToMove.localEulerAngles = ApplyValueOnAxis(_descriptor.ButtonAxis,
                _descriptor.TransformToMove.localEulerAngles, value);
        }

        /// <summary>
        /// The descriptor has to be a VehicleMovableAxisButtonDescriptor, whose Handler names this
        /// type; with any other type the cast leaves _descriptor null.
        /// </summary>
        public VehicleMovableAxisButtonComponent(IInputService inputService, VehicleMovableDescriptor descriptor) : base(
            inputService, descriptor)
        {
            _descriptor = descriptor as VehicleMovableAxisButtonDescriptor;
        }
    }

    public partial class VehicleMovableAxisContinousComponent : VehicleMovableComponent
    {
        private readonly VehicleMovableAxisContinousDescriptor _descriptor;
        /// <summary>
        /// Makes the first reading apply even when it equals the bottom input value.
        /// </summary>
        private bool _defaultValuesApplied = false;

        /// <summary>
        /// Only records the starting color, returning early when there is no renderer; no button
        /// events are subscribed because Update polls the axis each frame.
        /// </summary>
        protected override void SubscribeToInput()
        {
            if (_descriptor.FeedbackRenderer == null)
                return;

            _initialColor = _descriptor.FeedbackRenderer.sharedMaterial.color;
        }

        public override void Update()
        {
            OnValueChanged(_descriptor.Signal, InputService.GetAxis(_descriptor.Signal), true);
        }

        protected override void OnValueChanged(int signal, float axisValue, bool pressedValue)
        {
            // The first call always sets the pose, so the control starts in place.
            if (!_defaultValuesApplied)
            {
                Apply(axisValue);
                _defaultValuesApplied = true;
            }

            // Afterwards, readings exactly equal to BottomValue.inputValue are skipped, leaving
            // the last applied pose and color; the check reads the axis again from the input
            // service rather than using axisValue.
            if (InputService.GetAxis(_descriptor.Signal) == _descriptor.BottomValue.inputValue)
                return;

            Apply(axisValue);
        }

        private void Apply(float value)
        {
            ApplyColor(value);
            _descriptor.TransformToMove.localEulerAngles = ApplyValueOnAxis(_descriptor.ButtonAxis,
                _descriptor.TransformToMove.localEulerAngles, GetScaledValue(value));
        }

        private void ApplyColor(float value)
        {
            if (ObjectUtil.IsNull(_descriptor.FeedbackRenderer))
                return;

            // At or below 0.05 the saved starting color returns; above it, FeedbackColor is
            // written to the shared material.
            var endColor = value <= 0.05f ? _initialColor : _descriptor.FeedbackColor;
            _descriptor.FeedbackRenderer.sharedMaterial.color = endColor;
        }

        private float GetScaledValue(float value)
        {
            // With BottomValue (0, 0) and TopValue (1, 45), a reading of -0.2 is clamped to 0, the
            // bottom of the input range passed to MathUtils.Scale with graphic range 0 to 45.
            var clampedValue = Mathf.Clamp(value, _descriptor.BottomValue.inputValue, _descriptor.TopValue.inputValue);
            return MathUtils.Scale(clampedValue, _descriptor.BottomValue.inputValue, _descriptor.TopValue.inputValue,
                _descriptor.BottomValue.graphicValue, _descriptor.TopValue.graphicValue);
        }

        public VehicleMovableAxisContinousComponent(IInputService inputService, VehicleMovableDescriptor descriptor) :
            base(inputService, descriptor)
        {
            _descriptor = descriptor as VehicleMovableAxisContinousDescriptor;
        }
    }

    public class VehicleMovableAxisContinousVector3Component : VehicleMovableComponent
    {
        private readonly VehicleMovableAxisContinousVector3Descriptor _descriptor;

        /// <summary>
        /// Event-driven: the base Start applies the current reading once, and later changes arrive
        /// only through press and release events of Signal.
        /// </summary>
        protected override void OnValueChanged(int signal, float axisValue, bool pressedValue)
        {
            Apply(axisValue);
        }

        private void Apply(float value)
        {
            _descriptor.TransformToMove.localEulerAngles = GetScaledValue(value);
        }

        private Vector3 GetScaledValue(float value)
        {
            // Normalizes to 0..1 across the input range; Vector3.Lerp clamps that factor, so
            // readings beyond either end hold the matching end rotation.
            var scaledValue =
                MathUtils.Scale(value, _descriptor.BottomValue.inputValue, _descriptor.TopValue.inputValue, 0f, 1f);
            return Vector3.Lerp(_descriptor.BottomValue.graphicValue, _descriptor.TopValue.graphicValue,
                scaledValue);
        }

        public VehicleMovableAxisContinousVector3Component(IInputService inputService,
            VehicleMovableDescriptor descriptor) : base(inputService, descriptor)
        {
            _descriptor = descriptor as VehicleMovableAxisContinousVector3Descriptor;
        }
    }

    /// <summary>
    /// Selects a rotation from Values according to which listed button is pressed; Update falls
    /// back to the entry for the descriptor's Signal when no other listed button is held.
    /// </summary>
    public class VehicleMovableAxisMultiplePositionsComponent : VehicleMovableComponent
    {
        private readonly VehicleMovableAxisMultiplePositionsDescriptor _descriptor;

        /// <summary>
        /// Applies any listed button already held at start, then subscribes to presses only.
        /// Releases need no event because Update restores the rest position each frame.
        /// </summary>
        protected override void SubscribeToInput()
        {
            foreach (SignalValue signalValue in _descriptor.Values)
            {
                if (InputService.GetButton(signalValue.signal))
                    OnValueChanged(signalValue.signal, InputService.GetAxis(signalValue.signal), true);
                InputService.SubscribeButtonPressed(InputCallback, signalValue.signal);
            }
        }

        protected override void UnsubscribeToInput()
        {
            foreach (SignalValue signalValue in _descriptor.Values)
            {
                InputService.UnsubscribeButtonPressed(InputCallback, signalValue.signal);
            }
        }

        protected override void OnValueChanged(int signal, float axisValue, bool pressedValue)
        {
            Apply(signal);
        }

        public override void Update()
        {
            foreach (SignalValue signalValue in _descriptor.Values)
            {
                // The rest signal itself is skipped, so holding it does not block the fallback.
                if (signalValue.signal == _descriptor.Signal)
                    continue;
                if (InputService.GetButton(signalValue.signal))
                    return;
            }

            Apply(_descriptor.Signal);
        }

        private void Apply(int signal)
        {
            // When entries share a signal the first wins; a signal with no entry leaves the
            // transform unchanged.
            var activeItems = _descriptor.Values.Where(c => c.signal == signal).ToList();

            if (!activeItems.Any())
                return;

            _descriptor.TransformToMove.localEulerAngles =
                ApplyValueOnAxis(_descriptor.ButtonAxis, _descriptor.TransformToMove.localEulerAngles,
                    activeItems[0].graphicValue);
        }

        public VehicleMovableAxisMultiplePositionsComponent(IInputService inputService,
            VehicleMovableDescriptor descriptor) : base(inputService, descriptor)
        {
            _descriptor = descriptor as VehicleMovableAxisMultiplePositionsDescriptor;
        }
    }

    public class VehicleMovablePressButtonComponent : VehicleMovableComponent
    {
        private readonly VehicleMovablePressButtonDescriptor _descriptor;

        /// <summary>
        /// Moves localPosition on ButtonAxis to PressedPosition while Signal is held and to
        /// InitialPosition otherwise; the base Start applies the current button state first.
        /// </summary>
        protected override void OnValueChanged(int signal, float axisValue, bool pressedValue)
        {
            Apply(pressedValue ? _descriptor.PressedPosition : _descriptor.InitialPosition);
        }

        private void Apply(float value)
        {
            _descriptor.TransformToMove.localPosition = ApplyValueOnAxis(_descriptor.ButtonAxis,
                _descriptor.TransformToMove.localPosition, value);
        }

        public VehicleMovablePressButtonComponent(IInputService inputService, VehicleMovableDescriptor descriptor) :
            base(inputService, descriptor)
        {
            _descriptor = descriptor as VehicleMovablePressButtonDescriptor;
        }
    }

    public class VehicleMovableWheelContinousComponent : VehicleMovableComponent
    {
        private readonly VehicleMovableWheelContinousDescriptor _descriptor;

        /// <summary>
        /// The empty override skips both the initial read and the event subscriptions; Update sets
        /// the angle every frame.
        /// </summary>
        protected override void SubscribeToInput()
        {
            //Axis movables does not use button events for optimization
        }

        public override void Update()
        {
            OnValueChanged(_descriptor.Signal, InputService.GetAxis(_descriptor.Signal), true);
        }

        protected override void OnValueChanged(int signal, float axisValue, bool pressedValue)
        {
            Apply(axisValue);
        }

        private void Apply(float value)
        {
            _descriptor.TransformToMove.localEulerAngles = ApplyValueOnAxis(_descriptor.ButtonAxis,
                _descriptor.TransformToMove.localEulerAngles, GetScaledValue(value));
        }

        private float GetScaledValue(float value)
        {
            // Same mapping as VehicleMovableWheelContinous: by default the reading is clamped to
            // [-0.9, 0.9] and paired with endpoints 750 and -390, and Center 180 lies halfway
            // between them.
            return MathUtils.Scale(Mathf.Clamp(value, _descriptor.BottomAxisValue, _descriptor.TopAxisValue),
                _descriptor.BottomAxisValue, _descriptor.TopAxisValue, _descriptor.Center + _descriptor.Side,
                _descriptor.Center - _descriptor.Side);
        }

        public VehicleMovableWheelContinousComponent(IInputService inputService, VehicleMovableDescriptor descriptor) :
            base(inputService, descriptor)
        {
            _descriptor = descriptor as VehicleMovableWheelContinousDescriptor;
        }
    }

    /// <summary>
    /// Scene-side settings for VehicleMovableAxisButtonComponent; on each descriptor, Handler names
    /// the component class that reads it.
    /// </summary>
    public sealed class VehicleMovableAxisButtonDescriptor : VehicleMovableDescriptor
    {
        public override Type Handler => typeof(VehicleMovableAxisButtonComponent);

        public Axis ButtonAxis = Axis.Y;
        public float InitialPosition = 0.0f;
        public float PressedPosition = 0.0f;
    }

    public sealed partial class VehicleMovableAxisContinousDescriptor : VehicleMovableDescriptor
    {
        public override Type Handler => typeof(VehicleMovableAxisContinousComponent);
        
        public Axis ButtonAxis = Axis.Y;
        [SerializeField] public FloatPair TopValue = new FloatPair(0.0f, 0.0f);
        [SerializeField] public FloatPair BottomValue = new FloatPair(0.0f, 0.0f);
        [SerializeField] public Renderer FeedbackRenderer;
    }

    public sealed partial class VehicleMovableAxisContinousVector3Descriptor : VehicleMovableDescriptor
    {
        public override Type Handler => typeof(VehicleMovableAxisContinousVector3Component);
        
        /// <summary>
        /// Both endpoint pairs start at input 0 and a zero rotation until they are edited.
        /// </summary>
        public VehicleMovableAxisContinousVector3Descriptor()
        {
            TopValue = new FloatVector3Pair(0.0f, Vector3.zero);
            BottomValue = new FloatVector3Pair(0.0f, Vector3.zero);
        }
    }

    public class VehicleMovableAxisMultiplePositionsDescriptor : VehicleMovableDescriptor
    {
        public override Type Handler => typeof(VehicleMovableAxisMultiplePositionsComponent);
        
        public List<SignalValue> Values = new List<SignalValue>();
        public Axis ButtonAxis = Axis.Y;
    }
    
    public sealed class VehicleMovablePressButtonDescriptor : VehicleMovableDescriptor
    {
        public override Type Handler => typeof(VehicleMovablePressButtonComponent);
        
        public Axis ButtonAxis = Axis.Y;
        public float InitialPosition = 0.0f;
        public float PressedPosition = 0.0f;
    }

    public sealed class VehicleMovableWheelContinousDescriptor : VehicleMovableDescriptor
    {
        public override Type Handler => typeof(VehicleMovableWheelContinousComponent);
        
        public Axis ButtonAxis = Axis.Z;
        public float BottomAxisValue = -0.9f;
        public float TopAxisValue = 0.9f;
        public float Center = 180.0f;
        public float Side = 570.0f;
    }

    /// <summary>
    /// Base descriptor that VehicleHandlesVehicleBehaviour collects from the vehicle. Signal is the
    /// Rewired action id the component reads, and TransformToMove is the transform it drives.
    /// Handler has to name a VehicleMovableComponent type with a constructor taking (IInputService,
    /// VehicleMovableDescriptor).
    /// </summary>
    public class VehicleMovableDescriptor : MonoBehaviour
    {
        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int Signal = 11;
        public Transform TransformToMove;
        public virtual Type Handler => typeof(VehicleMovableComponent);
        public string HelpName = "";
    }

    public class VehicleHandlesVehicleBehaviour : BaseUserVehicleBehaviour
    {
        private List<VehicleMovableComponent> _components;
        private IInputService _inputService;
        private bool _isReady;

        /// <summary>
        /// Zenject method injection supplies the input service handed to every component, so it has
        /// to run before InitWithDependencies.
        /// </summary>
        [Inject]
        void Construct(IInputService inputService)
        {
            _inputService = inputService;
        }

        public override void InitWithDependencies(IContainer container)
        {
            // One component is built per descriptor, from the type each descriptor reports in
            // Handler.
            var vehicleDescriptors = container.GetVehicleComponents<VehicleMovableDescriptor>();
            _components = new List<VehicleMovableComponent>(vehicleDescriptors.Length);

            foreach (var descriptor in vehicleDescriptors)
            {
                var type = descriptor.Handler;
                // Non-public binding lets the protected base constructor be used. A Handler type
                // without a matching (IInputService, VehicleMovableDescriptor) constructor makes
                // CreateInstance throw, and a type that is not a VehicleMovableComponent becomes
                // null and is skipped.
                var component = Activator.CreateInstance(type,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                    new object[] { _inputService, descriptor }, null) as VehicleMovableComponent;
                if (component != null)
                {
                    _components.Add(component);
                    // Each component starts, and so reads its initial state and subscribes, as
                    // soon as it is created.
                    component.Start();
                }
            }

            // OnUpdate ignores frames until this point, so Update never runs on a list that is not
            // yet built.
            _isReady = true;
        }

        /// <summary>
        /// Components stop listening for the duration of a spawn. EndSpawn starts them again, which
        /// also reapplies the current input for kinds that read it on start.
        /// </summary>
        public override void StartSpawn()
        {
            foreach (var component in _components)
            {
                component.End();
            }
        }

        public override void OnUpdate()
        {
            if (!_isReady) return;
            
            foreach (var component in _components)
            {
                component.Update();
            }
        }
        
        public override void EndSpawn()
        {
            foreach (var component in _components)
            {
                component.Start();
            }
        }

        /// <summary>
        /// Every component is ended before the list is cleared, so no subscription outlives it;
        /// setting _isReady to false stops OnUpdate from ticking the components.
        /// </summary>
        public override void Dispose()
        {
            foreach (var component in _components)
            {
                component.End();
            }

            _isReady = false;
            _components?.Clear();
        }
    }
    
    /// <summary>
    /// Serializable pair of an input reading and the graphic value it corresponds to; the
    /// continuous controls use these pairs as range endpoints.
    /// </summary>
    [System.Serializable]
    public class ValuePair<T, K>
    {
        [SerializeField] public T inputValue;
        [SerializeField] public K graphicValue;

        public ValuePair(T inputValue, K graphicValue){
            this.inputValue = inputValue;
            this.graphicValue = graphicValue;
        }
    }

    [System.Serializable]
    public class FloatPair : ValuePair<float, float>
    {
        public FloatPair(float inputValue, float graphicValue) : base(inputValue, graphicValue)
        {
        }
    }
    
    /// <summary>
    /// One entry of a multiple-positions control: the action id to watch and the rotation to apply
    /// when that action is selected.
    /// </summary>
    [System.Serializable]
    public class SignalValue
    {
        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int signal = 11;
        [SerializeField] public float graphicValue;
        public SignalValue(int inputValue, float graphicValue)
        {
            this.signal = inputValue;
            this.graphicValue = graphicValue;
        }
    }
}
