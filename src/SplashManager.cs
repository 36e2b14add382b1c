/*
 * Drives the title screen. Start runs Init, which sets up Facebook, ads and Google services, finds
 * the child objects that exist and localizes sprites, then starts the Anim coroutine. Anim fades
 * out the Google logo on the first pass, waits for DataManager to finish loading, fades out the
 * title logo, then fades and pops in the menu buttons. The static _bFirstInit makes later visits
 * skip the logo fade, and FadeOutCancel can jump straight to the finished menu. Button handlers
 * act only while _bTouch is true, and the mode handlers set a game type before changing scene.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;

public class SplashManager : MonoSingleton<SplashManager> {
	GameObject TitleLOGO;
	GameObject CompanyLOGO;
	public GameObject GoogleLogo;

	tk2dSprite _googleSprite = null;
	
	/// <summary>
	/// Set by SceneChange and FadeOutCancel; FadeOutCancel returns when it is already true, so the
	/// skip happens once.
	/// </summary>
	bool _bSkip = false;
	
	/// <summary>
	/// Static, so it survives scene reloads in the same run: after Anim has finished loading once,
	/// later splash visits hide the Google logo at once and skip its fade.
	/// </summary>
	static bool _bFirstInit = false;
	
	GameObject LAMP;

	GameObject StartButton_Record;
	GameObject StartButton_Arcade;

	GameObject Ranking;
	GameObject Collection;
	
	GameObject Option;
	GameObject HowToPlay;
	
	GameObject Moreapps;
	
	/// <summary>
	/// Reports whether the Google logo object is still active; Anim deactivates it after its fade.
	/// </summary>
	public bool GoogleLogoActive
	{
		get
		{
			return GoogleLogo.activeSelf;
		}
	}
	
	void Awake()
	{

	}
	
	void Init()
	{
		FB.Init();
		
		GalsafenUtils.AdHelper.Initialize();
		GoogleManager.SharedInstance.Initialize();

		// Each child is looked up only if it exists; a missing one leaves its field unassigned.
		if(transform.FindChild("LAMP") != null)
		{
			LAMP = transform.FindChild("LAMP").gameObject;
		}

		if(transform.FindChild("TitleLOGO") != null)
		{
			TitleLOGO = transform.FindChild("TitleLOGO").gameObject;
		}
		if(transform.FindChild("CompanyLOGO") != null)
		{
			CompanyLOGO = transform.FindChild("CompanyLOGO").gameObject;
		}
		
		if(transform.FindChild("StartButton_Record") != null)
		{
			StartButton_Record = transform.FindChild("StartButton_Record").gameObject;
		}
		if(transform.FindChild("StartButton_Arcade") != null)
		{
			StartButton_Arcade = transform.FindChild("StartButton_Arcade").gameObject;
		}

		if(transform.FindChild("Ranking") != null)
		{
			Ranking = transform.FindChild("Ranking").gameObject;
		}
		if(transform.FindChild("Collection") != null)
		{
			Collection = transform.FindChild("Collection").gameObject;
		}

		if(transform.FindChild("Option") != null)
		{
			Option = transform.FindChild("Option").gameObject;
		}
		if(transform.FindChild("HowToPlay") != null)
		{
			HowToPlay = transform.FindChild("HowToPlay").gameObject;
		}
		
		if(transform.FindChild("Moreapps") != null)
		{
			Moreapps = transform.FindChild("Moreapps").gameObject;
		}
		
		if(transform.FindChild("LOGO") != null)
		{
			GoogleLogo = transform.FindChild("LOGO").gameObject; 
			_googleSprite = GoogleLogo.GetComponent<tk2dSprite>();
		}

		if(_bFirstInit)
		{
			GoogleLogo.SetActive(false);
		}
		MonoSingleton<GoogleAnalyticsManager>.inst.LogSceen("Splash");
		
		LangChange();
	}
	
	/// <summary>
	/// Each sprite id is looked up by the language prefix from DataManager joined to a fixed name.
	/// </summary>
	void LangChange()
	{
		string localize = DataManager.SharedInstance.Lang;
		
		tk2dSprite _sprite = TitleLOGO.GetComponent<tk2dSprite>();
		_sprite.spriteId = _sprite.GetSpriteIdByName(string.Format("{0}jumpy_thief",localize));

		tk2dSprite _recoretext = StartButton_Record.transform.FindChild("TextImg").GetComponent<tk2dSprite>();
		tk2dSprite _arcadetext = StartButton_Arcade.transform.FindChild("TextImg").GetComponent<tk2dSprite>();
		_recoretext.spriteId = _recoretext.GetSpriteIdByName(string.Format("{0}record_mode",localize));
		_arcadetext.spriteId = _arcadetext.GetSpriteIdByName(string.Format("{0}arcade_mode",localize));
		
		tk2dSprite _moreapps = Moreapps.GetComponent<tk2dSprite>();
		_moreapps.spriteId = _moreapps.GetSpriteIdByName(string.Format("{0}more_apps",localize));
		
		// GetComponentsInChildren also returns the sprite on Moreapps itself, so every sprite in
		// that subtree gets the more_apps image.
		foreach(tk2dSprite _item in Moreapps.GetComponentsInChildren<tk2dSprite>())
		{
			_item.spriteId = _item.GetSpriteIdByName(string.Format("{0}more_apps",localize));
		}
	}
	// Use this for initialization
	void Start () {
		Init();

		StartCoroutine("Anim");
	}
	
	IEnumerator Anim()
	{
		// Fades the Google logo in 20 steps of 0.05 alpha, 0.1 s apart (about 2 s), then hides it.
		if(_bFirstInit == false)
		{
			float _googleLogoAlpha = 1.0f;

			for(int i=0;i<20;i++)
			{
				_googleLogoAlpha -= 0.05f;
				_googleSprite.color = new Color(1.0f,1.0f,1.0f,_googleLogoAlpha);
				yield return new WaitForSeconds(0.1f);
			}
			GoogleLogo.SetActive(false);
		}
		
		MonoSingleton<OptionManager>.inst.LoadingOn();
		
		// Polls every 0.1 s behind the loading overlay; Anim waits here for as long as
		// LoadComplete stays false.
		while(!DataManager.SharedInstance.LoadComplete)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		MonoSingleton<OptionManager>.inst.LoadingClose();
		
		// Set only after loading, so FadeOutCancel ignores taps until this point.
		_bFirstInit = true;
		
		LeanTween.rotateZ(LAMP,-4,2.0f).setLoopPingPong().setEase(LeanTweenType.easeInOutSine);
		
		yield return new WaitForSeconds(1.0f);
		
		
		float _titleLOGOAlpha = 1.0f;

		// The title fades in 20 steps 0.01 s apart; each yield waits at least one frame, so the
		// real duration depends on frame rate.
		for(int i=0;i<20;i++)
		{
			_titleLOGOAlpha -= 0.05f;
			TitleLOGO.GetComponent<tk2dSprite>().color = new Color(1.0f,1.0f,1.0f,_titleLOGOAlpha);
			yield return new WaitForSeconds(0.01f);
		}
		
		TitleLOGO.SetActive(false);
		
		// Buttons accept taps from here on, while they are still fading in.
		_bTouch = true;
		
		StartCoroutine("FadeIn",StartButton_Record.GetComponent<tk2dSprite>());
		StartCoroutine("FadeIn",StartButton_Arcade.GetComponent<tk2dSprite>());

		StartCoroutine("FadeIn",Ranking.GetComponent<tk2dSprite>());
		StartCoroutine("FadeIn",Collection.GetComponent<tk2dSprite>());

		StartCoroutine("FadeIn",Option.GetComponent<tk2dSprite>());
		StartCoroutine("FadeIn",HowToPlay.GetComponent<tk2dSprite>());

		StartCoroutine("FadeIn",Moreapps.GetComponent<tk2dSprite>());

		yield return new WaitForSeconds(1.0f);
		
		StartCoroutine("ButtonOn");
		
		// Disables the background collider once the menu is shown; FadeOutCancel does the same.
		transform.FindChild("BG/BG001").GetComponent<BoxCollider>().enabled = false;
		
		yield return new WaitForSeconds(1.0f);
		
		_bTouch = true;
	}
	
	void SceneChange()
	{
		_bSkip = true;
	}
	
	bool _bTouch = false;
	/// <summary>
	/// Clears _bTouch first so the other handlers ignore taps during the scene change; Intro 0 goes
	/// to the prologue, and any other value to the game scene.
	/// </summary>
	void StartGame()
	{
		_bTouch = false;
		
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
		
		if(DataManager.SharedInstance.Intro == 0)
		{
			MonoSingleton<OptionManager>.inst.SceneChange("Prologue");
		}
		else
		{
			MonoSingleton<OptionManager>.inst.SceneChange("JUMP");
		}
	}
	
	/// <summary>
	/// Stores the game type on DataManager before StartGame changes scene.
	/// </summary>
	void StartRecordMode()
	{
		DataManager.SharedInstance.GameType = EGameType.eRecord;
		StartGame();
	}
	
	void StartArcadeMode()
	{
		DataManager.SharedInstance.GameType = EGameType.eArcade;
		StartGame();
	}
	
	void JumpSound()
	{
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._Jump07Clip);
	}
	
	/// <summary>
	/// Raises alpha in 10 steps of 0.1, 0.01 s apart, on the sprite and every sprite below it, then
	/// sets the sprite itself to opaque white.
	/// </summary>
	IEnumerator FadeIn(tk2dSprite _object)
	{
		float _alpha = 0;
		for(int i=0;i<10;i++)
		{
			_alpha += 0.1f;
			_object.color = new Color(1.0f,1.0f,1.0f,_alpha);
			foreach(var _child in _object.transform.GetComponentsInChildren<tk2dSprite>())
			{
				_child.color = new Color(1.0f,1.0f,1.0f,_alpha);
			}
			yield return new WaitForSeconds(0.01f);
		}
		_object.color = Color.white;	
	}
	
	
	/// <summary>
	/// Pops the buttons 0.2 s apart, with record and arcade together first, and enables taps after
	/// the last one.
	/// </summary>
	IEnumerator ButtonOn()
	{
		ButtonAnim(StartButton_Record);
		ButtonAnim(StartButton_Arcade);
		
		yield return new WaitForSeconds(0.2f);
		
		ButtonAnim(Ranking);
		
		yield return new WaitForSeconds(0.2f);
		
		ButtonAnim(Collection);
		
		yield return new WaitForSeconds(0.2f);
		
		ButtonAnim(Option);
		
		yield return new WaitForSeconds(0.2f);
		
		ButtonAnim(HowToPlay);
		
		yield return new WaitForSeconds(0.2f);
		
		ButtonAnim(Moreapps);
		
		_bTouch = true;
	}
	
	/// <summary>
	/// All four tweens are queued at once using delays: stretch to 1.3 wide for 0.1 s, then 1.3
	/// tall, bounce back to 1 from 0.3 s to 0.5 s, then from 0.6 s pulse to 1.05 and back every 0.4
	/// s.
	/// </summary>
	void ButtonAnim(GameObject _object)
	{
		if(_object == null) return;
		_object.SetActive(true);
		LeanTween.scale(_object,new Vector3(1.3f,1.0f,1.0f),0.1f).setEase(LeanTweenType.easeOutSine);
		LeanTween.scale(_object,new Vector3(1.0f,1.3f,1.0f),0.1f).setDelay(0.1f).setEase(LeanTweenType.easeOutSine);
		LeanTween.scale(_object,Vector3.one,0.2f).setDelay(0.3f).setEase(LeanTweenType.easeOutBounce);

		LeanTween.scale(_object,Vector3.one * 1.05f,0.4f).setDelay(0.6f).setEase(LeanTweenType.easeOutSine).setLoopPingPong();
	}
	
	/// <summary>
	/// Skips the intro. It is ignored before the first load finishes and after one skip; otherwise
	/// it stops Anim, hides the title, makes all buttons and their child sprites opaque, and runs
	/// ButtonOn, which re-enables taps at its end.
	/// </summary>
	void FadeOutCancel()
	{
		if(_bFirstInit == false)
		{
			return;
		}
		
		if(_bSkip) return;
		
		_bSkip = true;
		
		transform.FindChild("BG/BG001").GetComponent<BoxCollider>().enabled = false;
		
		StopCoroutine("Anim");

		TitleLOGO.SetActive(false);
		
		StartButton_Record.GetComponent<tk2dSprite>().color = new Color(1.0f,1.0f,1.0f,1.0f);
		StartButton_Arcade.GetComponent<tk2dSprite>().color = new Color(1.0f,1.0f,1.0f,1.0f);
		foreach(var _child in StartButton_Record.GetComponent<tk2dSprite>().transform.GetComponentsInChildren<tk2dSprite>())
		{
			_child.color = new Color(1.0f,1.0f,1.0f,1.0f);
		}
		foreach(var _child in StartButton_Arcade.GetComponent<tk2dSprite>().transform.GetComponentsInChildren<tk2dSprite>())
		{
			_child.color = new Color(1.0f,1.0f,1.0f,1.0f);
		}
		
		Ranking.GetComponent<tk2dSprite>().color = new Color(1.0f,1.0f,1.0f,1.0f);
		foreach(var _child in Ranking.GetComponent<tk2dSprite>().transform.GetComponentsInChildren<tk2dSprite>())
		{
			_child.color = new Color(1.0f,1.0f,1.0f,1.0f);
		}
		Collection.GetComponent<tk2dSprite>().color = new Color(1.0f,1.0f,1.0f,1.0f);
		foreach(var _child in Collection.GetComponent<tk2dSprite>().transform.GetComponentsInChildren<tk2dSprite>())
		{
			_child.color = new Color(1.0f,1.0f,1.0f,1.0f);
		}
		Option.GetComponent<tk2dSprite>().color = new Color(1.0f,1.0f,1.0f,1.0f);
		foreach(var _child in Option.GetComponent<tk2dSprite>().transform.GetComponentsInChildren<tk2dSprite>())
		{
			_child.color = new Color(1.0f,1.0f,1.0f,1.0f);
		}
		HowToPlay.GetComponent<tk2dSprite>().color = new Color(1.0f,1.0f,1.0f,1.0f);
		foreach(var _child in HowToPlay.GetComponent<tk2dSprite>().transform.GetComponentsInChildren<tk2dSprite>())
		{
			_child.color = new Color(1.0f,1.0f,1.0f,1.0f);
		}
		Moreapps.GetComponent<tk2dSprite>().color = new Color(1.0f,1.0f,1.0f,1.0f);
		foreach(var _child in Moreapps.GetComponent<tk2dSprite>().transform.GetComponentsInChildren<tk2dSprite>())
		{
			_child.color = new Color(1.0f,1.0f,1.0f,1.0f);
		}
		
		StartCoroutine("ButtonOn");
	}
	
	/// <summary>
	/// Each menu handler from here on returns while _bTouch is false.
	/// </summary>
	void OptionButton()
	{
		if(!_bTouch)	return;
		
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
		MonoSingleton<OptionManager>.inst.OptionOpen();
	}

	void HowToPlayButton()
	{
		if(!_bTouch)	return;
		
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
		MonoSingleton<OptionManager>.inst.HowToPlayOpen();
	}
	
	void AchievementOpen()
	{
		if(!_bTouch)	return;
		
		GoogleManager.SharedInstance.ShowAchievement();

		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
	}
	
	void RankingOpen()
	{
		if(!_bTouch)	return;
		
		GoogleManager.SharedInstance.ShowLeaderBoard();
		
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
	}

	void MoreAppsOpen()
	{
		if(!_bTouch)	return;
		
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
		MonoSingleton<OptionManager>.inst.MoreappsOpen();
	}
}
