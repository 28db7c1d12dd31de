/*
 * Drives three hinge joints from keyboard keys, with one key per direction for each joint, by
 * swapping prebuilt motors.
 */
using UnityEngine;

public class deformableTerrains_test_scene_rb_hingeMover : MonoBehaviour
{

	public KeyCode brazo1Up = KeyCode.O;
	public KeyCode brazo1Down = KeyCode.L;
	public KeyCode brazo2Up = KeyCode.I;
	public KeyCode brazo2Down = KeyCode.K;
	public KeyCode brazo3Up = KeyCode.U;
	public KeyCode brazo3Down = KeyCode.J;
	public float velocity = 1;
	public HingeJoint joint1;
	public HingeJoint joint2;
	public HingeJoint joint3;

	JointMotor jointMotorUp;
	JointMotor jointMotorDown;
	JointMotor stopJointMotor;

	// Use this for initialization
	void Start()
	{
		// The motors are built once with force 100, so changing velocity after Start has no
		// effect.
		jointMotorUp = new JointMotor();
		jointMotorUp.targetVelocity = velocity;
		jointMotorUp.force = 100;


		jointMotorDown = new JointMotor();
		jointMotorDown.targetVelocity = -velocity;
		jointMotorDown.force = 100;

		stopJointMotor = new JointMotor();
		stopJointMotor.targetVelocity = 0;
		stopJointMotor.force = 100;

		joint1.useMotor = true;
		joint2.useMotor = true;
		joint3.useMotor = true;
	}

	// Update is called once per frame
	void Update()
	{
		if (Input.GetKey(brazo1Up))
			joint1.motor = jointMotorUp;
		else if (Input.GetKey(brazo1Down))
			joint1.motor = jointMotorDown;
		else if (Input.GetKey(brazo2Up))
			joint2.motor = jointMotorUp;
		else if (Input.GetKey(brazo2Down))
			joint2.motor = jointMotorDown;
		else if (Input.GetKey(brazo3Up))
			joint3.motor = jointMotorUp;
		else if (Input.GetKey(brazo3Down))
			joint3.motor = jointMotorDown;


		// Releasing a key sets a motor with zero target velocity, which holds the joint. Only the
		// first release in this order is handled in a frame.
		if (Input.GetKeyUp(brazo1Up))
			joint1.motor = stopJointMotor;
		else if (Input.GetKeyUp(brazo1Down))
			joint1.motor = stopJointMotor;
		else if (Input.GetKeyUp(brazo2Up))
			joint2.motor = stopJointMotor;
		else if (Input.GetKeyUp(brazo2Down))
			joint2.motor = stopJointMotor;
		else if (Input.GetKeyUp(brazo3Up))
			joint3.motor = stopJointMotor;
		else if (Input.GetKeyUp(brazo3Down))
			joint3.motor = stopJointMotor;
	}
}
