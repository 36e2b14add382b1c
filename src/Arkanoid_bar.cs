/*
 * Moves the bar left or right while a tk2d button is held and keeps it inside x -4 to 4. It
 * publishes each frame's step as _force for the ball to read. A press on either button also sets
 * _startTouch, which the ball uses as its launch signal, and enabling the bar clears that flag
 * again.
 */
using UnityEngine;

public class Arkanoid_bar : MonoBehaviour {

	[HideInInspector]
	public float _force = 0f;

	Vector3 _lastPos;

	public tk2dUIItem _LEFT;
	public tk2dUIItem _RIGHT;

	/// <summary>
	/// This is in units per second, so at 60 fps one frame's step is about 0.33.
	/// </summary>
	float _barSpeed = 20f;
	
	bool _Ltouched = false;	
	bool _Rtouched = false;

	public bool _startTouch = false;

	void Awake() {
		_LEFT.OnDown += this.LeftButtonDown;
		_LEFT.OnUp += this.LeftButtonUp;

		_RIGHT.OnDown += this.RightButtonDown;
		_RIGHT.OnUp += this.RightButtonUp;
	}

	void OnEnable() {
		_startTouch = false;
	}

	void Update() {
		if(!MonoSingleton<ArcadeManager>.inst.IsPlaying) {
			return;
		}
		// The down handlers clear the opposite flag, so at most one direction is active. _force
		// keeps its last value after release or at a limit.
		if(_Ltouched) {
			if(this.transform.localPosition.x > -4f) {
				_force = -(Time.deltaTime * _barSpeed);
				this.transform.localPosition = this.transform.localPosition.pX(-(Time.deltaTime * _barSpeed));
			}
		}
		else if(_Rtouched) {
			if(this.transform.localPosition.x < 4f) {
				_force = Time.deltaTime * _barSpeed;
				this.transform.localPosition = this.transform.localPosition.pX(Time.deltaTime * _barSpeed);
			}
		}
	}

	private void LeftButtonDown() {
		_startTouch = true;
		_Ltouched = true;
		_Rtouched = false;
	}

	private void LeftButtonUp() {
		_Ltouched = false;
		_Rtouched = false;
	}

	private void RightButtonDown() {
		_startTouch = true;
		_Ltouched = false;
		_Rtouched = true;
	}
	
	private void RightButtonUp() {
		_Ltouched = false;
		_Rtouched = false;
	}
}
