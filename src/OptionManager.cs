/*
 * Runs a single persistent UI overlay that holds the option, leaderboard, achievement,
 * how-to-play, more-apps, exit-confirmation, pause and loading panels. Awake looks up every panel
 * once by child path and keeps the object alive across scene loads, so the scene-change coroutine
 * and the panel state outlive each level. Each panel opens by moving the overlay in front of the
 * camera, scaling the panel up from zero and showing the shared white backdrop; closing scales it
 * back down and hides both in the tween's completion callback. Update sends the Escape key to the
 * topmost open panel, or to a scene-specific action. OnApplicationPause drives the pause panel and
 * grants rewards for apps installed while the game was in the background.
 */
using UnityEngine;
using System.Collections;

public class OptionManager : MonoSingleton<OptionManager>
{
	/// <summary>
	/// Root of the option panel; Escape treats it as the last open panel before the scene-specific
	/// actions.
	/// </summary>
	private GameObject MainObject;
	/// <summary>
	/// Shared backdrop that every panel turns on when it opens and off when its close tween
	/// completes. With two panels open at once, the first close hides it.
	/// </summary>
	private GameObject WhiteObject;

	/// <summary>
	/// for Leader
	/// </summary>
	private GameObject RankingObject;
	private GameObject MoreappsObject;
	private GameObject AchievementObject;
	private GameObject HowtoplayObject;

	/// <summary>
	/// Stays null when the option panel has no "BGM" child. In that case BGM_Change would throw.
	/// </summary>
	private tk2dUIScrollbar MusicSliderBar;
	private GameObject MusicBarObject;
	private tk2dUIScrollbar EffectSoundSliderBar;
	private GameObject EffectSoundBarObject;

	/// <summary>
	/// Guard used by OptionOpen so that repeated calls do not restart the open tween. OptionClose
	/// clears it only once its close tween has finished.
	/// </summary>
	private bool _optionOpen = false;

	#region EXIT
	private GameObject PLAY_Btn;
	private GameObject EXITObject;
	private GameObject _exitAnim1;
	private GameObject _exitAnim2;
	private GameObject _exitNo;
	private GameObject _exitYes;

	/// <summary>
	/// Reports whether the exit-confirmation panel is itself active, ignoring its parents.
	/// </summary>
	public bool _EXITActive { get { return EXITObject.activeSelf; } }
	#endregion

	#region Loading
	private GameObject LoadingObject;
	/// <summary>
	/// Holds the loading animation's five images, found by Init under the child names "0" to "4".
	/// LoadingOn staggers them using their index.
	/// </summary>
	private GameObject[] LoadingChildImg = new GameObject[5];
	#endregion

	#region Ad
	/// <summary>
	/// When true, the next application pause is ignored. Each resume clears it, so it suppresses
	/// one pause/resume cycle at a time.
	/// </summary>
	public bool _AdPause = false;
	#endregion

	#region Pause
	private GameObject Pause;
	private GameObject _pause;
	#endregion

	private GameObject PrologueButton;
	private GameObject MoreappsComingsoon;

	/// <summary>
	/// Set when a more-apps button sends the player to a download page. OnApplicationPause checks
	/// it on resume to grant the install reward once.
	/// </summary>
	private bool bMoreapps = false;

	#region Scene Change
	/// <summary>
	/// Entry point for scene loads. The loading runs as a coroutine on this object, and because the
	/// object is kept across loads the coroutine survives the scene switch.
	/// </summary>
	public void SceneChange(string SceneName)
	{
		StartCoroutine(StartLoading(SceneName));
	}

	AsyncOperation async;
	/// <summary>
	/// Shows the loading panel, forces a garbage collection and unloads unused assets before the
	/// new level starts loading. It then waits for the asynchronous load to finish and hides the
	/// panel.
	/// </summary>
	IEnumerator StartLoading(string _sceneName)
	{
		LoadingOn();
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		async = Application.LoadLevelAsync(_sceneName);
		yield return async;

		LoadingClose();
	}
	#endregion

	/// <summary>
	/// Caches the panel objects by fixed child path. Every lookup not wrapped in a null check
	/// throws if its child is missing. The slider and loading lookups are optional and leave their
	/// fields null when absent. Init also starts both volume sliders at 1.0 and applies the current
	/// language sprites.
	/// </summary>
	private void Init()
	{
		MainObject = transform.FindChild("MainObject").gameObject;
		WhiteObject = transform.FindChild("White").gameObject;
		RankingObject = transform.FindChild("Ranking").gameObject;
		MoreappsObject = transform.FindChild("Moreapps").gameObject;
		AchievementObject = transform.FindChild("Achievement").gameObject;
		HowtoplayObject = transform.FindChild("Howtoplay").gameObject;

		EXITObject = transform.FindChild("EXIT").gameObject;
		_exitAnim1 = EXITObject.transform.FindChild("Anim1").gameObject;
		_exitAnim2 = EXITObject.transform.FindChild("Anim2").gameObject;
		_exitNo = EXITObject.transform.FindChild("No").gameObject;
		_exitYes = EXITObject.transform.FindChild("Yes").gameObject;

		PrologueButton = MainObject.transform.FindChild("PrologueButton").gameObject;

		if (MainObject.transform.FindChild("BGM") != null)
		{
			Transform BGMBar = MainObject.transform.FindChild("BGM");
			MusicSliderBar = BGMBar.GetComponent<tk2dUIScrollbar>();
			MusicBarObject = BGMBar.FindChild("Button").gameObject;
			MusicSliderBar.Value = 1.0f;
		}

		if (MainObject.transform.FindChild("EFFECT") != null)
		{
			Transform EffectBar = MainObject.transform.FindChild("EFFECT");
			EffectSoundSliderBar = EffectBar.GetComponent<tk2dUIScrollbar>();
			EffectSoundBarObject = EffectBar.FindChild("Button").gameObject;
			EffectSoundSliderBar.Value = 1.0f;
		}

		if (transform.FindChild("Loading") != null)
		{
			LoadingObject = transform.FindChild("Loading").gameObject;
			// Each image must be a child named by its index, so "MainObject/0" to "MainObject/4"
			// must all exist.
			for (int i = 0; i < LoadingChildImg.Length; ++i)
			{
				LoadingChildImg[i] = LoadingObject.transform.FindChild("MainObject/" + i).gameObject;
			}
		}

		MoreappsComingsoon = transform.FindChild("Moreapps/COMINGSOON").gameObject;

		Pause = transform.FindChild("Pause").gameObject;
		_pause = Pause.transform.FindChild("Main").gameObject;

		LangChange();
	}

	/// <summary>
	/// Swaps each text sprite to the sprite named by the language prefix from DataManager plus a
	/// fixed key. For example, a prefix "en" turns "exit_b" into "en" + "exit_b". A sprite missing
	/// from a collection for some language would leave that sprite id unresolved. The same exit
	/// label key is reused on three panels.
	/// </summary>
	public void LangChange()
	{
		string lang = DataManager.SharedInstance.Lang;
		tk2dSprite _Exit = transform.FindChild("MainObject/EXIT/TEXT").GetComponent<tk2dSprite>();
		_Exit.spriteId = _Exit.GetSpriteIdByName(lang + "exit_b");

		tk2dSprite _Option = transform.FindChild("MainObject/Title/ImgText").GetComponent<tk2dSprite>();
		_Option.spriteId = _Option.GetSpriteIdByName(lang + "option");

		tk2dSprite _BGSound = transform.FindChild("MainObject/BGM/TEXT").GetComponent<tk2dSprite>();
		_BGSound.spriteId = _BGSound.GetSpriteIdByName(lang + "bg_sound");

		tk2dSprite _EffectSound = transform.FindChild("MainObject/EFFECT/TEXT").GetComponent<tk2dSprite>();
		_EffectSound.spriteId = _EffectSound.GetSpriteIdByName(lang + "effect_sound");

		tk2dSprite _Apps = transform.FindChild("Moreapps/Title/ImgText").GetComponent<tk2dSprite>();
		_Apps.spriteId = _Apps.GetSpriteIdByName(lang + "more_apps_b");

		tk2dSprite _AppsExit = transform.FindChild("Moreapps/EXIT/TEXT").GetComponent<tk2dSprite>();
		_AppsExit.spriteId = _AppsExit.GetSpriteIdByName(lang + "exit_b");

		tk2dSprite _HowtoExit = transform.FindChild("Howtoplay/EXIT/TEXT").GetComponent<tk2dSprite>();
		_HowtoExit.spriteId = _HowtoExit.GetSpriteIdByName(lang + "exit_b");

		tk2dSprite _TutoText1 = transform.FindChild("Howtoplay/Base/ImgText_a").GetComponent<tk2dSprite>();
		_TutoText1.spriteId = _TutoText1.GetSpriteIdByName(lang + "tap_to_jump_a");

		// Russian hides the second how-to-play line instead of swapping its sprite. This check
		// uses the device's system language, not the DataManager prefix.
		if (Application.systemLanguage == SystemLanguage.Russian)
		{
			transform.FindChild("Howtoplay/Base/ImgText_b").gameObject.SetActive(false);
		}
		else
		{
			tk2dSprite _TutoText2 = transform.FindChild("Howtoplay/Base/ImgText_b").GetComponent<tk2dSprite>();
			_TutoText2.spriteId = _TutoText2.GetSpriteIdByName(lang + "tap_to_jump_b");
		}

		tk2dSprite _TutoText3 = transform.FindChild("Howtoplay/Base/ImgText_c").GetComponent<tk2dSprite>();
		_TutoText3.spriteId = _TutoText3.GetSpriteIdByName(lang + "tap_to_jump_c");

		tk2dSprite _TutoTitle = transform.FindChild("Howtoplay/Title/ImgText").GetComponent<tk2dSprite>();
		_TutoTitle.spriteId = _TutoTitle.GetSpriteIdByName(lang + "how_to_play");

		tk2dSprite _Yes = transform.FindChild("EXIT/Yes/Yes").GetComponent<tk2dSprite>();
		_Yes.spriteId = _Yes.GetSpriteIdByName(lang + "yes");

		tk2dSprite _No = transform.FindChild("EXIT/No/No").GetComponent<tk2dSprite>();
		_No.spriteId = _No.GetSpriteIdByName(lang + "no");

		tk2dSprite _Quit = transform.FindChild("EXIT/Title").GetComponent<tk2dSprite>();
		_Quit.spriteId = _Quit.GetSpriteIdByName(lang + "quit");
	}

	/// <summary>
	/// Fixes the frame rate at 60 and keeps the screen awake, then marks the overlay as persistent
	/// before caching its children.
	/// </summary>
	private void Awake()
	{
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		DontDestroyOnLoad(gameObject);

		Init();
	}

	private void Update()
	{
		// While the exit, loading or pause panel is shown, the overlay is realigned horizontally
		// with the main camera every frame, so the panel stays in view if the camera moves.
		if (EXITObject.activeSelf || LoadingObject.activeSelf || Pause.activeSelf)
		{
			transform.localPosition = transform.localPosition.sX(Camera.main.transform.position.x);
		}

		// Escape handling goes in priority order: pause first, then each open panel from
		// leaderboard down to options, and only then the scene-specific behaviour. A single press
		// closes only the topmost match.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (Pause.activeSelf)
			{
				PauseOff();
			}
			else 
			if (RankingObject.activeSelf) // leaderboard
			{
				RankingClose();
			}
			else if (MoreappsObject.activeSelf) // moreapps
			{
				MoreappsClose();
			}
			else if (AchievementObject.activeSelf) // achievement
			{
				AchievementClose();
			}
			else if (HowtoplayObject.activeSelf) // how to play
			{
				HowToPlayClose();
			}
			else if (MainObject.activeSelf) // option
			{
				OptionClose();
			}
			else if (Application.loadedLevelName == "HOUSE")
			{
				HouseManager.inst.StartButton();
			}
			else if (Application.loadedLevelName == "JUMP")
			{
				// In JUMP, the jump manager can consume Escape first. Otherwise Escape toggles the
				// exit panel between rounds and toggles pause during play.
				if (MINIGAME_JUMP_MANAGER.inst.EXIT_Check())
				{
					return;
				}

				if (!MINIGAME_JUMP_MANAGER.inst.IsPlaying)
				{
					if (!EXITObject.activeSelf)
					{
						EXITOpen();
					}
					else
					{
						EXITClose();
					}
				}
				else
				{
					if (!Pause.activeSelf)
					{
						PauseOn();
					}
					else
					{
						PauseOff();
					}
				}
			}
			else if (Application.loadedLevelName == "Splash" && SplashManager.inst.GoogleLogoActive)
			{
				return;
			}
			else
			{
				if (!EXITObject.activeSelf)
				{
					EXITOpen();
				}
				else
				{
					EXITClose();
				}
			}
		}
	}

	/// <summary>
	/// Applies the music slider's current value as the background volume and plays a click as
	/// feedback.
	/// </summary>
	private void BGM_Change()
	{
		AudioManager.inst.BGMVolumeChange(MusicSliderBar.Value);
		AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
	}

	/// <summary>
	/// Same as BGM_Change, but it sets the effect volume from the effect slider.
	/// </summary>
	private void EFFECT_Change()
	{
		AudioManager.inst.VolumeChange(EffectSoundSliderBar.Value);
		AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
	}

	#region OPTION SET
	/// <summary>
	/// Stops the prologue button's pulse and resets its scale right away, then shrinks the panel.
	/// Time resumes only when the close tween completes, so gameplay stays frozen during the
	/// animation.
	/// </summary>
	public void OptionClose()
	{
		LeanTween.cancel(PrologueButton);
		PrologueButton.transform.localScale = Vector3.one;
		// The estimated-time flag lets LeanTween animate while Time.timeScale is 0, which
		// OptionOpen sets.
		LeanTween.scale(MainObject, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack).setUseEstimatedTime(true).onComplete += () =>
		{
			WhiteObject.SetActive(false);
			MainObject.SetActive(false);
			_optionOpen = false;
			Time.timeScale = 1;
		};
		AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
	}

	/// <summary>
	/// Freezes game time before the open animation. The prologue button starts pulsing in real time
	/// only after the panel reaches full size.
	/// </summary>
	public void OptionOpen()
	{
		if (_optionOpen)
		{
			return;
		}

		_optionOpen = true;
		Time.timeScale = 0;

		// Every panel uses this placement: in JUMP the overlay follows the camera position, and in
		// other scenes it sits at a fixed offset at the origin.
		if (Application.loadedLevelName == "JUMP")
		{
			transform.localPosition = Camera.main.transform.position.pZ(40f);
		}
		else
		{
			transform.localPosition = Vector3.zero.sZ(-60.0f);
		}
		MainObject.transform.localScale = Vector3.zero;
		MainObject.SetActive(true);
		WhiteObject.SetActive(true);
		LeanTween.scale(MainObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true).onComplete += () =>
		{
			LeanTween.scale(PrologueButton, Vector3.one * 1.1f, 0.4f).setLoopPingPong().setUseEstimatedTime(true);
		};
	}
	#endregion

	#region LEADER BOARD
	/// <summary>
	/// Opens the leaderboard with the same scale-up animation as the other panels. Unlike
	/// OptionOpen, it does not freeze time.
	/// </summary>
	public void RankingOpen()
	{
		if (Application.loadedLevelName == "JUMP")
		{
			transform.localPosition = Camera.main.transform.position.pZ(40f);
		}
		else
		{
			transform.localPosition = Vector3.zero.sZ(-60.0f);
		}
		RankingObject.transform.localScale = Vector3.zero;
		RankingObject.SetActive(true);
		WhiteObject.SetActive(true);
		LeanTween.scale(RankingObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true);
	}

	/// <summary>
	/// Hides the backdrop and the panel only after the shrink finishes, so the panel stays visible
	/// during the animation.
	/// </summary>
	public void RankingClose()
	{
		LeanTween.scale(RankingObject, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack).setUseEstimatedTime(true).onComplete += () =>
		{
			WhiteObject.SetActive(false);
			RankingObject.SetActive(false);
		};
		AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
	}

	public void AchievementOpen()
	{
		if (Application.loadedLevelName == "JUMP")
		{
			transform.localPosition = Camera.main.transform.position.pZ(40f);
		}
		else
		{
			transform.localPosition = Vector3.zero.sZ(-60.0f);
		}
		AchievementObject.transform.localScale = Vector3.zero;
		AchievementObject.SetActive(true);
		WhiteObject.SetActive(true);
		LeanTween.scale(AchievementObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true);
	}

	public void AchievementClose()
	{
		LeanTween.scale(AchievementObject, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack).setUseEstimatedTime(true).onComplete += () =>
		{
			WhiteObject.SetActive(false);
			AchievementObject.SetActive(false);
		};
		AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
	}
	#endregion

	#region HOW TO PLAY
	public void HowToPlayOpen()
	{
		if (Application.loadedLevelName == "JUMP")
		{
			transform.localPosition = Camera.main.transform.position.pZ(40f);
		}
		else
		{
			transform.localPosition = Vector3.zero.sZ(-60.0f);
		}
		HowtoplayObject.transform.localScale = Vector3.zero;
			HowtoplayObject.SetActive(true);
		WhiteObject.SetActive(true);
		LeanTween.scale(HowtoplayObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true);
	}

	public void HowToPlayClose()
	{
		LeanTween.scale(HowtoplayObject, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack).setUseEstimatedTime(true).onComplete += () =>
		{
			WhiteObject.SetActive(false);
			HowtoplayObject.SetActive(false);

			// On the first close in JUMP only, the tutorial is marked as seen, saved, and started
			// through the jump manager (elsewhere there is none to start it).
			if (DataManager.SharedInstance.HowToPlay == 0 && Application.loadedLevelName == "JUMP")
			{
				DataManager.SharedInstance.HowToPlay = 1;
				DataManager.SharedInstance.SaveData();
				MINIGAME_JUMP_MANAGER.inst._tutomanager.TutorialStart();
			}
		};
		AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
	}
	#endregion

	#region MORE APPS
	/// <summary>
	/// Lays out the more-apps buttons from the saved reward flags before showing the panel. Buttons
	/// for apps already rewarded are hidden and the remaining ones are moved up. A layout change
	/// stays on the object, so a hidden button stays hidden on later opens.
	/// </summary>
	public void MoreappsOpen()
	{
		if (Application.loadedLevelName == "JUMP")
		{
			transform.localPosition = Camera.main.transform.position.pZ(40f);
		}
		else
		{
			transform.localPosition = Vector3.zero.sZ(-60.0f);
		}

		System.DateTime localTime = System.DateTime.Now;

		// Inside the hard-coded date window all three promoted apps are offered. Outside it,
		// Button2 is always hidden and only Button and Button3 take part.
		if (localTime.Year == 2015 && localTime.Month == 12 && localTime.Day <= 31)
		{
			// The "coming soon" notice is hidden while at least one reward is still unclaimed. It
			// is shown again at the end if all three flags are 1.
			if (DataManager.SharedInstance.MoreappsDDUNG == 0 || DataManager.SharedInstance.MoreappsOK == 0 || DataManager.SharedInstance.MoreappsDUCK == 0)
			{
				MoreappsComingsoon.SetActive(false);
			}

			// When Button is hidden, Button2 drops to y 0 and Button3 takes the top slot at y 5.5.
			// If Button3 is also hidden, Button2 moves up to y 5.5 instead.
			if (DataManager.SharedInstance.MoreappsDDUNG == 1) // ddung무료 다운받아서 있을때
			{
				transform.FindChild("Moreapps/Button").gameObject.SetActive(false);
				transform.FindChild("Moreapps/Button2").localPosition = new Vector3(0, 0, -1);
				transform.FindChild("Moreapps/Button3").localPosition = new Vector3(0, 5.5f, -1);

				if (DataManager.SharedInstance.MoreappsDUCK == 1) // ddung , 오늘의덕이 무료 다운받아서 있을때
				{
					transform.FindChild("Moreapps/Button3").gameObject.SetActive(false);
					transform.FindChild("Moreapps/Button2").localPosition = new Vector3(0, 5.5f, -1);
				}

				if (DataManager.SharedInstance.MoreappsOK == 1) // ddung , 당신안에용해산 무료 다운받아서 있을때
				{
					transform.FindChild("Moreapps/Button2").gameObject.SetActive(false);
				}
			}
			else if (DataManager.SharedInstance.MoreappsDUCK == 1) //오늘의덕이 무료 다운받아서 있을때
			{
				transform.FindChild("Moreapps/Button3").gameObject.SetActive(false);
				transform.FindChild("Moreapps/Button2").localPosition = new Vector3(0, 0, -1);
				if (DataManager.SharedInstance.MoreappsDDUNG == 1) // ddung , 오늘의덕이 무료 다운받아서 있을때
				{
					transform.FindChild("Moreapps/Button").gameObject.SetActive(false);
					transform.FindChild("Moreapps/Button2").localPosition = new Vector3(0, 5.5f, -1);
				}

				if (DataManager.SharedInstance.MoreappsOK == 1) // 오늘의덕이 , 당신안에용해산 무료 다운받아서 있을때
				{
					transform.FindChild("Moreapps/Button2").gameObject.SetActive(false);
				}
			}
			else if (DataManager.SharedInstance.MoreappsOK == 1) //당신안에용해산 무료 다운받아서 있을때
			{
				transform.FindChild("Moreapps/Button2").gameObject.SetActive(false);
				if (DataManager.SharedInstance.MoreappsDDUNG == 1)
				{
					transform.FindChild("Moreapps/Button").gameObject.SetActive(false);
					transform.FindChild("Moreapps/Button3").localPosition = new Vector3(0, 5.5f, -1);
				}

				if (DataManager.SharedInstance.MoreappsDDUNG == 1)
				{
					transform.FindChild("Moreapps/Button3").gameObject.SetActive(false);
				}
			}

			if (DataManager.SharedInstance.MoreappsDDUNG == 1 && DataManager.SharedInstance.MoreappsDUCK == 1 && DataManager.SharedInstance.MoreappsOK == 1)
			{
				MoreappsComingsoon.SetActive(true);
			}
		}
		else
		{
			// Worked case: with DDUNG=1 and DUCK=0, Button2 and Button are hidden, Button3 moves
			// to y 5.5, and the notice stays off. With both flags at 1, the notice is shown.
			transform.FindChild("Moreapps/Button2").gameObject.SetActive(false);
			if (DataManager.SharedInstance.MoreappsDDUNG == 0 || DataManager.SharedInstance.MoreappsDUCK == 0)
			{
				MoreappsComingsoon.SetActive(false);
			}
			if (DataManager.SharedInstance.MoreappsDDUNG == 1 || DataManager.SharedInstance.MoreappsDUCK == 1)
			{
				if (DataManager.SharedInstance.MoreappsDDUNG == 1)
				{
					transform.FindChild("Moreapps/Button").gameObject.SetActive(false);
					transform.FindChild("Moreapps/Button3").localPosition = new Vector3(0, 5.5f, -1);
				}
				if (DataManager.SharedInstance.MoreappsDUCK == 1)
				{
					transform.FindChild("Moreapps/Button3").gameObject.SetActive(false);
				}
				if (DataManager.SharedInstance.MoreappsDDUNG == 1 && DataManager.SharedInstance.MoreappsDUCK == 1)
				{
					MoreappsComingsoon.SetActive(true);
				}
			}
		}

		MoreappsObject.transform.localScale = Vector3.zero;
		MoreappsObject.SetActive(true);
		WhiteObject.SetActive(true);
		LeanTween.scale(MoreappsObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true);
	}

	public void MoreappsClose()
	{
		LeanTween.scale(MoreappsObject, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack).setUseEstimatedTime(true).onComplete += () =>
		{
			WhiteObject.SetActive(false);
			MoreappsObject.SetActive(false);
		};
		AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
	}
	#endregion

	#region EXIT
	/// <summary>
	/// Resets the exit panel's animated figures before scaling it in. The looping figure animation
	/// starts only once the panel has finished growing.
	/// </summary>
	public void EXITOpen()
	{
		if (Application.loadedLevelName == "JUMP")
		{
			transform.localPosition = Camera.main.transform.position.pZ(40f);
		}
		else
		{
			transform.localPosition = Vector3.zero.sZ(-60.0f);
		}
		EXITObject.transform.localScale = Vector3.zero.sZ(1);
		EXIT_INIT();
		EXITObject.SetActive(true);
		WhiteObject.SetActive(true);
		LeanTween.scale(EXITObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true).setOnComplete(EXIT_ANIM);
	}

	/// <summary>
	/// Starts the coroutine by its string name, because EXIT_INIT stops it by that name and Unity's
	/// string-based StopCoroutine affects only coroutines started that way.
	/// </summary>
	private void EXIT_ANIM()
	{
		StartCoroutine("ExitAnimPlay");
	}

	/// <summary>
	/// Loops without end and only stops through EXIT_INIT. Each cycle lasts 0.2 + 0.7 + 0.2 + 0.7 =
	/// 1.8 seconds: the two figures take turns dropping and rising while the "No" button rocks
	/// between +5 and -5 degrees.
	/// </summary>
	IEnumerator ExitAnimPlay()
	{
		_exitAnim1.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(8);
		while (true)
		{
			LeanTween.moveLocalY(_exitAnim1, -0.7f, 0.2f).setUseEstimatedTime(true);
			_exitAnim2.GetComponent<tk2dSpriteAnimator>().Play();

			// WaitForSeconds follows scaled game time, so the loop stalls while Time.timeScale is
			// 0, even though the tweens are flagged to use estimated time.
			yield return new WaitForSeconds(0.2f);

			LeanTween.rotateZ(_exitNo, 5.0f, 0.1f);
			LeanTween.moveLocalY(_exitAnim2, 1f, 0.7f).setUseEstimatedTime(true);

			yield return new WaitForSeconds(0.7f);

			LeanTween.moveLocalY(_exitAnim2, -0.7f, 0.2f).setUseEstimatedTime(true);

			_exitAnim1.GetComponent<tk2dSpriteAnimator>().Play();

			yield return new WaitForSeconds(0.2f);

			LeanTween.rotateZ(_exitNo, -5.0f, 0.1f);
			LeanTween.moveLocalY(_exitAnim1, 1f, 0.7f).setUseEstimatedTime(true);

			yield return new WaitForSeconds(0.7f);
		}
	}

	/// <summary>
	/// Stops the loop and cancels every tween on the figures. It then restores their start
	/// positions, animation frames and button transforms, so the panel looks the same on each open.
	/// </summary>
	private void EXIT_INIT()
	{
		StopCoroutine("ExitAnimPlay");
		LeanTween.cancel(_exitAnim1);
		LeanTween.cancel(_exitAnim2);
		LeanTween.cancel(_exitNo);

		_exitAnim1.transform.localPosition = new Vector3(-6, 1, -0.1f);
		_exitAnim2.transform.localPosition = new Vector3(-3, -0.5f, -0.1f);
		_exitAnim1.GetComponent<tk2dSpriteAnimator>().StopAndResetFrame();
		_exitAnim2.GetComponent<tk2dSpriteAnimator>().StopAndResetFrame();
		_exitNo.transform.localPosition = new Vector3(-4.5f, -2.3f, -0.1f);
		_exitNo.transform.localScale = Vector3.one;
		_exitNo.transform.localRotation = Quaternion.identity;
		_exitYes.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Resets the figures only after the shrink completes, so the animation keeps running while the
	/// panel closes.
	/// </summary>
	public void EXITClose()
	{
		LeanTween.scale(EXITObject, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack).setUseEstimatedTime(true).onComplete += () =>
		{
			WhiteObject.SetActive(false);
			EXITObject.SetActive(false);
			EXIT_INIT();
		};
		AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
	}

	/// <summary>
	/// Disposes the analytics manager before asking the application to quit.
	/// </summary>
	private void EXIT_YES()
	{
		GoogleAnalyticsManager.inst.Dispose();
		Application.Quit();
	}
	#endregion

	/// <summary>
	/// There are two outcomes. If the app is missing, the player is sent to its download page and
	/// the reward is deferred to the next resume through bMoreapps. If it is installed and not yet
	/// rewarded, 777 coins are granted at once. In both cases the click sound plays first.
	/// </summary>
	public void MoreAppsButtonClick()
	{
		AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
		if (AppJumpManager.isInstalledApplication("com.zenlalix.ddung") == false)
		{
			AppJumpManager.goDownloadLink("com.zenlalix.ddung");
			bMoreapps = true;
		}
		else if (DataManager.SharedInstance.MoreappsDDUNG == 0 && AppJumpManager.isInstalledApplication("com.zenlalix.ddung"))
		{
			// In JUMP, the coins go through the jump manager's animation. It starts at the
			// more-apps button if that panel is open, or else at the buy-gold panel, whose
			// matching entry is disabled.
			if (Application.loadedLevelName == "JUMP")
			{
				if (MoreappsObject.activeSelf)
				{
					MINIGAME_JUMP_MANAGER.inst.CoinMoveEvent(MoreappsObject.transform.FindChild("Button").position.pZ(-5.0f), 0.0f, 20);
					MoreappsObject.transform.FindChild("Button").gameObject.SetActive(false);
				}
				else
				{
					MINIGAME_JUMP_MANAGER.inst.CoinMoveEvent(MINIGAME_JUMP_MANAGER.inst._BuyGoldManager.transform.position.pZ(-5.0f), 0.0f, 20);
					MINIGAME_JUMP_MANAGER.inst._BuyGoldManager.DisableDDUNG();
				}

				MINIGAME_JUMP_MANAGER.inst.CoinChange(777);
			}
			else
			{
				// Outside JUMP, the gold is added to saved data directly and a floating "Gold"
				// label rises and hides itself.
				MoreappsObject.transform.FindChild("Button").gameObject.SetActive(false);
				if (DataManager.SharedInstance.MoreappsOK != 0 && DataManager.SharedInstance.MoreappsDUCK != 0)
				{
					MoreappsComingsoon.SetActive(true);
				}
				DataManager.SharedInstance.Gold += 777;
				GameObject MoreappsGold = MoreappsObject.transform.FindChild("Gold").gameObject;
				MoreappsGold.SetActive(true);
				LeanTween.moveLocalY(MoreappsGold, 3, 0.3f).onComplete += () =>
				{
					MoreappsGold.SetActive(false);
				};
			}

			AudioManager.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
			// Setting the flag and saving last means a repeated tap finds the flag at 1 and does
			// nothing.
			DataManager.SharedInstance.MoreappsDDUNG = 1;
			DataManager.SharedInstance.SaveData();
		}
	}

	/// <summary>
	/// Same flow as MoreAppsButtonClick, applied to Button3 and the DUCK flag, also worth 777
	/// coins. In JUMP it leaves the buy-gold entry enabled.
	/// </summary>
	public void MoreAppsButtonClick_DUCK()
	{
		AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
		if (AppJumpManager.isInstalledApplication("com.zenlalix.jumpyflyingduck") == false)
		{
			AppJumpManager.goDownloadLink("com.zenlalix.jumpyflyingduck");
			bMoreapps = true;
		}
		else if (DataManager.SharedInstance.MoreappsDUCK == 0 && AppJumpManager.isInstalledApplication("com.zenlalix.jumpyflyingduck"))
		{
			if (Application.loadedLevelName == "JUMP")
			{
				if (MoreappsObject.activeSelf)
				{
					MINIGAME_JUMP_MANAGER.inst.CoinMoveEvent(MoreappsObject.transform.FindChild("Button3").position.pZ(-5.0f), 0.0f, 20);
					MoreappsObject.transform.FindChild("Button3").gameObject.SetActive(false);
				}
				else
				{
					MINIGAME_JUMP_MANAGER.inst.CoinMoveEvent(MINIGAME_JUMP_MANAGER.inst._BuyGoldManager.transform.position.pZ(-5.0f), 0.0f, 20);
				}

				MINIGAME_JUMP_MANAGER.inst.CoinChange(777);
			}
			else
			{
				MoreappsObject.transform.FindChild("Button3").gameObject.SetActive(false);
				if (DataManager.SharedInstance.MoreappsOK != 0 && DataManager.SharedInstance.MoreappsDDUNG != 0)
				{
					MoreappsComingsoon.SetActive(true);
				}
				DataManager.SharedInstance.Gold += 777;
				GameObject MoreappsGold = MoreappsObject.transform.FindChild("Gold").gameObject;
				MoreappsGold.SetActive(true);
				LeanTween.moveLocalY(MoreappsGold, 3, 0.3f).onComplete += () =>
				{
					MoreappsGold.SetActive(false);
				};
			}

			AudioManager.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
			DataManager.SharedInstance.MoreappsDUCK = 1;
			DataManager.SharedInstance.SaveData();
		}
	}

	/// <summary>
	/// Same flow applied to Button2 and the OK flag, but it grants 300 coins and shows the
	/// "Gold200" label outside JUMP.
	/// </summary>
	public void MoreAppsButtonClick_ok()
	{
		AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
		if (AppJumpManager.isInstalledApplication("com.them.ok") == false)
		{
			AppJumpManager.goDownloadLink("com.them.ok");
			bMoreapps = true;
		}
		else if (DataManager.SharedInstance.MoreappsOK == 0 && AppJumpManager.isInstalledApplication("com.them.ok"))
		{
			if (Application.loadedLevelName == "JUMP")
			{
				if (MoreappsObject.activeSelf)
				{
					MINIGAME_JUMP_MANAGER.inst.CoinMoveEvent(MoreappsObject.transform.FindChild("Button2").position.pZ(-5.0f), 0.0f, 20);
					MoreappsObject.transform.FindChild("Button2").gameObject.SetActive(false);
				}
				else
				{
					MINIGAME_JUMP_MANAGER.inst.CoinMoveEvent(MINIGAME_JUMP_MANAGER.inst._BuyGoldManager.transform.position.pZ(-5.0f), 0.0f, 20);
				}

				MINIGAME_JUMP_MANAGER.inst.CoinChange(300);
			}
			else
			{
				MoreappsObject.transform.FindChild("Button2").gameObject.SetActive(false);
				if (DataManager.SharedInstance.MoreappsDDUNG != 0 && DataManager.SharedInstance.MoreappsDUCK != 0)
				{
					MoreappsComingsoon.SetActive(true);
				}
				DataManager.SharedInstance.Gold += 300;
				GameObject MoreappsGold = MoreappsObject.transform.FindChild("Gold200").gameObject;
				MoreappsGold.SetActive(true);
				LeanTween.moveLocalY(MoreappsGold, 3, 0.3f).onComplete += () =>
				{
					MoreappsGold.SetActive(false);
				};
			}

			AudioManager.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
			DataManager.SharedInstance.MoreappsOK = 1;
			DataManager.SharedInstance.SaveData();
		}
	}

	#region Loading
	/// <summary>
	/// Places the overlay like the other panels, then sets the five loading images bobbing. Each
	/// image starts 0.15 seconds after the previous one (image 4 at 0.6 s) to form a wave. They run
	/// in real time so the animation continues while time is frozen.
	/// </summary>
	public void LoadingOn()
	{
		if (Application.loadedLevelName == "JUMP")
		{
			transform.localPosition = Camera.main.transform.position.pZ(40f);
		}
		else
		{
			transform.localPosition = Vector3.zero.sZ(-60.0f);
		}

		LoadingObject.SetActive(true);

		for (int i = 0; i < LoadingChildImg.Length; ++i)
		{
			LeanTween.moveLocalY(LoadingChildImg[i], 0.3f, 0.3f).setDelay(0.15f * i)
			.setEase(LeanTweenType.easeOutSine).setUseEstimatedTime(true).setLoopPingPong();
		}
	}

	/// <summary>
	/// Cancels each bobbing tween and returns each image to local Y 0, so the next LoadingOn starts
	/// the wave from rest.
	/// </summary>
	public void LoadingClose()
	{
		LoadingObject.SetActive(false);

		for (int i = 0; i < LoadingChildImg.Length; ++i)
		{
			LeanTween.cancel(LoadingChildImg[i]);
			LoadingChildImg[i].transform.localPosition = LoadingChildImg[i].transform.localPosition.sY(0.0f);
		}
	}
	#endregion

	/// <summary>
	/// On pause, it shows the pause panel and records the real time, unless an ad caused the pause.
	/// On resume, it dismisses the panel only if less than one second has passed, so longer
	/// absences leave the game paused for the player. It then checks for apps installed from a
	/// download link. The splash logo phase skips all of this.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		if (Application.loadedLevelName == "Splash" && SplashManager.inst.GoogleLogoActive)
		{
			return;
		}

		if (pauseStatus)
		{
			if (_AdPause == false)
			{
				PauseOn();
				_fPauseTime = Time.realtimeSinceStartup;
			}
		}
		else
		{
			if (_AdPause == false && (Time.realtimeSinceStartup - _fPauseTime < 1))
			{
				PauseOff();
			}

			_AdPause = false;

			// The reward is granted only if this session opened the download link and the app is
			// now installed and not yet rewarded. Clearing bMoreapps afterwards prevents a second
			// grant on the next resume.
			if (DataManager.SharedInstance.MoreappsDDUNG == 0 && AppJumpManager.isInstalledApplication("com.zenlalix.ddung") && bMoreapps == true)
			{
				if (Application.loadedLevelName == "JUMP")
				{
					if (MoreappsObject.activeSelf)
					{
						MINIGAME_JUMP_MANAGER.inst.CoinMoveEvent(MoreappsObject.transform.FindChild("Button").position.pZ(-5.0f), 0.0f, 20);
						MoreappsObject.transform.FindChild("Button").gameObject.SetActive(false);
					}
					else
					{
						MINIGAME_JUMP_MANAGER.inst.CoinMoveEvent(MINIGAME_JUMP_MANAGER.inst._BuyGoldManager.transform.position.pZ(-5.0f), 0.0f, 20);
						MINIGAME_JUMP_MANAGER.inst._BuyGoldManager.DisableDDUNG();
					}
				}

				MINIGAME_JUMP_MANAGER.inst.CoinChange(777);
				AudioManager.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
				DataManager.SharedInstance.MoreappsDDUNG = 1;
				DataManager.SharedInstance.SaveData();
				bMoreapps = false;
			}

			// The OK reward uses the same bMoreapps flag, but only if the DDUNG block above did
			// not already clear it during this resume.
			if (DataManager.SharedInstance.MoreappsOK == 0 && AppJumpManager.isInstalledApplication("com.them.ok") && bMoreapps == true)
			{
				if (Application.loadedLevelName == "JUMP" && MoreappsObject.activeSelf)
				{
					MINIGAME_JUMP_MANAGER.inst.CoinMoveEvent(MoreappsObject.transform.FindChild("Button2").position.pZ(-5.0f), 0.0f, 20);
					MoreappsObject.transform.FindChild("Button2").gameObject.SetActive(false);
				}
				MINIGAME_JUMP_MANAGER.inst.CoinChange(300);
				AudioManager.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
				DataManager.SharedInstance.MoreappsOK = 1;
				DataManager.SharedInstance.SaveData();
				bMoreapps = false;
			}
		}
	}

	/// <summary>
	/// Sets Time.timeScale right away, because OptionClose restores it only when its close tween
	/// ends. It then loads the prologue scene and closes the ad banner.
	/// </summary>
	private void GoPrologue()
	{
		OptionClose();
		Time.timeScale = 1;
		OptionManager.inst.SceneChange("Prologue");
		AdmobManager.inst.BannerClose();
	}

	/// <summary>
	/// Real time recorded at the last non-ad pause; OnApplicationPause compares it on resume
	/// against the one-second threshold.
	/// </summary>
	float _fPauseTime;
	/// <summary>
	/// Shows the pause panel with a pulse to 1.1x scale that runs while game time is stopped.
	/// Resetting the scale first gives a clean start, since PauseOff cancels the tween mid-pulse.
	/// </summary>
	private void PauseOn()
	{
		Pause.SetActive(true);
		_pause.transform.localScale = Vector3.one;
		LeanTween.scale(_pause, Vector3.one * 1.1f, 0.4f).setLoopPingPong().setUseEstimatedTime(true);
		Time.timeScale = 0;
	}

	/// <summary>
	/// Restores time before hiding the panel. The pulse is cancelled but the scale is left as is,
	/// and PauseOn resets it next time.
	/// </summary>
	public void PauseOff()
	{
		Time.timeScale = 1;
		LeanTween.cancel(_pause);
		Pause.SetActive(false);
	}
}
