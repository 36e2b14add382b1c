/*
 * Drives the player in a charge-and-release jumping minigame, reading touch flags, physics and
 * collisions each frame and pushing health, coin, popup and game-over events to the
 * MINIGAME_JUMP_MANAGER singleton. Start picks the skin's animations and the charge limit from
 * DataManager, then StartAnim plays an intro hop and turns physics on. Update advances a small
 * state machine: holding a touch charges a force, releasing applies an impulse, and a second touch
 * in the air gives one fixed double jump. OnCollisionEnter2D handles top landings: it resets the
 * state, starts or stops building police, opens special-platform popups once, and ends the game on
 * landing at zero health. OnCollisionStay2D tilts crane platforms, and the trigger handlers
 * collect coins, meat and birds.
 */
using UnityEngine; 
using System.Collections;
using System.Collections.Generic;
using System;

public class MINIGAME_JUMP_PLAYER_SCRIPT : MonoBehaviour {
	/// <summary>
	/// One jump cycle runs eNone (standing), then eCharging while the touch is held, then eRelease
	/// for the one frame the impulse is applied, then eJumping in the air, then eDoubleJumping
	/// after a second touch; a top landing from either air state returns to eNone.
	/// </summary>
	protected enum State
	{
		eNone,
		eCharging,
		eRelease,
		eJumping,
		eDoubleJumping
	}

	/// <summary>
	/// Holds eNone until StartAnim sets eJumping, so the first landing after the intro hop is
	/// handled as a normal landing.
	/// </summary>
	State _state;
	/// <summary>
	/// Impulse size for the charged jump: reset to 10 when charging starts and raised by one per
	/// frame up to _jumpForceLimite.
	/// </summary>
	float _jumpForce;

	/// <summary>
	/// The 60 here is replaced in Start by the saved limit and raised by _LimitedChange.
	/// </summary>
	float _jumpForceLimite = 60f;
	/// <summary>
	/// The force that fills the gauge bar completely; every gauge fraction is some force divided by
	/// this.
	/// </summary>
	float _maxLimite = 100f;

	tk2dUIProgressBar GaugeProgressbar;
	/// <summary>
	/// Slot 0 is the gauge background, clipped in Start and _LimitedChange to the fraction
	/// limit/max, so it shows how far a charge can go.
	/// </summary>
	tk2dClippedSprite[] GaugeImg = new tk2dClippedSprite[2];
	GameObject GaugeObject;

	int _lastPlatformID;

	tk2dSpriteAnimator _Base;
	tk2dSpriteAnimator _Mask;
	tk2dSpriteAnimator _Smoke;
	tk2dSpriteAnimator _Gas;
	int _maskNum;

	/// <summary>
	/// True while standing on a platform tagged "Crain"; it switches the release direction to the
	/// crane-tilt formula in Update.
	/// </summary>
	bool _bCrain;
	/// <summary>
	/// Transform of the crane or elevator the player stands on. Update pins the player to its
	/// height while the body is kinematic. Each collision and each release clear it.
	/// </summary>
	Transform _tCrain;
	/// <summary>
	/// Tilt in degrees built up in OnCollisionStay2D and written to the crane; beyond ±20 the tower
	/// is destroyed.
	/// </summary>
	float _fCrainRotation = 0f;
	/// <summary>
	/// Horizontal part of the launch direction; the vertical part is always 1 in the release
	/// impulse.
	/// </summary>
	float _fDirectPos = 0.2f;
	/// <summary>
	/// The building last landed on from above, whose police action is started, delayed or stopped
	/// as the player lands and leaves.
	/// </summary>
	PlatformBuilding _Building;

	/// <summary>
	/// Ratio of the charge limit to the full bar, e.g. 60 / 100 = 0.6; shared with other scripts
	/// through JumpGaugePercent.
	/// </summary>
	float GaugePercent;

	public string PlayerState
	{
		// Returns the enum name, e.g. "eCharging" while a touch is held.
		get { return _state.ToString(); }
	}

	public float JumpGaugePercent
	{
		get { return GaugePercent; }
	}

	// Use this for initialization
	void Start () 
	{
		// Skin index: values below 2 use the base animator plus a separate MASK overlay named like
		// "MASK1LAND", while 2 to 11 use full-body clips with the overlay hidden. Any other value
		// matches no branch and plays no new clip.
		_maskNum = DataManager.SharedInstance.MaskNum;

		// The gauge parts are looked up only if a "JumpGauge" child exists. GaugeImg[0] is used
		// just below either way.
		if (transform.FindChild("JumpGauge") != null)
		{
			GaugeObject = transform.FindChild("JumpGauge").gameObject;
			GaugeImg[0] = GaugeObject.GetComponent<tk2dClippedSprite>();
			GaugeProgressbar = GaugeObject.GetComponent<tk2dUIProgressBar>();
			GaugeImg[1] = GaugeObject.transform.FindChild("ChargeGauge").GetComponent<tk2dClippedSprite>();
		}

		_jumpForceLimite = DataManager.SharedInstance.JumpForceLimite;
		// With a saved limit of 60 this gives 0.6, so the background shows 60 percent of the bar
		// width.
		GaugePercent = _jumpForceLimite / _maxLimite;
		GaugeImg[0].ClipRect = new Rect(0, 0, GaugePercent, 1);

		_Base = GetComponent<tk2dSpriteAnimator>();
		_Mask = transform.FindChild("MASK").GetComponent<tk2dSpriteAnimator>();
		_Smoke = transform.FindChild("SMOKE").GetComponent<tk2dSpriteAnimator>();
		_Gas = transform.FindChild("Gas").GetComponent<tk2dSpriteAnimator>();

		if (_maskNum < 2)
		{
			_Base.Play("LAND");
			_Mask.Play(string.Format("MASK{0}LAND", _maskNum));
			if (!_Mask.gameObject.activeSelf)
				_Mask.gameObject.SetActive(true);
		}
		else if (_maskNum == 2)
		{
			_Base.Play("LAND_");
			_Mask.gameObject.SetActive(false);
		}
		else if (_maskNum == 3)
		{
			_Base.Play("LAND_sw");
			_Mask.gameObject.SetActive(false);
		}
		else if (_maskNum == 4)
		{
			_Base.Play("LAND_jason");
			_Mask.gameObject.SetActive(false);
		}
		else if (_maskNum == 5)
		{
			_Base.Play("LAND_santa");
			_Mask.gameObject.SetActive(false);
		}
		else if (_maskNum == 6)
		{
			_Base.Play("LAND_knight");
			_Mask.gameObject.SetActive(false);
		}
		else if (_maskNum == 7)
		{
			_Base.Play("LAND_pirate");
			_Mask.gameObject.SetActive(false);
		}
		else if (_maskNum == 8)
		{
			_Base.Play("LAND_horse");
			_Mask.gameObject.SetActive(false);
		}
		else if (_maskNum == 9)
		{
			_Base.Play("LAND_franken");
			_Mask.gameObject.SetActive(false);
		}
		else if (_maskNum == 10)
		{
			_Base.Play("LAND_swan");
			_Mask.gameObject.SetActive(false);
		}
		else if (_maskNum == 11)
		{
			_Base.Play("LAND_police");
			_Mask.gameObject.SetActive(false);
		}
		// The intro hop is started by name, so it runs as a coroutine after Start returns.
		StartCoroutine("StartAnim");
	}

	/// <summary>
	/// Plays the intro hop. Physics is disabled while a tween moves the player up, then re-enabled
	/// so the player falls onto the first platform. That first collision sets _gameStart and
	/// enables touch input.
	/// </summary>
	IEnumerator StartAnim()
	{
		// Trigger plus kinematic keeps gravity and collisions from fighting the tween during the
		// hop.
		GetComponent<BoxCollider2D>().isTrigger = true;
		GetComponent<Rigidbody2D>().isKinematic = true;

		yield return new WaitForSeconds(0.1f);

		if (_maskNum < 2)
		{
			MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._JumpClip);
			_Base.Play("JUMP");
			if (!_Mask.gameObject.activeSelf)
				_Mask.gameObject.SetActive(true);
			_Mask.Play(string.Format("MASK{0}JUMP", _maskNum));
		}
		else if (_maskNum == 2)
		{
			_Base.Play("JUMP_");
		}
		else if (_maskNum == 3)
		{
			_Base.Play("JUMP_sw");
		}
		else if (_maskNum == 4)
		{
			_Base.Play("JUMP_jason");
		}
		else if (_maskNum == 5)
		{
			_Base.Play("JUMP_santa");
		}
		else if (_maskNum == 6)
		{
			_Base.Play("JUMP_knight");
		}
		else if (_maskNum == 7)
		{
			_Base.Play("JUMP_pirate");
		}
		else if (_maskNum == 8)
		{
			_Base.Play("JUMP_horse");
		}
		else if (_maskNum == 9)
		{
			_Base.Play("JUMP_franken");
		}
		else if (_maskNum == 10)
		{
			_Base.Play("JUMP_swan");
		}
		else if (_maskNum == 11)
		{
			_Base.Play("JUMP_police");
		}
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._JumpClip);
		// Lifts the player to local y 8 over 0.3 seconds, which the following 0.3 second wait
		// matches before physics returns.
		LeanTween.moveLocalY(gameObject, 8, 0.3f).setEase(LeanTweenType.easeOutCirc);

		yield return new WaitForSeconds(0.3f);

		// Sets the depth to -2 and the state to eJumping, so the landing that follows runs the
		// landing branch of OnCollisionEnter2D.
		transform.localPosition = transform.localPosition.sZ(-2f);
		_state = State.eJumping;
		GetComponent<BoxCollider2D>().isTrigger = false;
		GetComponent<Rigidbody2D>().isKinematic = false;

		// A HowToPlay value of 0 opens the how-to-play popup once the hop ends.
		if (DataManager.SharedInstance.HowToPlay == 0)
		{
			MonoSingleton<OptionManager>.inst.HowToPlayOpen();
		}
	}//IEnumerator StartAnim()

	/// <summary>
	/// Each call raises the charge limit by 10 and saves it as an integer. For example, 60 becomes
	/// 70, and the gauge background widens from 0.6 to 0.7 of the bar.
	/// </summary>
	public void _LimitedChange()
	{
		_jumpForceLimite = _jumpForceLimite + 10f;
		GaugePercent = _jumpForceLimite / _maxLimite;

		DataManager.SharedInstance.JumpForceLimite = Convert.ToInt32(_jumpForceLimite);
		DataManager.SharedInstance.SaveData();

		GaugeImg[0].ClipRect = new Rect(0, 0, GaugePercent, 1);
	}
	
	/// <summary>
	/// Current touch state written by the touch handlers and read every frame by Update; the state
	/// machine reacts to its level, not to edges.
	/// </summary>
	private bool _bTouch;
	private bool _bDie;
	public EatEffect _eatEffect;
	/// <summary>
	/// False until the first collision, so touches during the intro hop are ignored.
	/// </summary>
	bool _gameStart = false;
	/// <summary>
	/// Sets the touch flag unless the game has not started, health is 0, or the tutorial is
	/// running. A charge or double jump cannot begin at 0 health.
	/// </summary>
	void TouchDown()
	{
		if (!_gameStart)
			return;
		if (MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.HealthCount == 0)
			return;
		if (MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._tutomanager._tutorial)
			return;
		_bTouch = true;
	}//void TouchDown()
	
	/// <summary>
	/// Clears the touch flag, with no health check, so a charge that is already running can still
	/// be released at 0 health.
	/// </summary>
	void TouchUp()
	{
		if (!_gameStart)
			return;

		if (MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._tutomanager._tutorial)
			return;
		_bTouch = false;
	}//void TouchUp()
	
	void Update () 
	{
		// While the game is not playing or any popup is open, the whole update is skipped. A touch
		// flag set meanwhile takes effect once the popups close.
		if (!MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.IsPlaying
			|| MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.ShopActive
			|| MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.SlotPopup.GetComponent<SlotManager>().MainObject.activeSelf
			|| MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._TrainingManager.IsOpen
			|| MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._Training2Manager.IsOpen
			|| MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._ArcadeManager.IsOpen
			|| MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._JailBreakerManager.IsOpen
			|| MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._CollectionRewardManager.IsOpen)
			return;

		// On an elevator (CrainElv) the body is kinematic, so the player is held 0.6 above the
		// elevator's position each frame so it rides along.
		if (rigidbody2D.isKinematic
			&& _tCrain != null)
		{
			transform.position = transform.position.sY(_tCrain.position.y + 0.6f);
		}

		// A charge can only start from standing. It zeroes the bar, shows the gauge and starts the
		// force at 10.
		if (_state == State.eNone && _bTouch)
		{
			_state = State.eCharging;
			GaugeProgressbar.Value = 0;
			GaugeObject.SetActive(true);
			if (_maskNum < 2)
			{
				if (!_Base.IsPlaying("CHARGE"))
				{
					_Base.Play("CHARGE");
					if (!_Mask.gameObject.activeSelf)
						_Mask.gameObject.SetActive(true);
					_Mask.Play(string.Format("MASK{0}CHARGE", _maskNum));
				}
			}
			else if (_maskNum == 2)
			{
				if (!_Base.IsPlaying("CHARGE_"))
				{
					_Base.Play("CHARGE_");
				}
			}
			else if (_maskNum == 3)
			{
				if (!_Base.IsPlaying("CHARGE_sw"))
				{
					_Base.Play("CHARGE_sw");
				}
			}
			else if (_maskNum == 4)
			{
				if (!_Base.IsPlaying("CHARGE_jason"))
				{
					_Base.Play("CHARGE_jason");
				}
			}
			else if (_maskNum == 5)
			{
				if (!_Base.IsPlaying("CHARGE_santa"))
				{
					_Base.Play("CHARGE_santa");
				}
			}
			else if (_maskNum == 6)
			{
				if (!_Base.IsPlaying("CHARGE_knight"))
				{
					_Base.Play("CHARGE_knight");
				}
			}
			else if (_maskNum == 7)
			{
				if (!_Base.IsPlaying("CHARGE_pirate"))
				{
					_Base.Play("CHARGE_pirate");
				}
			}
			else if (_maskNum == 8)
			{
				if (!_Base.IsPlaying("CHARGE_horse"))
				{
					_Base.Play("CHARGE_horse");
				}
			}
			else if (_maskNum == 9)
			{
				if (!_Base.IsPlaying("CHARGE_franken"))
				{
					_Base.Play("CHARGE_franken");
				}
			}
			else if (_maskNum == 10)
			{
				if (!_Base.IsPlaying("CHARGE_swan"))
				{
					_Base.Play("CHARGE_swan");
				}
			}
			else if (_maskNum == 11)
			{
				if (!_Base.IsPlaying("CHARGE_police"))
				{
					_Base.Play("CHARGE_police");
				}
			}
			_jumpForce = 10;
		}
		// Charging adds 1 per frame until the force reaches the limit, so charge speed depends on
		// frame rate. With limit 60 the force runs 10, 11 … 60 and then stops.
		if (_state == State.eCharging && _jumpForce < _jumpForceLimite)
		{
			_jumpForce++;
			// Resets the gauge to world rotation zero so the bar stays level while the player is
			// tilted on a crane.
			GaugeObject.transform.rotation = Quaternion.identity;
			// This reduces to _jumpForce / _maxLimite, so the bar fills to the same fraction as
			// the clipped background from Start. Example: force 60, limit 60, max 100 gives 60/60
			// * 0.6 = 0.6.
			GaugeProgressbar.Value = _jumpForce / _jumpForceLimite * (_jumpForceLimite / _maxLimite);
		}
		// Lifting the touch during a charge releases the jump. The impulse itself is applied in
		// the eRelease block below in the same frame.
		if (_state == State.eCharging && !_bTouch)
		{
			_state = State.eRelease;

			// When leaving an elevator, the player is first raised to 0.8 above it, higher than
			// the 0.6 hold height, before the body turns dynamic again.
			if (rigidbody2D.isKinematic
				&& _tCrain != null)
			{
				transform.position = transform.position.sY(_tCrain.position.y + 0.8f);
			}
			rigidbody2D.isKinematic = false;

			JumpSound();

			// In arcade mode every charged jump costs one health point. HealthChange is called in
			// every mode.
			if (DataManager.SharedInstance.GameType == EGameType.eArcade)
				MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.HealthCount -= 1;
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.HealthChange();

			// The building being left gets PoliceDelay set; landing back on the same building
			// clears it again.
			if (_Building != null)
				_Building.PoliceDelay = true;

			// On a crane, the jump goes against the tilt. tempPower is -rotation × 0.02, pushed
			// out to a size between 0.3 and 0.4. For example, rotation -15 gives 0.3 (rightward),
			// rotation 10 gives -0.2, clamped to -0.3 (leftward), and rotation 0 gives 0, which
			// takes the else branch and becomes 0.3.
			if (_bCrain)
			{
				var tempPower = (-_fCrainRotation * 0.02f);
				if (tempPower < 0)
				{
					_fDirectPos = Mathf.Clamp(tempPower, -0.4f, -0.3f);
				}
				else
				{
					_fDirectPos = Mathf.Clamp(tempPower, 0.3f, 0.4f);
				}
			}
			else
			{
				// Off a crane the launch always leans right by 0.25.
				_fDirectPos = 0.25f;
			}
			// Clears the crane ties so Update stops pinning and rotating the player to it after
			// take-off.
			_fCrainRotation = 0;
			_tCrain = null;
			_bCrain = false;
		}
		if (_state == State.eRelease)
		{
			// Detaches the player from a spin building it may have been parented to, so the launch
			// is not carried by the spinning platform.
			transform.parent = null;
			_platformSpin = null;
			LeanTween.scaleY(gameObject, 1, 0.1f);
			// Velocity and spin are zeroed so the impulse alone sets the launch.
			rigidbody2D.velocity = Vector2.zero;
			rigidbody2D.angularVelocity = 0;
			// Example: 0.25 sideways with force 60 gives an impulse of (15, 60); a crane release
			// at 0.4 with the same force gives (24, 60).
			rigidbody2D.AddForce(new Vector2(_fDirectPos, 1) * _jumpForce, ForceMode2D.Impulse);
			_state = State.eJumping;
			if (_maskNum < 2)
			{
				if (!_Base.IsPlaying("JUMP"))
				{
					_Base.Play("JUMP");
					if (!_Mask.gameObject.activeSelf)
						_Mask.gameObject.SetActive(true);
					_Mask.Play(string.Format("MASK{0}JUMP", _maskNum));
				}
			}
			else if (_maskNum == 2)
			{
				if (!_Base.IsPlaying("JUMP_"))
				{
					_Base.Play("JUMP_");
				}
			}
			else if (_maskNum == 3)
			{
				if (!_Base.IsPlaying("JUMP_sw"))
				{
					_Base.Play("JUMP_sw");
				}
			}
			else if (_maskNum == 4)
			{
				if (!_Base.IsPlaying("JUMP_jason"))
				{
					_Base.Play("JUMP_jason");
				}
			}
			else if (_maskNum == 5)
			{
				if (!_Base.IsPlaying("JUMP_santa"))
				{
					_Base.Play("JUMP_santa");
				}
			}
			else if (_maskNum == 6)
			{
				if (!_Base.IsPlaying("JUMP_knight"))
				{
					_Base.Play("JUMP_knight");
				}
			}
			else if (_maskNum == 7)
			{
				if (!_Base.IsPlaying("JUMP_pirate"))
				{
					_Base.Play("JUMP_pirate");
				}
			}
			else if (_maskNum == 8)
			{
				if (!_Base.IsPlaying("JUMP_horse"))
				{
					_Base.Play("JUMP_horse");
				}
			}
			else if (_maskNum == 9)
			{
				if (!_Base.IsPlaying("JUMP_franken"))
				{
					_Base.Play("JUMP_franken");
				}
			}
			else if (_maskNum == 10)
			{
				if (!_Base.IsPlaying("JUMP_swan"))
				{
					_Base.Play("JUMP_swan");
				}
			}
			else if (_maskNum == 11)
			{
				if (!_Base.IsPlaying("JUMP_police"))
				{
					_Base.Play("JUMP_police");
				}
			}
			MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._JumpClip);
			GaugeObject.SetActive(false);
		}
		// A second touch in the air gives one double jump. eDoubleJumping does not match this
		// check, so there is no third jump before landing. The release frame cannot trigger it,
		// because release only happens once the touch flag is false.
		if (_state == State.eJumping && _bTouch) //더블점프
		{
			LeanTween.rotateZ(gameObject, -10f, 0.1f);
			_state = State.eDoubleJumping;
			MonoSingleton<AudioManager>.inst.GasRandomPlay();
			rigidbody2D.velocity = Vector2.zero;
			rigidbody2D.angularVelocity = 0;
			// A fixed impulse of (10, 44), independent of the charged force, applied after zeroing
			// velocity so a falling player still rises.
			rigidbody2D.AddForce(new Vector2(0.25f, 1.1f) * 40, ForceMode2D.Impulse);
			_Gas.Play();
			if (_maskNum < 2)
			{
				if (!_Base.IsPlaying("DoubleJUMP"))
				{
					_Base.Play("DoubleJUMP");
					if (!_Mask.gameObject.activeSelf)
						_Mask.gameObject.SetActive(true);
					_Mask.Play(string.Format("DoubleMASK{0}JUMP", _maskNum));
				}
			}
			else if (_maskNum == 2)
			{
				if (!_Base.IsPlaying("DoubleJUMP_"))
				{
					_Base.Play("DoubleJUMP_");
				}
			}
			else if (_maskNum == 3)
			{
				if (!_Base.IsPlaying("DoubleJUMP_sw"))
				{
					_Base.Play("DoubleJUMP_sw");
				}
			}
			else if (_maskNum == 4)
			{
				if (!_Base.IsPlaying("DoubleJUMP_jason"))
				{
					_Base.Play("DoubleJUMP_jason");
				}
			}
			else if (_maskNum == 5)
			{
				if (!_Base.IsPlaying("DoubleJUMP_santa"))
				{
					_Base.Play("DoubleJUMP_santa");
				}
			}
			else if (_maskNum == 6)
			{
				if (!_Base.IsPlaying("DoubleJUMP_knight"))
				{
					_Base.Play("DoubleJUMP_knight");
				}
			}
			else if (_maskNum == 7)
			{
				if (!_Base.IsPlaying("DoubleJUMP_pirate"))
				{
					_Base.Play("DoubleJUMP_pirate");
				}
			}
			else if (_maskNum == 8)
			{
				if (!_Base.IsPlaying("DoubleJUMP_horse"))
				{
					_Base.Play("DoubleJUMP_horse");
				}
			}
			else if (_maskNum == 9)
			{
				if (!_Base.IsPlaying("DoubleJUMP_franken"))
				{
					_Base.Play("DoubleJUMP_franken");
				}
			}
			else if (_maskNum == 10)
			{
				if (!_Base.IsPlaying("DoubleJUMP_swan"))
				{
					_Base.Play("DoubleJUMP_swan");
				}
			}
			else if (_maskNum == 11)
			{
				if (!_Base.IsPlaying("DoubleJUMP_police"))
				{
					_Base.Play("DoubleJUMP_police");
				}
			}

			// The double jump costs health in arcade mode the same way a charged jump does.
			if (DataManager.SharedInstance.GameType == EGameType.eArcade)
				MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.HealthCount -= 1;
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.HealthChange();
		}
		// While falling faster than 10 units per second, the player's tilt is eased back toward
		// upright at 50 degrees per second.
		if (rigidbody2D.velocity.y < -10f)
		{
			// eulerAngles.z is read in the 0–360 range. A small clockwise tilt shows up as 340–360
			// and is raised toward 360. For example, 10 degrees becomes 9 after a 0.02 second
			// frame. Tilts outside those bands snap to 0.
			float tempAngle = transform.eulerAngles.z;
			if (tempAngle > 0 && tempAngle < 20)
				tempAngle -= (Time.deltaTime * 50f);
			else if ((tempAngle < 0 && tempAngle > -20) || (tempAngle < 360 && tempAngle > 340))
				tempAngle += (Time.deltaTime * 50f);
			else
				tempAngle = 0;
			transform.eulerAngles = new Vector3(0, 0, tempAngle);
		}
		// While standing on a crane, the player copies its local rotation so it tilts along with
		// the platform.
		if (_bCrain && _tCrain != null)
		{
			transform.localRotation = _tCrain.localRotation;
		}
	}//void Update ()
	
	/// <summary>
	/// Runs for every contact. Pieces and helicopters are handled first and return early. A top
	/// landing ends the air state, then building police, platform popups and zero-health game over
	/// are resolved by the other object's component or tag.
	/// </summary>
	void OnCollisionEnter2D(Collision2D collision) 
	{
		// The first collision of any kind, normally the intro landing, turns on touch input.
		if (!_gameStart)
			_gameStart = true;

		// _tCrain is still set only if no release or collision has cleared it since the last crane
		// or elevator contact, so tilt carries over only across back-to-back contacts with it.
		if (_tCrain == null)
			_fCrainRotation = 0f;

		_tCrain = null;
		transform.eulerAngles = Vector3.zero;
		// Disables the piece's own collider so the player passes through it on later frames.
		if (collision.gameObject.tag == "piece")
		{
			collision.collider.enabled = false;
			return;
		}

		if (collision.collider.tag == "helicopter")
		{
			MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._JailTouchClip);
			collision.gameObject.GetComponent<HelicopterManager>().DestroyHeli();
			return;
		}

		transform.localRotation = Quaternion.identity;

		// Only a contact from above, as judged by CollisionCheck, counts as a landing. Side hits
		// in the air leave the state unchanged.
		if(_state == State.eJumping || _state == State.eDoubleJumping)
		{
			if (CollisionCheck(collision))
			{
				_state = State.eNone;
				if (_maskNum < 2)
				{
						if (!_Mask.gameObject.activeSelf)
							_Mask.gameObject.SetActive(true);
						_Base.Play("LAND");
						_Mask.Play(string.Format("MASK{0}LAND", _maskNum));
				}
				else if (_maskNum == 2)
				{
						_Base.Play("LAND_");
				}
				else if (_maskNum == 3)
				{
						_Base.Play("LAND_sw");
				}
				else if (_maskNum == 4)
				{
						_Base.Play("LAND_jason");
				}
				else if (_maskNum == 5)
				{
						_Base.Play("LAND_santa");
				}
				else if (_maskNum == 6)
				{
						_Base.Play("LAND_knight");
				}
				else if (_maskNum == 7)
				{
						_Base.Play("LAND_pirate");
				}
				else if (_maskNum == 8)
				{
						_Base.Play("LAND_horse");
				}
				else if (_maskNum == 9)
				{
						_Base.Play("LAND_franken");
				}
				else if (_maskNum == 10)
				{
						_Base.Play("LAND_swan");
				}
				else if (_maskNum == 11)
				{
						_Base.Play("LAND_police");
				}
				MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._LandClip);

				if (CollisionCheck(collision))
				{
					_Smoke.Play();
					MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.BirdAction();
				}
			}
		}

		// Landing on a building while health is 0 ends the game. Landing on a new building stops
		// the police on the old one and starts them on the new one; the start happens only for a
		// top landing.
		if(collision.gameObject.GetComponent<PlatformBuilding>() != null) //빌딩
		{
			if (MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.HealthCount == 0)
			{
				if (CollisionCheck(collision))
				{
					MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._PoliceCar = true;
					MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.GameOver();
				}
			}
			else if (_Building != collision.gameObject.GetComponent<PlatformBuilding>())
			{
				if (_Building != null)
					_Building.PoliceStop();

				if (CollisionCheck(collision))
				{
					_Building = collision.gameObject.GetComponent<PlatformBuilding>();
					_Building.PoliceAction();
				}
			}
			else
			{
				// Landing again on the same building cancels the PoliceDelay that the last release
				// set.
				_Building.PoliceDelay = false;
			}
		}
		else
		{
			// Any non-building contact stops the last building's police and forgets it.
			if (_Building != null)
				_Building.PoliceStop();
			_Building = null;
		}

		// Any collider other than "GameManager" or layer 8 must have an integer name, because
		// Convert.ToInt32 throws a FormatException otherwise. The number is passed to SetCount.
		if(collision.gameObject.name != "GameManager"
			&& collision.gameObject.layer != 8)
		{
			_lastPlatformID = collision.gameObject.GetInstanceID();
			int id = Convert.ToInt32(collision.gameObject.name);
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.SetCount(id);
			// The crane sound plays only on the first contact. Later contacts with a crane keep
			// _bCrain true without replaying it.
			if(collision.gameObject.tag == "Crain")
			{
				if (!_bCrain)
					MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._CrainClip);
				_bCrain = true;
				_tCrain = collision.transform;
			}
			else if (collision.gameObject.tag == "Shop")
			{
				// Special platforms share one pattern. The first top landing marks the platform
				// and opens its popup; a later top landing ends the game if health is 0 and that
				// popup is closed.
				if (collision.gameObject.GetComponent<PlatformShop>() != null)
				{
					PlatformShop newShop = collision.gameObject.GetComponent<PlatformShop>();
					if (CollisionCheck(collision))
					{
						if (!newShop._bShopOpen)
						{
							newShop._bShopOpen = true;
							MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.ShopOpen();
							MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._ShopBuildingClip);
						}
						else if (!MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.ShopMainActive()
							&& MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.HealthCount == 0)
						{
							MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._PoliceCar = true;
							MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.GameOver();
						}
					}
				}
			}
			else if (collision.gameObject.tag == "Slot")
			{
				// Same open-once pattern as the shop, using PlatformSlot and the slot popup's
				// MainObject.
				PlatformSlot newSlot = collision.gameObject.GetComponent<PlatformSlot>();
				if (CollisionCheck(collision))
				{
					if (!newSlot._bSlotOpen)
					{
						newSlot._bSlotOpen = true;
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.SlotPopup.GetComponent<SlotManager>().SlotOpen();
						MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
					}
					else if (!MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.SlotPopup.transform.FindChild("MainObject").gameObject.activeSelf
						&& MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.HealthCount == 0)
					{
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._PoliceCar = true;
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.GameOver();
					}
				}
			}
			else if (collision.gameObject.tag == "Arcade")
			{
				PlatformArcade _platformArcade = collision.gameObject.GetComponent<PlatformArcade>();
				if (CollisionCheck(collision))
				{
					if (!_platformArcade._bArcadeOpen)
					{
						_platformArcade._bArcadeOpen = true;
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.ArcadeOpen();
						MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._ArcadeBuildingClip);
					}
					else if (!MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._ArcadeManager.MainObject.activeSelf
						&& MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.HealthCount == 0)
					{
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._PoliceCar = true;
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.GameOver();
					}
				}
			}
			else if (collision.gameObject.tag == "CollectionTower")
			{
				// The collection tower gives its gift directly and switches the gift display off
				// instead of opening a popup.
				PlatformCollectionTower _platformCollection = collision.gameObject.GetComponent<PlatformCollectionTower>();
				if (CollisionCheck(collision))
				{
					if (!_platformCollection._bCollectionOpen)
					{
						_platformCollection._bCollectionOpen = true;
						_platformCollection.GIFT_OFF();
						MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._GiftClip);
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.GetGift();
						MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._CollectionBuildingClip);
					}
					else if (!MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._CollectionRewardManager.IsOpen
						&& MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.HealthCount == 0)
					{
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._PoliceCar = true;
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.GameOver();
					}
				}
			}
			else if (collision.gameObject.tag == "Training")
			{
				PlatformTraining _platformTraining = collision.gameObject.GetComponent<PlatformTraining>();
				if (CollisionCheck(collision))
				{
					if (!_platformTraining._bTrainingOpen)
					{
						_platformTraining._bTrainingOpen = true;
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.TrainingOpen();
					}
					else if (!MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._TrainingManager.MainObject.activeSelf
						&& !MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._Training2Manager.transform.FindChild("MainObject").gameObject.activeSelf
						&& MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.HealthCount == 0)
					{
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._PoliceCar = true;
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.GameOver();
					}
				}
			}
			else if (collision.gameObject.tag == "CrainElv")
			{
				// A top landing on an elevator makes the body kinematic, and Update then holds the
				// player on it. At 0 health the elevator is cancelled through its parent's
				// PlatformTower2 before game over.
				if (CollisionCheck(collision))
				{
					_tCrain = collision.transform;
					rigidbody2D.isKinematic = true;
					if (MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.HealthCount == 0)
					{
						collision.transform.parent.GetComponent<PlatformTower2>().ElvCancel();
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._PoliceCar = true;
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.GameOver();
					}
				}
			}
			else if (collision.gameObject.tag == "StartBuilding")
			{
				// The start building ends the game at 0 health on any contact, without the
				// top-landing check.
				if (MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.HealthCount == 0)
				{
					MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._PoliceCar = true;
					MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.GameOver();
				}
			}
			else if (collision.gameObject.tag == "SpinBuilding")
			{
				// The player is parented to the spin building so it rotates along. At 0 health the
				// spin tween is stopped, and ContinePlayer can resume it.
				if (CollisionCheck(collision))
				{
					transform.parent = collision.transform;
					if (MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.HealthCount == 0)
					{
						// The PlatformSpin component sits two levels above the collider.
						_platformSpin = collision.transform.parent.parent.GetComponent<PlatformSpin>();
						_platformSpin.StopTween();
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._PoliceCar = true;
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.GameOver();
					}
				}
			}
		}
			
	}//void OnCollisionEnter2D(Collision2D collision) 
	
	/// <summary>
	/// Runs every physics step while touching something. On a crane, the tilt grows toward the side
	/// the player stands on at 20 degrees per second. Any other contact keeps the tilt at 0 and the
	/// player upright.
	/// </summary>
	void OnCollisionStay2D(Collision2D collision) 
	{
		if (collision.gameObject.tag == "Crain"
			&& _tCrain != null)
		{
			// Example: standing to the left of the crane's centre for 0.5 seconds adds 10 degrees;
			// after just over 1 second the tilt passes 20 and the tower is destroyed.
			if (_tCrain.position.x > transform.position.x)
				_fCrainRotation += Time.deltaTime * 20f;
			else if (_tCrain.position.x < transform.position.x)
				_fCrainRotation -= Time.deltaTime * 20f;
			else
				Debug.Log("Surprise");

			// Past ±20 degrees the parent PlatformTower is destroyed and the manager's
			// bCrainDestroy flag is raised. Otherwise the new angle is written to the crane.
			if (_fCrainRotation < -20f)
			{
				_tCrain.parent.GetComponent<PlatformTower>().TowerDestroy();
				MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.bCrainDestroy = true;
			}
			else if (_fCrainRotation > 20f)
			{
				_tCrain.parent.GetComponent<PlatformTower>().TowerDestroy();
				MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.bCrainDestroy = true;
			}
			else
				_tCrain.eulerAngles = new Vector3(0, 0, _fCrainRotation);
		}
		else
		{
			_fCrainRotation = 0f;
			transform.localRotation = Quaternion.identity;
		}
	}//void OnCollisionStay2D(Collision2D collision)

	/// <summary>
	/// Rereads the skin from DataManager and plays its landing clip. The mask overlay is shown for
	/// skins below 2 and hidden for 2 to 11.
	/// </summary>
	public void MaskChange()
	{
		_maskNum = DataManager.SharedInstance.MaskNum;
		if (_maskNum < 2)
		{
			if (!_Mask.gameObject.activeSelf)
				_Mask.gameObject.SetActive(true);
			_Base.Play("LAND");
			_Mask.Play(string.Format("MASK{0}LAND", _maskNum));
		}
		else if (_maskNum == 2)
		{
			_Base.Play("LAND_");
			_Mask.gameObject.SetActive(false);
		}
		else if (_maskNum == 3)
		{
			_Base.Play("LAND_sw");
			_Mask.gameObject.SetActive(false);
		}
		else if (_maskNum == 4)
		{
			_Base.Play("LAND_jason");
			_Mask.gameObject.SetActive(false);
		}
		else if (_maskNum == 5)
		{
			_Base.Play("LAND_santa");
			_Mask.gameObject.SetActive(false);
		}
		else if (_maskNum == 6)
		{
			_Base.Play("LAND_knight");
			_Mask.gameObject.SetActive(false);
		}
		else if (_maskNum == 7)
		{
			_Base.Play("LAND_pirate");
			_Mask.gameObject.SetActive(false);
		}	
		else if (_maskNum == 8)
		{
			_Base.Play("LAND_horse");
			_Mask.gameObject.SetActive(false);
		}
		else if (_maskNum == 9)
		{
			_Base.Play("LAND_franken");
			_Mask.gameObject.SetActive(false);
		}
		else if (_maskNum == 10)
		{
			_Base.Play("LAND_swan");
			_Mask.gameObject.SetActive(false);
		}
		else if (_maskNum == 11)
		{
			_Base.Play("LAND_police");
			_Mask.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Plays the current skin's landing clip, then freezes the player: zero velocity, upright,
	/// kinematic. The state is not changed. ContinePlayer turns physics back on.
	/// </summary>
	public void PlayerNone()
	{
		if (_maskNum < 2)
		{
			if (!_Mask.gameObject.activeSelf)
				_Mask.gameObject.SetActive(true);
			_Base.Play("LAND");
			_Mask.Play(string.Format("MASK{0}LAND", _maskNum));
		}
		else if (_maskNum == 2)
		{
			_Base.Play("LAND_");
		}
		else if (_maskNum == 3)
		{
			_Base.Play("LAND_sw");
		}
		else if (_maskNum == 4)
		{
			_Base.Play("LAND_jason");
		}
		else if (_maskNum == 5)
		{
			_Base.Play("LAND_santa");

		}
		else if (_maskNum == 6)
		{
			_Base.Play("LAND_knight");
		}
		else if (_maskNum == 7)
		{
			_Base.Play("LAND_pirate");
		}
		else if (_maskNum == 8)
		{
			_Base.Play("LAND_horse");
		}
		else if (_maskNum == 9)
		{
			_Base.Play("LAND_franken");
		}
		else if (_maskNum == 10)
		{
			_Base.Play("LAND_swan");
		}
		else if (_maskNum == 11)
		{
			_Base.Play("LAND_police");
		}
		// Kinematic stops gravity from moving the player while it is frozen.
		rigidbody2D.velocity = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		rigidbody2D.isKinematic = true;
	}

	void JumpSound()
	{
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._Jump07Clip);
	}

	/// <summary>
	/// Handles pickups on first overlap. Gold and Gold5 add 1 or 5 coins and are hidden. Meat
	/// refills health to MaxHealth. A bird, while no popup is open, bobs, plays its attack, gives 1
	/// coin and loses its collider.
	/// </summary>
	void OnTriggerEnter2D(Collider2D _item)
	{
		if (_item.tag == "Gold")
		{
			_item.gameObject.SetActive(false);
			_eatEffect.transform.position = _item.transform.position.pZ(-0.1f);
			_eatEffect.AnimPlay();
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinChange(1);
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinMoveEvent(_item.transform.position, 0f, 1);
			MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
		}
		if (_item.tag == "Meet")
		{
			_eatEffect.transform.position = _item.transform.position.pZ(-0.1f);
			_eatEffect.AnimPlay();
			// Meat sets health straight to the maximum rather than adding to it.
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.HealthCount = MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.MaxHealth;
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.HealthChange();
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.MeatMoveEvent(_item.transform.position);
			MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._GaugeUpClip);
			_item.gameObject.SetActive(false);
		}

		if (_item.tag == "Bird")
		{
			// Uses the same popup gate as Update. A bird touched while a popup is open keeps its
			// collider, so OnTriggerStay2D can still score it after the popup closes.
			if (!MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.IsPlaying
			|| MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.ShopActive
			|| MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.SlotPopup.GetComponent<SlotManager>().MainObject.activeSelf
			|| MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._TrainingManager.IsOpen
			|| MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._Training2Manager.IsOpen
			|| MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._ArcadeManager.IsOpen
			|| MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._JailBreakerManager.IsOpen
			|| MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._CollectionRewardManager.IsOpen)
				return;

			LeanTween.moveY(_item.gameObject,
				_item.transform.position.y + 0.5f, 0.1f).setLoopPingPong().setRepeat(2);
			if (_item.transform.FindChild("birdAttack") != null)
			{
				_item.transform.FindChild("birdAttack").GetComponent<ParticleSystem>().Play();
			}
			MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._BirdAttackClip);
			// Disabling the bird's collider ends the overlap, so the coin is given only once per
			// bird.
			_item.collider2D.enabled = false;
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinChange(1);
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinMoveEvent(_item.transform.position, 0f, 1);
			MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
		}

		if (_item.tag == "Gold5")
		{
			_item.gameObject.SetActive(false);
			_eatEffect.transform.position = _item.transform.position.pZ(-0.1f);
			_eatEffect.AnimPlay();
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinChange(5);
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinMoveEvent(_item.transform.position, 0f, 5);
			MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
		}
	}//void OnTriggerEnter2D(Collider2D _item)

	/// <summary>
	/// Repeats the OnTriggerEnter2D handling on every step of an overlap. Each branch hides the
	/// item or disables its collider, so a pickup pays out once, including a bird first reached
	/// while a popup was open.
	/// </summary>
	void OnTriggerStay2D(Collider2D _item)
	{
		if (_item.tag == "Gold")
		{
			_item.gameObject.SetActive(false);
			_eatEffect.transform.position = _item.transform.position.pZ(-0.1f);
			_eatEffect.AnimPlay();
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinChange(1);
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinMoveEvent(_item.transform.position, 0f, 1);
			MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
		}

		if (_item.tag == "Meet")
		{
			_eatEffect.transform.position = _item.transform.position.pZ(-0.1f);
			_eatEffect.AnimPlay();
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.HealthCount = MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.MaxHealth;
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.HealthChange();
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.MeatMoveEvent(_item.transform.position);
			MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._GaugeUpClip);
			_item.gameObject.SetActive(false);
		}

		if (_item.tag == "Bird")
		{
			if (!MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.IsPlaying
			|| MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.ShopActive
			|| MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.SlotPopup.GetComponent<SlotManager>().MainObject.activeSelf
			|| MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._TrainingManager.IsOpen
			|| MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._Training2Manager.IsOpen
			|| MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._ArcadeManager.IsOpen
			|| MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._JailBreakerManager.IsOpen
			|| MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._CollectionRewardManager.IsOpen)
				return;

			LeanTween.moveY(_item.gameObject,
				_item.transform.position.y + 0.5f, 0.1f).setLoopPingPong().setRepeat(2);
			if (_item.transform.FindChild("birdAttack") != null)
			{
				_item.transform.FindChild("birdAttack").GetComponent<ParticleSystem>().Play();
			}
			MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._BirdAttackClip);
			_item.collider2D.enabled = false;
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinChange(1);
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinMoveEvent(_item.transform.position, 0f, 1);
			MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
		}

		if (_item.tag == "Gold5")
		{
			_item.gameObject.SetActive(false);
			_eatEffect.transform.position = _item.transform.position.pZ(-0.1f);
			_eatEffect.AnimPlay();
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinChange(5);
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinMoveEvent(_item.transform.position, 0f, 5);
			MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
		}
	}//void OnTriggerStay2D(Collider2D _item)

	/// <summary>
	/// Treats the first contact as a top landing when its normal points upward with an x part
	/// between -0.5 and 0.5, which for a unit normal means within 30 degrees of straight up. A
	/// normal of (0.6, 0.8) fails; (0.3, 0.95) passes.
	/// </summary>
	bool CollisionCheck(Collision2D _collision)
	{
		if (_collision.contacts[0].normal.y > 0f && _collision.contacts[0].normal.x > -0.5f && _collision.contacts[0].normal.x < 0.5f)
			return true;
		else
			return false;
	}

	/// <summary>
	/// The spin platform stopped at 0-health game over; ContinePlayer resumes it. It is cleared on
	/// each release.
	/// </summary>
	PlatformSpin _platformSpin;

	/// <summary>
	/// Undoes the freeze from PlayerNone and the trigger setting, and restarts the spin tween if a
	/// spin platform was stopped at game over.
	/// </summary>
	public void ContinePlayer()
	{
		rigidbody2D.isKinematic = false;
		collider2D.isTrigger = false;
		if (_platformSpin != null)
			_platformSpin.ContinueTween();
	}

	/// <summary>
	/// Tutorial input path: it sets the touch flag with no tutorial or health check, so the
	/// tutorial can drive jumps while the normal handlers ignore touches.
	/// </summary>
	public void TutoTouchDown()
	{
		if (!_gameStart)
			return;

		_bTouch = true;
	}//void TutoTouchDown()

	public void TutoTouchUp()
	{
		if (!_gameStart)
			return;

		_bTouch = false;
	}//void TutoTouchUp()
}
