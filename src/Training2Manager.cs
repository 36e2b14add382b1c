/*
 * Runs a fly-catching screen inside the jump minigame. Opening it scales the panel in and spawns
 * three flies that wander at random within the cage collider's bounds. Update ends the round once
 * the fly container is empty, and ShowReward then rolls a weighted prize, credits it to
 * MINIGAME_JUMP_MANAGER, and shows the game-over text. After that it may offer a one-time ad
 * button; a finished ad hides the screen through AdClose and asks the jump manager to reopen it.
 * Close shrinks the panel and hands control back to the jump game, while _isOpen, _isPlaying and
 * _bAd track the screen's state between these calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BraroRa;
using GalsafenUtils;

public class Training2Manager : MonoBehaviour
{

	public GameObject _flyTemplate;
	public GameObject _cage;
	public TrainingMarkerScript	_marker;

	GameObject _mainObject;
	GameObject _whiteBack;
	GameObject _flyContainer;
	Rect _cageRect;
	bool _isOpen;
	bool _isPlaying;

	/// <summary>
	/// World-space corners of the cage collider, filled by Init and used both as spawn area and as
	/// wander targets for every fly.
	/// </summary>
	Vector2 _minPos = new Vector2();
	Vector2 _maxPos = new Vector2();

	GameObject ShowAd;
	tk2dUIItem _adButtonItem;

	GameObject GameOverText;

	GameObject Gold;
	tk2dSprite GoldText;
	GameObject Meat;

	/// <summary>
	/// Set once the ad offer has been decided for a round, so it is rolled at most once. Open and
	/// Close clear it; AdOpen sets it, so a replayed round never offers another ad.
	/// </summary>
	bool _bAd;

	public bool IsOpen => _isOpen;

	void Awake()
	{
		// These child lookups run once, so the prefab must contain each named child or Awake
		// throws here.
		_mainObject = transform.FindChild("MainObject").gameObject;
		_whiteBack = transform.FindChild("White").gameObject;
		_cageRect = Utils.GetScreenRenderRect(_cage.GetComponent<BoxCollider2D>());

		_flyContainer = _mainObject.transform.FindChild("Container").gameObject;

		// The panel starts hidden at zero scale so that Open's scale tween grows it from nothing.
		_mainObject.SetActive(false);
		_mainObject.transform.localScale = Vector3.zero;
		_whiteBack.SetActive(false);

		Gold = _mainObject.transform.FindChild("Gold").gameObject;
		GoldText = Gold.transform.FindChild("TEXT").GetComponent<tk2dSprite>();

		Meat = _mainObject.transform.FindChild("Meat").gameObject;

		GameOverText = _mainObject.transform.FindChild("GameOver").gameObject;

		ShowAd = _mainObject.transform.FindChild("ShowAd").gameObject;
		_adButtonItem = ShowAd.GetComponent<tk2dUIItem>();
		_adButtonItem.OnClick += ShowAdRetry;

		LangChange();

		Init();
	}

	void Init()
	{
		BoxCollider2D _col = _cage.GetComponent<BoxCollider2D>();
		// The bounds use this object's position plus the collider's offset and half size, so they
		// assume the cage sits at this object's origin. Example: position x 0, size.x 4, center.x
		// 1 gives x from -1 to 3.
		_minPos = new Vector2(transform.position.x - (_col.size.x / 2f) + _col.center.x,
		                      transform.position.y - (_col.size.y / 2f) + _col.center.y);

		_maxPos = new Vector2(transform.position.x + (_col.size.x / 2f) + _col.center.x,
		                      transform.position.y + (_col.size.y / 2f) + _col.center.y);

		_marker.SetPlaying(true);

		//기존 파리 삭제
		foreach (Transform child in _flyContainer.transform)
			Destroy(child.gameObject);
		
		//파리 3 마리 생성
		for (int i = 0; i < 3; i++)
		{
			// Each clone is placed a little in front of this object on z so the flies draw over
			// the panel.
			GameObject _fly = Instantiate(_flyTemplate) as GameObject;
			_fly.SetActive(true);

			_fly.transform.parent = _flyContainer.transform;
			_fly.transform.localScale = Vector3.one;

			_fly.transform.position = new Vector3(Random.Range(_minPos.x, _maxPos.x),
			                                      Random.Range(_minPos.y, _maxPos.y),
			                                      transform.position.z - 0.1f);

			// Starts an endless wander loop for this fly, because each finished move schedules the
			// next.
			moveFly(_fly);
		}

		_isPlaying = true;

		GameOverText.SetActive(false);
		ShowAd.SetActive(false);

		// The reward icons are reset to zero scale so that ItemOn's tweens pop them in each round.
		Gold.transform.localScale = Vector3.zero.sZ(1f);
		Meat.transform.localScale = Vector3.zero.sZ(1f);
		Gold.SetActive(false);
		Meat.SetActive(false);
	}

	void moveFly(GameObject fly)
	{
		Vector3 _movePos = new Vector3(Random.Range(_minPos.x,_maxPos.x),
		                               Random.Range(_minPos.y,_maxPos.y),
		                               transform.position.z - 0.1f);

		// Each hop lasts 0.5 to 1.5 seconds and waits up to 0.5 seconds before it starts.
		LTDescr _move = LeanTween.move(fly, _movePos, Random.Range(0.5f,1.5f));
		_move.setDelay(Random.Range(0f,0.5f));
		_move.onComplete += delegate()
		{
			onCompleteMove(fly);
		};
	}

	void onCompleteMove(GameObject fly)
	{
		moveFly(fly);
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		if (_isPlaying == false)
			return;

		// The flag is cleared before the coroutine starts, so the reward runs once per round and
		// not on every later frame.
		if (_flyContainer.transform.childCount == 0)
		{
			AudioManager.inst.LoopAudioStop();

			_isPlaying = false;

			StartCoroutine("ShowReward");
		}
	}

	IEnumerator ShowReward()
	{
		AudioManager.inst.AudioPlay(AudioManager.SoundEff._CutCoinClip);

		// The prize appears 0.2 seconds in and stays for one second, then gives way to the
		// game-over text.
		yield return new WaitForSeconds(0.2f);

		ItemOn();

		yield return new WaitForSeconds(1f);

		Gold.SetActive(false);
		Meat.SetActive(false);

		GameOverText.transform.localScale = Vector3.zero;
		GameOverText.SetActive(true);
		var _scale = LeanTween.scale(GameOverText, Vector3.one, 0.2f);

		// Estimated time lets this tween run on real time, so it still plays if the game's time
		// scale is zero.
		_scale.setUseEstimatedTime(true);
		_scale.onComplete += delegate()
		{
			if (AdHelper.CheckEnableAd() && _bAd == false)
			{
				_bAd = true;

				// Random.Range with integers excludes 10, so 5 of the 10 values pass, a 50%
				// chance. A failed roll still leaves _bAd set.
				if (Random.Range(0, 10) < 5)
				{
					StartCoroutine("ShowAdButtonON");
				}
			}
		};
	}

	// 언어 변환 
	void LangChange()
	{
		string _lang = DataManager.SharedInstance.Lang;
		tk2dSprite _create_spr;
		tk2dSprite _title_spr;

		_create_spr = transform.FindChild("MainObject/Title/ImgText").GetComponent<tk2dSprite>();
		// Sprite names are the language prefix followed by a key. exit_b is looked up through the
		// title sprite, so both sprites must share a collection.
		_create_spr.spriteId = _create_spr.GetSpriteIdByName(_lang + "training");
		_title_spr = _create_spr;

		_create_spr = transform.FindChild("MainObject/EXIT/TEXT").GetComponent<tk2dSprite>();
		_create_spr.spriteId = _title_spr.GetSpriteIdByName(_lang + "exit_b");

		_create_spr = transform.FindChild("MainObject/ShowAd/ImgText").GetComponent<tk2dSprite>();
		_create_spr.spriteId = _create_spr.GetSpriteIdByName(_lang + "play_again");

		_create_spr = transform.FindChild("MainObject/GameOver").GetComponent<tk2dSprite>();
		_create_spr.spriteId = _create_spr.GetSpriteIdByName(_lang + "game_over");
	}

	public void Open()
	{
		// Repeat calls are ignored while the screen is open.
		if (_isOpen)
			return;

		_isOpen = true;
		_bAd = false;
		Init();

		AudioManager.inst.AudioPlay(AudioManager.SoundEff._ShopBuildingClip);
		AudioManager.inst.LoopAudioPlay(AudioManager.SoundEff._FlyBuzzingClip);

		_mainObject.SetActive(true);
		_whiteBack.SetActive(true);

		var _scale = LeanTween.scale(_mainObject, Vector3.one, 0.3f);

		_scale.setEase(LeanTweenType.easeOutBack);

		_scale.onComplete += delegate()
		{
			_isPlaying = true;
		};
	}

	public void AdOpen()
	{
		// AdClose's hide lands on the next tween update, after this reopening: it is called off.
		LeanTween.cancel(_mainObject);
		// Unlike Open, there is no open guard and _bAd is not cleared, so this works straight
		// after AdClose.
		_isOpen = true;

		Init();

		AudioManager.inst.AudioPlay(AudioManager.SoundEff._ShopBuildingClip);
		AudioManager.inst.LoopAudioPlay(AudioManager.SoundEff._FlyBuzzingClip);

		_mainObject.SetActive(true);
		_whiteBack.SetActive(true);
		_bAd = true;

		// A near-instant 0.05-second pop-in on real time, in place of Open's 0.3-second grow.
		var _scale = LeanTween.scale(_mainObject, Vector3.one, 0.05f);
		_scale.setEase(LeanTweenType.easeOutBack);
		_scale.setUseEstimatedTime(true);
		_scale.onComplete += delegate()
		{
			_isPlaying = true;
		};
	}

	public void Close()
	{
		_marker.SetPlaying(false);

		AudioManager.inst.LoopAudioStop();

		var _scale = LeanTween.scale(_mainObject, Vector3.zero, 0.3f);
		_scale.setEase(LeanTweenType.easeInBack);
		// After the shrink, control returns to the jump game. At zero health it flags the police
		// car and ends the game; otherwise it calls ReviewEvent.
		_scale.onComplete += delegate()
		{
			_mainObject.SetActive(false);
			_whiteBack.SetActive(false);
			_isOpen = false;
			_isPlaying = false;

			if (MINIGAME_JUMP_MANAGER.inst.HealthCount == 0)
			{
				MINIGAME_JUMP_MANAGER.inst._PoliceCar = true;
				MINIGAME_JUMP_MANAGER.inst.GameOver();
			}
			else
				MINIGAME_JUMP_MANAGER.inst.ReviewEvent();
		};

		// Cleared at once, not in the callback, so it is already reset while the shrink plays.
		_bAd = false;
		AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
	}

	void AdClose()
	{
		
		_marker.SetPlaying(false);

		AudioManager.inst.LoopAudioStop();

		// The zero-length tween hides the screen on the next tween update, unless AdOpen, which
		// follows at once, calls it off. Unlike Close, it does not return control to the jump game.
		var _scale = LeanTween.scale(_mainObject, Vector3.zero, 0.0f);
		_scale.setEase(LeanTweenType.easeInBack);
		_scale.onComplete += delegate()
		{
			_mainObject.SetActive(false);
			_whiteBack.SetActive(false);
			_isOpen = false;
			_isPlaying = false;
		};
	}

	IEnumerator ShowAdButtonON()
	{
		// The button appears 0.4 seconds after the game-over text and pulses between full and 0.9
		// scale until ShowAdRetry cancels it.
		yield return new WaitForSeconds(0.4f);

		ShowAd.transform.localScale = Vector3.one;
		ShowAd.SetActive(true);
		LeanTween.scale(ShowAd, Vector3.one * 0.9f, 0.3f).setLoopPingPong();
		GoogleAnalyticsManager.inst.LogEvent("Training2", "AD_ON");
	}

	void ShowAdRetry()
	{
		OptionManager.inst._AdPause = true;

		GoogleAnalyticsManager.inst.LogEvent("Training2", "AD_SHOW");

		AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
		// The button is hidden and its pulse stopped right after the ad is requested, so it cannot
		// be pressed twice.
		AdHelper.Show(OnFinishAd);

		LeanTween.cancel(ShowAd);
		ShowAd.SetActive(false);
	}

	void OnFinishAd(bool bSuccess)
	{
		// Only a finished ad replays the round; on failure the game-over screen stays without the
		// button.
		if (bSuccess)
		{
			AdClose();
			MINIGAME_JUMP_MANAGER.inst.AdTrainingOpen();
			GoogleAnalyticsManager.inst.LogEvent("Training2", "FinishAD");
		}
		else
		{
			Debug.Log("False");
		}
	}

	void ItemOn()
	{
		// Weights add up to 10000, so a roll of 0..3499 gives 3 coins, 3500..6999 gives 5 coins
		// and 7000..9999 gives full health. The first weight is 0, so Gold1 is never picked.
		int[] _weight = { 0, 3500, 3500, 3000 };
		int _max = 0;

		foreach (int value in _weight)
			_max += value;

		int _rand = UnityEngine.Random.Range(0, _max);
		int _item = 0;
		int _sum = 0;
		// A cumulative walk: a roll of 5000 fails against 0 and 3500 and stops at 7000, giving
		// item 2.
		foreach (int value in _weight)
		{
			_sum += value;
			if (_rand < _sum) break;
			_item++;
		}

		switch (_item)
		{
			
		case (int)GameInfo.ItemType.Gold1 :
			Gold.SetActive(true);
			GoldText.spriteId = GoldText.GetSpriteIdByName("1");
			var _scale1 = LeanTween.scale(Gold, Vector3.one * 1.5f, 0.2f);
			_scale1.onComplete += delegate()
			{
				MINIGAME_JUMP_MANAGER.inst.CoinChange(1);
				MINIGAME_JUMP_MANAGER.inst.CoinMoveEvent(_mainObject.transform.position.pZ(-5f), 0f, 1);
				AudioManager.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
			};
			break;

		case (int)GameInfo.ItemType.Gold3 :
			Gold.SetActive(true);
			GoldText.spriteId = GoldText.GetSpriteIdByName("3");
			var _scale3 = LeanTween.scale(Gold, Vector3.one * 1.5f, 0.2f);
			_scale3.onComplete += delegate()
			{
				MINIGAME_JUMP_MANAGER.inst.CoinChange(3);
				MINIGAME_JUMP_MANAGER.inst.CoinMoveEvent(_mainObject.transform.position.pZ(-5f), 0f, 1);
				AudioManager.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
			};
			break;

		case (int)GameInfo.ItemType.Gold5 :
			Gold.SetActive(true);
			GoldText.spriteId = GoldText.GetSpriteIdByName("5");
			var _scale5 = LeanTween.scale(Gold, Vector3.one * 1.5f, 0.2f);
			_scale5.onComplete += delegate()
			{
				MINIGAME_JUMP_MANAGER.inst.CoinChange(5);
				MINIGAME_JUMP_MANAGER.inst.CoinMoveEvent(_mainObject.transform.position.pZ(-5f), 0f, 1);
				AudioManager.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
			};
			break;

		case (int)GameInfo.ItemType.Meat :
			Meat.SetActive(true);
			var _scale4 = LeanTween.scale(Meat, Vector3.one * 1.5f, 0.2f);
			_scale4.onComplete += delegate()
			{
				// Meat refills health to the maximum and then refreshes its display before the
				// icon flies off.
				MINIGAME_JUMP_MANAGER.inst.HealthCount = MINIGAME_JUMP_MANAGER.inst.MaxHealth;
				MINIGAME_JUMP_MANAGER.inst.HealthChange();
				MINIGAME_JUMP_MANAGER.inst.MeatMoveEvent(_mainObject.transform.position.pZ(-5f));
				AudioManager.inst.AudioPlay(AudioManager.SoundEff._GaugeUpClip);
			};
			break;
		}
	}
}
