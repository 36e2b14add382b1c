/*
 * Drives a bird that pecks at a random spot until the player comes near, then flies off and
 * deactivates itself for reuse. OnEnable places and faces it and starts the eating loop. Update
 * watches the player's distance and switches to the flying coroutine. The tween's completion
 * callback then turns the object off. The bFlying flag shared by these steps keeps the switch from
 * repeating.
 */
using UnityEngine;
using System.Collections;

public class BirdEvent : MonoBehaviour {

	tk2dSpriteAnimator Bird;

	ParticleSystem BirdAttack;

	bool bFlying;
	// Use this for initialization
	void Start () {
		bFlying = false;
	}
	/// <summary>
	/// Runs on every activation, so a reused bird gets a new spot and facing each time, and pecks
	/// again until the player comes near.
	/// </summary>
	public void OnEnable()
	{
		bFlying = false;
		Bird = GetComponent<tk2dSpriteAnimator>();
		BirdAttack = transform.FindChild("birdAttack").GetComponent<ParticleSystem>();
		float _posxValue = Random.Range(-2.0f,2.0f);
		Bird.transform.position = Bird.transform.position.sX(_posxValue);

		// Any x above 1 takes this branch. Otherwise Random.Range(0,10) < 5 picks each of the
		// other two scales half the time.
		if(_posxValue > 1)
		{
			Bird.transform.localScale = Vector3.one.sX(-1);
		}
		else if(Random.Range(0,10) < 5)
		{
			Bird.transform.localScale = Bird.transform.localScale.sX(1);
		}
		else
		{
			Bird.transform.localScale = Bird.transform.localScale.sX(-1);
		}
		StartCoroutine("Standard");
	}
	IEnumerator Standard()
	{
		while(!bFlying)
		{
			Bird.Play("Eat");
			yield return new WaitForSeconds(1);
		}
	}
	IEnumerator BirdFlying()
	{
		yield return new WaitForSeconds(0.2f);
		Bird.StopAndResetFrame();

		// Values 0 to 2 out of 0 to 4 choose this branch, three times in five.
		if(Random.Range(0,5) < 3)
		{
			if(Bird.transform.localScale.x > 0)
			{
				Bird.transform.localScale = Bird.transform.localScale.sX(-1);
				yield return new WaitForSeconds(0.1f);
			}
			Bird.transform.parent = transform.parent;
			LeanTween.move(Bird.gameObject,Bird.transform.position.pXY(-60,25),4).setUseEstimatedTime(true).setOnComplete(EndPosition).setEase(LeanTweenType.linear);
		}
		else
		{
			if(Bird.transform.localScale.x < 0)
			{
				Bird.transform.localScale = Bird.transform.localScale.sX(1);
				yield return new WaitForSeconds(0.1f);	
			}
			// Bird is this object's own animator, so reparenting it moves the whole object. Under
			// Camera.main it follows the camera during the 4-second tween.
			Bird.transform.parent = Camera.main.transform;
			LeanTween.move(Bird.gameObject,Bird.transform.position.pXY(60,25),4).setUseEstimatedTime(true).setOnComplete(EndPosition).setEase(LeanTweenType.linear);
		}
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._BirdClip);
		Bird.Play("Flying");
	}
	/// <summary>
	/// Deactivating triggers OnEnable again on reuse, which resets bFlying.
	/// </summary>
	void EndPosition()
	{
		gameObject.SetActive(false);
	}
	// Update is called once per frame
	void Update () {
		// Uses the flat x-y distance with a threshold of 7. Setting bFlying first makes this fire
		// only once per activation and ends the Standard loop.
		if(!bFlying && Vector2.Distance(MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.Player.transform.position ,transform.position) < 7)
		{      
			bFlying = true;
			BirdAttack.Play();
			MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._BirdAttackClip);
			StopCoroutine("Standard");
			StartCoroutine("BirdFlying");
		}
	}
}
