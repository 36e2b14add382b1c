/*
 * Runs a reusable helicopter through flight, crash and reset. OnEnable looks up its child parts,
 * picks a speed and starts the hover, propeller and sound. Update moves it and disables it once it
 * is past the player. DestroyHeli starts the crash tweens, and their end runs DestroyAction to pay
 * coins, explode and shake the camera. OnDisable undoes all of it so the next enable starts clean.
 */
using UnityEngine;
using System.Collections;

public class HelicopterManager : MonoBehaviour 
{
	GameObject Tail;
	tk2dSpriteAnimator Propeller;
	GameObject HelicopterObject;
	GameObject HelicopterParticle;
	ParticleSystem MiniParticle;

	/// <summary>
	/// The integer form of Random.Range excludes its maximum, so this is 8 to 14.
	/// </summary>
	int Speed;

	GameObject PlaySmoke;
	GameObject DesSmoke;

	/// <summary>
	/// Runs again on every enable, so child names must match exactly or the lookups fail.
	/// </summary>
	void Init()
	{
		Speed = Random.Range(8, 15);
		
		HelicopterObject = transform.FindChild("MainObject").gameObject;
		HelicopterParticle = transform.FindChild("Helicopter_particle").gameObject;
		MiniParticle = transform.FindChild("miniparticle").GetComponent<ParticleSystem>();

		Tail = HelicopterObject.transform.FindChild("Tail").gameObject;
		Propeller = HelicopterObject.transform.FindChild("Propeller").GetComponent<tk2dSpriteAnimator>();

		PlaySmoke = transform.FindChild("PlaySmoke").gameObject;
		DesSmoke = transform.FindChild("DesSmoke").gameObject;
	}

	void OnEnable()
	{
		Init();

		MonoSingleton<AudioManager>.inst.HelicopterAudioPlay();

		PropellerAnim();
		PlaySmoke.SetActive(true);

		// Bobs 2 units up and back every 0.4 s until cancelled; estimated time keeps it moving
		// while Time.timeScale is changed.
		LeanTween.moveY(gameObject, transform.position.y + 2.0f, 0.4f).setLoopPingPong().setUseEstimatedTime(true);
	}

	void PropellerAnim()
	{
		Propeller.Play();
		// Spins the tail a full turn every 0.5 s forever. It runs on Tail rather than on
		// gameObject, so DestroyHeli's cancel leaves it running, and OnDisable has to cancel Tail
		// separately.
		LeanTween.rotateAround(Tail, Vector3.back, 360.0F, 0.5f).setRepeat(-1).setEase(LeanTweenType.linear);
	}

	IEnumerator PropellerAction()
	{
		Propeller.Play();

		while (true)
		{
			Propeller.transform.localScale = Propeller.transform.localScale.SetPositionX(Propeller.transform.localScale.x * -1);
			yield return new WaitForSeconds(0.2f);
		}
	}

	void Update()
	{
		// Moves only while the body is shown, so the wreck stays in place after DestroyAction
		// hides it. For example, Speed 10 with a 0.02 s frame passes 0.2 to GoBack.
		if (HelicopterObject.activeSelf)
		{
			transform.position = transform.position.GoBack(Time.deltaTime * Speed);
		}
		
		// Disables itself once it is more than 25 units past the player on x.
		if (transform.position.x > MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.Player.transform.position.x + 25.0f)
		{
			this.gameObject.SetActive(false);
		}
	}
	

	public void DestroyHeli()
	{
		// Stops the hover loop first; otherwise it would fight the crash tweens on the same
		// object.
		LeanTween.cancel(gameObject);
		MiniParticle.gameObject.SetActive(true);
		MiniParticle.Play();
		// Prevents a second hit; OnDisable turns the collider back on.
		collider2D.enabled = false;

		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._FireClip);

		// Rises 2 units in 0.2 s. After that delay it drifts 10 units right and drops to local y
		// -9 over 1 s, and the drop ends in DestroyAction.
		LeanTween.moveLocalY(gameObject, transform.localPosition.y + 2.0f, 0.2f).setUseEstimatedTime(true);
		LeanTween.moveX(gameObject, transform.position.x + 10, 1f).setUseEstimatedTime(true).setDelay(0.2f);
		LeanTween.moveLocalY(gameObject, -9.0f, 1.0f).setUseEstimatedTime(true).setDelay(0.2f).setOnComplete(DestroyAction);
		LeanTween.rotateZ(gameObject, -20f, 0.3f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true);

		PlaySmoke.SetActive(false);
		DesSmoke.SetActive(true);
	}


	void DestroyAction()
	{
		MonoSingleton<AudioManager>.inst.HelicopterAudioStop();
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._HelicopterCrashClip);
		
		MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinChange(10);
		// The coin effect starts from the helicopter with z set to 0.
		MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinMoveEvent(transform.position.SetPositionZ(0), 0, 10);

		HelicopterObject.SetActive(false);

		HelicopterParticle.SetActive(true);
		HelicopterParticle.GetComponent<ParticleSystem>().Play();

		// Shakes the camera up to local y 3 and back twice, then forces its local y back to 0.
		LeanTween.moveLocalY(Camera.main.gameObject, 3.0f, 0.1f).setLoopPingPong().setRepeat(2).setEase(LeanTweenType.easeShake).onComplete += delegate
		{
			Camera.main.transform.localPosition = Camera.main.transform.localPosition.SetPositionY(0.0f);
		};

		// Waits 2 s so the explosion can play before the object is disabled, which triggers
		// OnDisable.
		Invoke("ActiveFalse", 2.0f);
	}


    

	void ActiveFalse()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Resets every part that the crash changed, so that an object disabled at any point comes back
	/// as a fresh helicopter when it is enabled again.
	/// </summary>
	void OnDisable()
	{
		LeanTween.cancel(gameObject);
		LeanTween.cancel(Tail);

		collider2D.enabled = true;
		transform.localRotation = Quaternion.Euler(Vector3.zero);

		MonoSingleton<AudioManager>.inst.HelicopterAudioStop();

		Propeller.StopAndResetFrame();

		HelicopterParticle.SetActive(false);
		HelicopterObject.SetActive(true);

		PlaySmoke.SetActive(false);
		DesSmoke.SetActive(false);
	}
}
