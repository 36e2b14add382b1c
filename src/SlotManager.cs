/*
 * Runs a three-reel slot popup. SlotOpen resets state through Init and scales the panel in. SpinIt
 * draws a weighted reward index and turns it into a number of symbol wraps per reel, and Update
 * scrolls the reels each frame until each count runs out. When all three reels stop on one index,
 * Update grants coins or a health refill and may offer a rewarded ad; a successful ad calls Init
 * again to allow one more spin. SlotClose scales the panel out and hands control back to the jump
 * manager. The shared flags _isSpin, _bSpinEnd, _bAd and _SlotOpen decide which calls are
 * accepted.
 */
using UnityEngine;
using System.Collections;

public class SlotManager : MonoBehaviour {
	public GameObject MainObject;
	public GameObject White;
	
	/// <summary>
	/// Set by SlotOpen and cleared by SlotClose; a second SlotOpen while it is true returns at
	/// once, so Init and the open tween don't run twice.
	/// </summary>
	private bool _SlotOpen = false;
	
	public GameObject Slot0;
	public GameObject Slot1;
	public GameObject Slot2;
	
	/// <summary>
	/// Five symbol transforms per reel, filled by Init from the reel's OBJECT child; Update moves
	/// and wraps them.
	/// </summary>
	Transform[] Slot0_object = new Transform[5];
	Transform[] Slot1_object = new Transform[5];
	Transform[] Slot2_object = new Transform[5];
	
	/// <summary>
	/// True from the moment SpinIt starts a spin until Init runs again, so each open, or each
	/// successful ad, allows exactly one spin.
	/// </summary>
	private bool _bSpinEnd = false;
	
	/// <summary>
	/// True from SpinIt until Update sees all three counts at zero; while it is true, SpinIt and
	/// SlotClose return without acting.
	/// </summary>
	private bool _isSpin = false;
	/// <summary>
	/// Symbol wraps still to go on each reel; Update decrements a count each time one of that
	/// reel's symbols wraps, and stops the reel at zero.
	/// </summary>
	private int _slot0Count = 0;
	private int _slot1Count = 0;
	private int _slot2Count = 0;
	
	/// <summary>
	/// Index of the symbol each reel stopped on, written by Update and compared to decide the
	/// reward.
	/// </summary>
	private int _selectSlot0 = 0;
	private int _selectSlot1 = 0;
	private int _selectSlot2 = 0;

	private GameObject SPIN;
	private GameObject ShowAd;
	
	private tk2dUIItem _adButtonItem;
	
	public bool IsOpen
	{
		get
		{
			return _SlotOpen;
		}
	}
	
	private GameObject _ImgSpin;
	private GameObject _ImgGameOver;

	private GameObject _Spin_Button;
		
	/// <summary>
	/// Resets the reels and buttons for a fresh spin. Start sets _Spin_Button before the first
	/// call, because this method dereferences it.
	/// </summary>
	private void Init()
	{
		MainObject = transform.FindChild("MainObject").gameObject;
		White = transform.FindChild("White").gameObject;
		
		// The reels are looked up under SPIN only when nothing was assigned to these fields
		// beforehand.
		if(Slot0 == null)
		{
			Slot0 = MainObject.transform.FindChild("SPIN/Slot0").gameObject;
		}
		if(Slot1 == null)
		{
			Slot1 = MainObject.transform.FindChild("SPIN/Slot1").gameObject;
		}
		if(Slot2 == null)
		{
			Slot2 = MainObject.transform.FindChild("SPIN/Slot2").gameObject;
		}
		
		for(int i=0;i<Slot0_object.Length;i++)
		{
			Slot0_object[i] = Slot0.transform.FindChild("OBJECT").GetChild(i);
			Slot0_object[i].localPosition = Slot0_object[i].localPosition.sY(i * 5);
		}
		for(int i=0;i<Slot1_object.Length;i++)
		{
			Slot1_object[i] = Slot1.transform.FindChild("OBJECT").FindChild(i.ToString());
			Slot1_object[i].localPosition = Slot1_object[i].localPosition.sY(i * 5);
		}
		for(int i=0;i<Slot2_object.Length;i++)
		{
			Slot2_object[i] = Slot2.transform.FindChild("OBJECT").FindChild(i.ToString());
			Slot2_object[i].localPosition = Slot2_object[i].localPosition.sY(i * 5);
		}
		
		SPIN = MainObject.transform.FindChild("SPIN").gameObject;
		ShowAd = MainObject.transform.FindChild("ShowAd").gameObject;
		_adButtonItem = ShowAd.GetComponent<tk2dUIItem>();
		// Init runs on every open and after each successful ad; removing before adding keeps
		// exactly one ShowAdRetry handler.
		_adButtonItem.OnClick -= ShowAdRetry;
		_adButtonItem.OnClick += ShowAdRetry;
		
		ShowAd.SetActive(false);
		
		_bSpinEnd = false;
		_isSpin = false;

		_ImgSpin = SPIN.transform.FindChild("SPIN_BUTTON/TEXT").gameObject;
		_ImgSpin.SetActive(true);
		
		_ImgGameOver = SPIN.transform.FindChild("SPIN_BUTTON/GameOverTEXT").gameObject;
		_ImgGameOver.SetActive(false);
		
		_Spin_Button.transform.localScale = Vector3.one;

		SPIN.SetActive(true);
		
		if(LeanTween.isTweening(ShowAd))
		{
			LeanTween.cancel(ShowAd);
		}
		
		// _bAd is still true when OnFinishAd calls Init after an ad, so the spin button pulses on
		// real time rather than scaled time; on a normal open the pulse starts from SlotOpen
		// instead.
		if(_bAd)
		{
			LeanTween.scale(_Spin_Button,Vector3.one*1.1f,0.3f).setLoopPingPong().setUseEstimatedTime(true);
		}
	}
	
	// Use this for initialization
	void Start () {
		string localize = "";
		tk2dSprite localizeObject;
		localize = DataManager.SharedInstance.Lang;

		// Each sprite is picked by name: the language prefix from DataManager followed by a fixed
		// suffix.
		localizeObject = transform.FindChild("MainObject/Frame/Panel/ImgText").GetComponent<tk2dSprite>();
		localizeObject.spriteId = localizeObject.GetSpriteIdByName(localize+"lucky_slot");
		localizeObject = transform.FindChild("MainObject/SPIN/Title/ImgText").GetComponent<tk2dSprite>();
		localizeObject.spriteId = localizeObject.GetSpriteIdByName(localize+"good_luck");
		localizeObject = transform.FindChild("MainObject/SPIN/SPIN_BUTTON/TEXT").GetComponent<tk2dSprite>();
		localizeObject.spriteId = localizeObject.GetSpriteIdByName(localize+"spin_it");
		localizeObject = transform.FindChild("MainObject/EXIT/TEXT").GetComponent<tk2dSprite>();
		localizeObject.spriteId = localizeObject.GetSpriteIdByName(localize+"exit_b");

		localizeObject = transform.FindChild("MainObject/SPIN/SPIN_BUTTON/GameOverTEXT").GetComponent<tk2dSprite>();
		localizeObject.spriteId = localizeObject.GetSpriteIdByName(localize+"game_over");

		localizeObject = transform.FindChild("MainObject/ShowAd/ImgText").GetComponent<tk2dSprite>();
		localizeObject.spriteId = localizeObject.GetSpriteIdByName(localize+"play_again");

		_Spin_Button = transform.FindChild("MainObject/SPIN/SPIN_BUTTON").gameObject;
		
		Init();
	}
	
	public void SlotClose()
	{
		// Closing is refused mid-spin, so the reels and the reward step are not cut off.
		if(_isSpin)	return;
		
		if(LeanTween.isTweening(ShowAd))
		{
			LeanTween.cancel(ShowAd);
		}
		
		_SlotOpen = false;
		// Clearing _bAd lets the next open offer an ad again.
		_bAd = false;
		
		MonoSingleton<AudioManager>.inst.LoopAudioStop();
		
		LTDescr action = LeanTween.scale(MainObject,Vector3.zero,0.3f);
		action.setEase(LeanTweenType.easeInBack);
		// Runs after the 0.3 s shrink: hides the panel, then ends the run through GameOver if
		// HealthCount is 0, or resumes through ReviewEvent otherwise.
		action.onComplete = () => {
			White.SetActive(false);
			MainObject.SetActive(false);
			
			if(MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.HealthCount == 0)
			{
				MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._PoliceCar = true;
				MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.GameOver();
			}
			else
			{
				MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.ReviewEvent();
			}
		};
		
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
	}
	
	public void SlotOpen()
	{
		if(_SlotOpen)	return;

		_SlotOpen = true;
		Init();
		
		SPIN.SetActive(true);
		
		// Scale zero before activation makes the 0.3 s tween, delayed 0.2 s, grow the panel from
		// nothing.
		MainObject.transform.localScale = Vector3.zero;
		MainObject.SetActive(true);
		
		White.SetActive(true);
		
		LTDescr action = LeanTween.scale(MainObject,Vector3.one,0.3f);
		action.setEase(LeanTweenType.easeOutBack);
		action.setDelay(0.2f);
		// Once the panel is full size, the spin button starts a ping-pong pulse toward 1.1; SpinIt
		// cancels it.
		action.onComplete = () => {
			LeanTween.scale(_Spin_Button,Vector3.one*1.1f,0.3f).setLoopPingPong();
		};
	}
	
	// Update is called once per frame
	void Update () {
		// Each reel moves its symbols at its own rate (30, 40 and 45 times deltaTime per frame)
		// until its count is used up; the final block then checks for a match.
		if(_isSpin)
		{
			if(_slot0Count > 0)
			{
				for(int i=0;i<Slot0_object.Length;i++)
				{
					Slot0_object[i].localPosition = Slot0_object[i].localPosition.pY(Time.deltaTime * -30);
					if(Slot0_object[i].position.y < -5)
					{
						Slot0_object[i].localPosition = Slot0_object[i].localPosition.sY(20);
						_slot0Count--;
					}
					
					// The check follows each step of the loop, so it fires on the symbol whose
					// wrap used up the count, and the break stops further wraps this frame; the
					// count never drops below zero.
					if(_slot0Count == 0)
					{
						// The stop index is the symbol after the one that wrapped last; for
						// example, if symbol 4 wraps last, (4+1)%5 gives 0. The chosen symbol
						// bounces to 0 in 0.2 s while all the others are set aside.
						_selectSlot0 = (i+1) %5;
						for(int j=0;j<Slot0_object.Length;j++)
						{
							if(j == _selectSlot0)
							{
								LeanTween.moveLocalY(Slot0_object[_selectSlot0].gameObject,0,0.2f).setEase(LeanTweenType.easeOutBounce);
							}
							else
							{
								Slot0_object[j].transform.localPosition = Slot0_object[j].transform.localPosition.sY(5);
							}
						}
						MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._RouletteStopClip);
						break;
					}
				}
			}
			if(_slot1Count > 0)
			{
				for(int i=0;i<Slot1_object.Length;i++)
				{
					Slot1_object[i].localPosition = Slot1_object[i].localPosition.pY(Time.deltaTime * -40);
					if(Slot1_object[i].position.y < -5)
					{
						Slot1_object[i].localPosition = Slot1_object[i].localPosition.sY(20);
						_slot1Count--;
					}
					
					if(_slot1Count == 0)
					{
						_selectSlot1 = (i+1) %5;
						for(int j=0;j<Slot1_object.Length;j++)
						{
							if(j == _selectSlot1)
							{
								LeanTween.moveLocalY(Slot1_object[_selectSlot1].gameObject,0,0.2f).setEase(LeanTweenType.easeOutBounce);
							}
							else
							{
								Slot1_object[j].transform.localPosition = Slot1_object[j].transform.localPosition.sY(5);
							}
						}
						MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._RouletteStopClip);
						break;
					}
				}
			}
			if(_slot2Count > 0)
			{
				for(int i=0;i<Slot2_object.Length;i++)
				{
					Slot2_object[i].localPosition = Slot2_object[i].localPosition.pY(Time.deltaTime * -45);
					if(Slot2_object[i].position.y < -5)
					{
						Slot2_object[i].localPosition = Slot2_object[i].localPosition.sY(20);
						_slot2Count--;
					}
					
					if(_slot2Count == 0)
					{
						_selectSlot2 = (i+1) %5;
						for(int j=0;j<Slot1_object.Length;j++)
						{
							if(j == _selectSlot2)
							{
								LeanTween.moveLocalY(Slot2_object[_selectSlot2].gameObject,0,0.2f).setEase(LeanTweenType.easeOutBounce);
							}
							else
							{
								Slot2_object[j].transform.localPosition = Slot2_object[j].transform.localPosition.sY(5);
							}
						}
						// Only the third reel stops the looping roulette sound that SpinIt
						// started.
						MonoSingleton<AudioManager>.inst.LoopAudioStop();
						MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._RouletteStopClip);
						break;
					}
				}
			}
			
			// Runs each frame of a spin but acts once: _isSpin is cleared here, so Update skips
			// this block on later frames.
			if(_slot0Count == 0 && _slot1Count == 0 && _slot2Count == 0)
			{
				_isSpin = false;
				// SpinIt sets the counts to _reward plus 10, 15 and 25, all multiples of 5; if the
				// symbols wrap in index order, the stop index after N wraps is N % 5, so each reel
				// lands on _reward.
				if(_selectSlot0 == _selectSlot1 &&  _selectSlot1 == _selectSlot2 && _selectSlot2 == _selectSlot0)
				{
					MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._RouletteRewardClip);	
				
					// Index 0 gives 1 coin, 1 gives 5, 2 gives 10, 3 gives 50, and 4 refills
					// HealthCount to MaxHealth.
					if(_selectSlot0 == 0)
					{
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinChange(1);
						
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinMoveEvent(MainObject.transform.position.pZ(-5),0,CoinValue:1);
						MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
					}
					else if(_selectSlot0 == 1)
					{
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinChange(5);
						
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinMoveEvent(MainObject.transform.position.pZ(-5),0,CoinValue:5);
						MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
					}
					else if(_selectSlot0 == 2)
					{
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinChange(10);
						
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinMoveEvent(MainObject.transform.position.pZ(-5),0,CoinValue:10);
						MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
					}
					else if(_selectSlot0 == 3)
					{
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinChange(50);
						
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinMoveEvent(MainObject.transform.position.pZ(-5),0,CoinValue:25);
						MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
					}
					else if(_selectSlot0 == 4)
					{
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.HealthCount = MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.MaxHealth;
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.HealthChange();
						
						MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.MeatMoveEvent(MainObject.transform.position.pZ(-5));
						MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._GaugeUpClip);
					}
					
					// After the reward, the button text switches to the game-over image, which
					// pops in over 0.2 s.
					_ImgSpin.SetActive(false);
					
					_ImgGameOver.transform.localScale = Vector3.zero;
					_ImgGameOver.SetActive(true);

					LeanTween.scale(_ImgGameOver,Vector3.one,0.2f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true);
					// _bAd becomes true whether or not the button appears, so each open gets one
					// chance; Random.Range(0, 10) < 5 holds for 5 of the 10 values, a 50% chance
					// to show ShowAd.
					if(GalsafenUtils.AdHelper.CheckEnableAd() && _bAd == false)
					{
                       _bAd = true;
                       if (Random.Range(0, 10) < 5)
                       {
                           StartCoroutine("ShowAdButtonON");
                       }
					}
				}
			}
		}
	}
	/// <summary>
	/// True once an ad has been considered in this open; only SlotClose clears it.
	/// </summary>
	bool _bAd = false;
	/// <summary>
	/// After 0.2 s, shows the ad button at full scale, pulses it toward 0.9 and logs the event.
	/// </summary>
	IEnumerator ShowAdButtonON()
	{
		yield return new WaitForSeconds(0.2f);
		ShowAd.transform.localScale = Vector3.one;
		ShowAd.SetActive(true);
		LeanTween.scale(ShowAd,Vector3.one * 0.9f,0.3f).setLoopPingPong();
		MonoSingleton<GoogleAnalyticsManager>.inst.LogEvent("SLOT", "AD_ON");
	}
	
	void ShowAdRetry()
	{
		// Sets the option manager's ad pause flag before showing the ad; the button is hidden and
		// its tween cancelled straight after the call, so it can't be pressed twice.
		MonoSingleton<OptionManager>.inst._AdPause = true;
		
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
		
		GalsafenUtils.AdHelper.Show(OnFinishAd);
		
		LeanTween.cancel(ShowAd);
		ShowAd.SetActive(false);
		
		MonoSingleton<GoogleAnalyticsManager>.inst.LogEvent("SLOT", "AD_SHOW");
	}

	void OnFinishAd(bool bSuccess) 
	{
		// On success, Init resets the reels and clears _isSpin and _bSpinEnd, so the player gets
		// one more spin; _bAd stays true, so no second ad is offered in this open. On failure, the
		// panel is left as it is.
		if ( bSuccess ) 
		{
			Init();
			
			MonoSingleton<GoogleAnalyticsManager>.inst.LogEvent("SLOT", "FinishAD");
		}
		else
		{
			Debug.Log("False");
		}
	}
	
	void SpinIt()
	{
		// _bSpinEnd rejects a second spin until Init runs again.
		if(_isSpin)	return;
		if(_bSpinEnd)	return;
		
		LeanTween.cancel(_Spin_Button);
		_Spin_Button.transform.localScale = Vector3.one;
		
		_isSpin = true;
		_bSpinEnd = true;
		
		// Weights per symbol index, summing to 10000; index 0 has weight 0, so it is never drawn.
		int[] _spinRate = new int[5]{0,3500,3000,1000,2500};
		int _sum = 0;
		foreach(int _rate in _spinRate)
		{
			_sum += _rate;
		}
		
		// Cumulative search, for example: with _ramdom = 5000, the running sums 0 and 3500 are
		// passed and 6500 stops the loop, so _reward = 2. The integer Random.Range excludes 10000,
		// so the loop always breaks by index 4.
		int _ramdom = Random.Range(0,_sum);
		int _reward = 0;
		_sum = 0;
		
		foreach(int _rate in _spinRate)
		{
			_sum += _rate;
			if(_ramdom < _sum)
			{
				break;
			}
			_reward++;
		}
		
		_slot0Count = _reward + 10;
		_slot1Count = _reward + 15;
		_slot2Count = _reward + 25;
		
		// Looping roulette sound; it ends when the third reel stops in Update, or in SlotClose.
		MonoSingleton<AudioManager>.inst.LoopAudioPlay(AudioManager.SoundEff._RouletteClip);
	}
}
