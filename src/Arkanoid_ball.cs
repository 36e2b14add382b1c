/*
 * Launches and steers the ball. It stays still until the bar reports its first button press, then
 * gets an upward impulse tilted by the bar's current motion. While in play it keeps its vertical
 * speed away from near zero, and each bar hit adds sideways speed taken from the bar's motion. It
 * does nothing while the arcade manager reports that play is off.
 */
using UnityEngine;

public class Arkanoid_ball : MonoBehaviour {
	Arkanoid_bar	_bar;

	Rigidbody2D		_rb;
	
	bool _start = false;

	void Start () {
		_bar = GameObject.Find("Bar").GetComponent<Arkanoid_bar>();
		_rb = this.GetComponent<Rigidbody2D>();
	}

	// Each game enables the ball anew, so it waits for a press again.
	void OnEnable () {
		_start = false;
	}
	
	void Update () {
		if(!MonoSingleton<ArcadeManager>.inst.IsPlaying) {
			return;
		}
		if(!_start && _bar._startTouch) {
			_start = true;
			float launchX = 0f;
			// The launch tilt adds a unit in the bar's direction to its force. For example, force
			// 0.3 gives x 1.3 and an impulse of (13, 10), while zero force launches straight up.
			if(_bar._force > 0f) {
				launchX = 1f + _bar._force;
			}
			else if(_bar._force < 0f) {
				launchX = -1f + _bar._force;
			}
			_rb.AddForce(new Vector2(launchX, 1f) * 10f, ForceMode2D.Impulse);
		}
		if(_start) {
			// Vertical speed below 5 is snapped to 15 in the same direction, so the ball never
			// drifts almost flat. Exactly zero counts as upward.
			if(_rb.velocity.y >= 0) {
				if(_rb.velocity.y < 5f) {
					_rb.velocity = new Vector2(_rb.velocity.x, 15f);
				}
			}
			else if(_rb.velocity.y <= 0) {
				if(_rb.velocity.y > -5f) {
					_rb.velocity = new Vector2(_rb.velocity.x, -15f);
				}
			}
		}
	}

	void OnCollisionEnter2D(Collision2D collider) {
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._BallBounceClip);

		if(collider.gameObject.GetInstanceID() != _bar.gameObject.GetInstanceID()) 
			return;

		// Only bar hits get this far. The bar's last step times 10 is added to the x speed.
		_rb.velocity = new Vector2(_rb.velocity.x + (_bar._force * 10f), _rb.velocity.y);
	}
}
