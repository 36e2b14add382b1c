/*
 * A breakable brick. When the ball hits it, a coroutine pays out through the jump manager, playing
 * sounds as it goes. A meat brick refills health to the maximum and a gold brick adds one coin.
 * The brick then fades its sprite, deactivates itself and calls the arcade manager's Clear.
 */
using UnityEngine;
using System.Collections;

public class Arkanoid_cube : MonoBehaviour {
	
	tk2dSpriteAnimator _Anim;

	public bool MeetCube {
		get;
		set;
	}

	public bool GoldCube {
		get;
		set;
	}

	void Start() {
		_Anim = this.GetComponent<tk2dSpriteAnimator>();
	}

	void Update() {
	
	}

	void OnCollisionEnter2D(Collision2D collider) {
	
		if(collider.gameObject.tag != "Ball") {
			return;
		}

		DestroyAnim();
	}

	private void DestroyAnim() {
		StartCoroutine("DestroyCube");
	}

	IEnumerator DestroyCube() {
		// If both flags are set, the meat reward wins and no coin is given.
		if(MeetCube) {
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.HealthCount = MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.MaxHealth;
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.HealthChange();
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.MeatMoveEvent(this.transform.position);
			MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._GaugeUpClip);
		}else if(GoldCube) {
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinChange(1);
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinMoveEvent(this.transform.position, 0f, 1);
			MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
		}
		// The collider is turned off before the fade, so further ball contacts cannot start the
		// coroutine again.
		this.GetComponent<BoxCollider2D>().enabled = false;
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._CubeBreakClip);
		_Anim.Play();

		float _alpha = 1f;
		// Fifty steps of 0.02 take alpha from 1 to 0. Each wait lasts at least a frame, so the
		// fade takes at least 0.5 s.
		for(int a = 0; a < 50; a++) {
			_alpha -= 0.02f;
			_Anim.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, _alpha);
			yield return new WaitForSeconds(0.01f);
		}
		this.gameObject.SetActive(false);
		MonoSingleton<ArcadeManager>.inst.Clear();
	}
}
