// Stand-in for the iTS traffic system's TSSimpleCar: the body of a traffic car driven by its AI's throttle, brake and steering (traffic package stand-in).
using UnityEngine;

public class TSSimpleCar : MonoBehaviour
{
	public WheelCollider[] FrontWheels = new WheelCollider[0];
	public WheelCollider[] BackWheels = new WheelCollider[0];
	public Transform CoM;
	public bool superSimplePhysics;
	public GameObject turnLeftLight;
	public GameObject turnRightLight;
	public Shader brakeLightsShader;
	public bool engineAudioEnabled = true;
	public float maxSpeed = 50f;
	protected Transform[] frontWheels;
	protected Transform[] rearWheels;
	protected Rigidbody[] bodies;
	protected Transform myTransform;
	protected Rigidbody body;
	protected TSTrafficAI trafficAI;
	protected AudioSource audioSource;
	protected bool blinking;
	protected float steering;
	protected float brake;
	protected float throttle;
	protected float carSpeed;

	public virtual void Awake()
	{
	}

	public virtual void Start()
	{
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void Update()
	{
	}

	/// <summary>
	/// This is empty in this stub, so the steering, brake and throttle that OnAIUpdate stores never
	/// turn or drive the wheel colliders, unlike the iTS car, which these inputs drive.
	/// </summary>
	protected virtual void FixedUpdate()
	{
	}

	public void OnAIUpdate(float steering, float brake, float throttle, bool isUpSideDown)
	{
		this.steering = steering;
		this.brake = brake;
		this.throttle = throttle;
		BrakeLight(brake > 0 ? 0f : throttle * 10f);
	}

	public void UpdateCarSpeed(float speed)
	{
		carSpeed = speed;
	}

	public virtual void BrakeLight(float myAccel)
	{
	}

	protected virtual void OnTurnLeft(bool isTurning)
	{
	}

	protected virtual void OnTurnRight(bool isTurning)
	{
	}
}
