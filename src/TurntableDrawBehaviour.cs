/*
 * Spins a wheel clockwise through four phases, stops it when it passes a target angle and then
 * calls OnEndTurning. StartTurn sets the target and speeds, and Update accelerates to MaxSpeed,
 * holds that speed for KeepTime, then slows to MinSpeed until the wheel is within 20 degrees of a
 * point 240 degrees before the target. After that it keeps slowing, down to 60, until the turn
 * made in one frame crosses the target.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

public class TurntableDrawBehaviour : MonoBehaviour
{
	public Action OnEndTurning;

	public float MaxSpeed = 12;
	public float MinSpeed = 1;
	public float SpeedUpTime = 1.5f;
	public float SpeedDownTime = 3;
	public float KeepTime = 1;

	float VirtualStartAngle;
	float TargetAngle;

	public bool IsTurning;
	public float Speed;
	public int TurningState;

	Transform trans;

	void Awake(){
		trans = transform;
	}

	void Update()
	{
		if (IsTurning)
		{
			if (TurningState == 0) {
				// 加速阶段
				Speed += MaxSpeed / SpeedUpTime * Time.deltaTime;
				// A negative z rotation turns clockwise, which matches GetClockwiseAngle.
				trans.Rotate (new Vector3 (0, 0, -Speed * Time.deltaTime));

				if (Speed >= MaxSpeed) {
					TurningState = 1;
				}

			} else if (TurningState == 1) {
				// 匀速阶段
				KeepTime -= Time.deltaTime;
				trans.Rotate (new Vector3 (0, 0, -Speed * Time.deltaTime));

				if (KeepTime <= 0) {
					TurningState = 2;
				}
			} else if (TurningState == 2) {
				// 匀减速阶段
				if (Speed > MinSpeed) {
					Speed -= MaxSpeed / SpeedDownTime * Time.deltaTime;

					// 保留最低速度
					if (Speed < MinSpeed) {
						Speed = MinSpeed;
					}
				}

				trans.Rotate (new Vector3 (0, 0, -Speed * Time.deltaTime));

				if (Speed <= MinSpeed) {
					var angle = GetClockwiseAngle ();

					if (angle > VirtualStartAngle - 20 && angle < VirtualStartAngle + 20) {
						TurningState = 3;
					}
				}
			} else {
				Speed -= MaxSpeed / SpeedDownTime * Time.deltaTime;

				if (Speed < 60) {
					Speed = 60;
				}

				var angle1 = GetClockwiseAngle ();
				trans.Rotate (new Vector3 (0, 0, -Speed * Time.deltaTime));

				var angle2 = GetClockwiseAngle ();

				// The check covers the whole arc swept this frame, so a fast frame cannot jump
				// past the target.
				if (IsBetween (TargetAngle, angle1, angle2)) {
					EndTurning ();
				}
			}
		}
	}



	bool IsBetween(float angle, float start, float end){
		// A frame that turns across 0 ends past 360.
		if (end < start) {
			end += 360;
			// Example: start 350, end 10 and target 5 become the range 350 to 370 and the angle
			// 365, which lies inside.
			if (angle < start) angle += 360;
		}
		if (angle >= start && angle <= end) {
			return true;
		}

		return false;
	}

	void EndTurning(){
		IsTurning = false;
		if (OnEndTurning != null) OnEndTurning ();
	}




	/// <summary>
	/// 获取当前角度，换算为顺时针角度
	/// </summary>
	public int GetClockwiseAngle()
	{
		// Example: a z of 90 becomes -270 and then 270 clockwise; a z of 0 gives 0. Fractions are
		// truncated.
		var localZ = (int)trans.localEulerAngles.z;

		while(localZ <= -360){
			localZ += 360;
		}

		while(localZ > 0){
			localZ -= 360;
		}

		localZ = -localZ;

		return localZ;
	}


	public void StartTurn(int targetAngle, float maxSpeed = 720, float minSpeed = 300, float speedUpTime = 2f, float speedDownTime = 3f, float keepTime = 2f){

		if (IsTurning) {
			return;
		}

		TargetAngle = targetAngle;
		// Example: a target of 100 gives -140, which wraps to 220, so the last phase turns about
		// 240 degrees to reach the target.
		VirtualStartAngle = TargetAngle - 240;

		if (VirtualStartAngle < 0) VirtualStartAngle += 360;

		TurningState = 0;
		Speed = 0;

		MaxSpeed = maxSpeed;
		MinSpeed = minSpeed;
		SpeedUpTime= speedUpTime;
		SpeedDownTime = speedDownTime;
		KeepTime = keepTime;

		IsTurning = true;
	}
}
