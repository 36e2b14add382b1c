/*
 * Plays the opening story scene once, then hands over to the jump scene. Init finds the scene's
 * child objects by path and picks the text for the device language. Start then fires timed
 * coroutines on a fixed schedule: street cars loop, a taxi drops off a worker, the worker's
 * building lights up, and a clock counts up before the text is dismissed. TimeEvent is the last
 * step and calls GameStart, which records that the intro was seen. The coroutines are started by
 * name so that one of them can be stopped by name partway through.
 */
using UnityEngine;
using System.Collections;

public class PrologManager : MonoBehaviour {
	
	private Transform Sinario;
	
	private GameObject BG01;
	private GameObject BG02;
	
	private GameObject Taxi;
	private GameObject WorkerBack;
	
	private tk2dSpriteAnimator Gas;
	
	private Transform Work;
	private GameObject _window;
	private GameObject _man;
	
	private Transform _Time;
	/// <summary>
	/// The six slots follow the clock from left to right: am/pm marker, tens of hours, ones of
	/// hours, colon, tens of minutes, ones of minutes.
	/// </summary>
	private tk2dSprite[] _TimeCount = new tk2dSprite[6];
	
	private Transform TEXT;
	
	/// <summary>
	/// Holds the language text pieces in display order. It stays null for languages that use
	/// CommonSprite, and TimeEvent uses that null to choose how to close the scene.
	/// </summary>
	private GameObject[] ArrayTEXT;

    private PlayButtonAnimScript StartButton;
	
	private tk2dSprite CommonSprite;

	private GameObject[] ExtraCar = new GameObject[4];

	private GameObject SkipButton;
	
	/// <summary>
	/// Most lookups here are guarded by a null check, so an absent child simply leaves its field
	/// null.
	/// </summary>
	private void Init()
	{
        if(transform.FindChild("Start") != null)
        {
            StartButton = transform.FindChild("Start").GetComponent<PlayButtonAnimScript>();
        }

		if(transform.FindChild("Sinario") != null)
		{
		    Sinario = transform.Find("Sinario");

		    if(Sinario.FindChild("BG01") != null)
		    {
		        BG01 = Sinario.Find("BG01").gameObject;
		    }
		    if(Sinario.FindChild("BG02") != null)
		    {
		        BG02 = Sinario.Find("BG02").gameObject;
		    }
		}

        if (transform.FindChild("TaxiEvent") != null)
        {
            if (transform.FindChild("TaxiEvent/Taxi") != null)
            {
                Taxi = transform.FindChild("TaxiEvent/Taxi").gameObject;
            }
            if (transform.FindChild("TaxiEvent/WorkerBack") != null)
            {
                WorkerBack = transform.FindChild("TaxiEvent/WorkerBack").gameObject;
                Gas = WorkerBack.transform.FindChild("Gas").GetComponent<tk2dSpriteAnimator>();
            }
        }

        if (transform.FindChild("Work") != null)
        {
			Work = transform.FindChild("Work");

            if (Work.FindChild("Window") != null)
            {
                _window = Work.FindChild("Window").gameObject;
            }
            if (Work.FindChild("MAN") != null)
            {
                _man = Work.FindChild("MAN").gameObject;
            }
        }

        if (transform.FindChild("Common") != null)
        {
            CommonSprite = transform.FindChild("Common").GetComponent<tk2dSprite>();
        }
        if (transform.FindChild("Time") != null)
        {
            _Time = transform.FindChild("Time");
            _TimeCount[0] = _Time.FindChild("Time").GetComponent<tk2dSprite>();
            _TimeCount[1] = _Time.FindChild("10h").GetComponent<tk2dSprite>();
            _TimeCount[2] = _Time.FindChild("1h").GetComponent<tk2dSprite>();
            _TimeCount[3] = _Time.FindChild(":").GetComponent<tk2dSprite>();
            _TimeCount[4] = _Time.FindChild("10m").GetComponent<tk2dSprite>();
            _TimeCount[5] = _Time.FindChild("1m").GetComponent<tk2dSprite>();

            // The clock starts on the sprites "pm", "0", "9", the colon, "0", "0". TimeEvent
            // counts on from the hour digits "0" and "9".
            _TimeCount[0].spriteId = _TimeCount[0].GetSpriteIdByName("pm");
            _TimeCount[1].spriteId = _TimeCount[1].GetSpriteIdByName("0");
            _TimeCount[2].spriteId = _TimeCount[2].GetSpriteIdByName("9");
            _TimeCount[3].spriteId = _TimeCount[3].GetSpriteIdByName("time");
            _TimeCount[4].spriteId = _TimeCount[4].GetSpriteIdByName("0");
            _TimeCount[5].spriteId = _TimeCount[5].GetSpriteIdByName("0");
        }

        // load lang sprite or use english
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            if(transform.FindChild("KOREAN/Depth") != null)
			{
                transform.FindChild("KOREAN").gameObject.SetActive(true);
				TEXT = transform.FindChild("KOREAN/Depth");
                // Children under Depth must be named "0" to childCount-1, because each index is
                // looked up by its string. For example, three children fill ArrayTEXT[0..2] from
                // "0", "1" and "2".
                ArrayTEXT = new GameObject[TEXT.childCount];
				for(int i = 0; i < ArrayTEXT.Length; i++)
				{
			        ArrayTEXT[i] = TEXT.FindChild(i.ToString()).gameObject;
				}
			}
		}
        else if (Application.systemLanguage == SystemLanguage.Japanese)
        {
			if(transform.FindChild("JAPAN/Depth") != null)
			{
                transform.FindChild("JAPAN").gameObject.SetActive(true);
				TEXT = transform.FindChild("JAPAN/Depth");
				ArrayTEXT = new GameObject[TEXT.childCount];
				for(int i = 0; i < ArrayTEXT.Length; i++)
				{
			        ArrayTEXT[i] = TEXT.FindChild(i.ToString()).gameObject;
				}
			}
		}
        else if (Application.systemLanguage == SystemLanguage.Chinese)
        {
            // These languages show one prebuilt image on CommonSprite instead of a text set, so
            // ArrayTEXT stays null.
            CommonSprite.spriteId = CommonSprite.GetSpriteIdByName("prologue_china_b");
        }
        else if (Application.systemLanguage == SystemLanguage.French)
        {
            CommonSprite.spriteId = CommonSprite.GetSpriteIdByName("prologue_france");
        }
        else if (Application.systemLanguage == SystemLanguage.Indonesian)
        {
            CommonSprite.spriteId = CommonSprite.GetSpriteIdByName("prologue_Indonesia");
        }
        else if (Application.systemLanguage == SystemLanguage.Italian)
        {
            CommonSprite.spriteId = CommonSprite.GetSpriteIdByName("prologue_italia");
        }
        else if (Application.systemLanguage == SystemLanguage.Russian)
        {
            CommonSprite.spriteId = CommonSprite.GetSpriteIdByName("prologue_russia");
        }
        else if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            CommonSprite.spriteId = CommonSprite.GetSpriteIdByName("prologue_spain");
        }
        else if (Application.systemLanguage == SystemLanguage.Thai)
        {
            CommonSprite.spriteId = CommonSprite.GetSpriteIdByName("prologue_thailand");
        }
        else if (Application.systemLanguage == SystemLanguage.Vietnamese)
        {
            CommonSprite.spriteId = CommonSprite.GetSpriteIdByName("prologue_vietnam");
        }
        else
		{
			// Any language not matched above, English included, uses the ENGLISH set.
			if(transform.FindChild("ENGLISH/Depth") != null)
			{
                transform.FindChild("ENGLISH").gameObject.SetActive(true);
				TEXT = transform.FindChild("ENGLISH/Depth");
				ArrayTEXT = new GameObject[TEXT.childCount];
				for(int i = 0; i < ArrayTEXT.Length; i++)
				{
			        ArrayTEXT[i] = TEXT.FindChild(i.ToString()).gameObject;
				}
			}
		}

		if(transform.FindChild("Street") != null)
		{
            // The four slots are filled from Street/Car0 to Street/Car3.
            for (int i = 0; i < ExtraCar.Length; i++)
            {
                if (transform.FindChild("Street/Car" + i) != null)
                {
                    ExtraCar[i] = transform.FindChild("Street/Car" + i).gameObject;
                }
            }
		}
		
		SkipButton = transform.FindChild("SKIP").gameObject;
		// The skip button only appears once Intro is non-zero, and GameStart sets it after the
		// prologue finishes once.
		if(DataManager.SharedInstance.Intro == 0)
		{
			SkipButton.SetActive(false);
		}

        MonoSingleton<GoogleAnalyticsManager>.inst.LogSceen("Prolog");
	}
	
	/// <summary>
	/// The taxi arrives 1s in, moving to local x 3 over 1s. The worker appears 2s later with the
	/// typing sound, and the six clock pieces pop in 0.1s apart. After another 1.5s the taxi drives
	/// off to x 25. The whole event takes about 5.1s, so it is done before BuildingEvent starts.
	/// </summary>
	IEnumerator CarEvent()
	{
		yield return new WaitForSeconds(1f);
		LeanTween.moveLocalX(Taxi, 3f, 1f);
        MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._CarClip);
		yield return new WaitForSeconds(2f);
		WorkerBack.SetActive(true);
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._TypingClip);
		for(int i = 0; i < _TimeCount.Length; i++)
		{
			yield return new WaitForSeconds(0.1f);
			_TimeCount[i].gameObject.SetActive(true);
		}
		yield return new WaitForSeconds(1.5f);
		LeanTween.moveLocalX(Taxi, 25f, 1f);
	}
	
	/// <summary>
	/// Fades the worker's sprite out in 50 steps of 0.02 alpha, 0.06s apart, so it reaches zero
	/// after about 3s. The test i % 23 == 0 holds at i = 0, 23 and 46, giving three animated gas
	/// puffs during the fade. Two more gas sounds follow 2s apart, then the window and the man
	/// appear. The event runs about 10s, within the 11s that Start waits.
	/// </summary>
	IEnumerator BuildingEvent()
	{
		tk2dSprite _workerShadow = WorkerBack.GetComponent<tk2dSprite>();
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._ProloguePlayerClip);
		float _workerAlpha = 1f;
		
		for(int i = 0; i < 50; i++)
		{
			_workerAlpha -= 0.02f;
			_workerShadow.color = new Color(1f, 1f, 1f, _workerAlpha);
			yield return new WaitForSeconds(0.06f);
			if(i % 23 == 0) 
			{
				MonoSingleton<AudioManager>.inst.GasRandomPlay();
				Gas.PlayFromFrame(0);
			}
		}
		
		yield return new WaitForSeconds(1f);
		for(int i = 0; i < 2; i++)
		{
			MonoSingleton<AudioManager>.inst.GasRandomPlay();
			yield return new WaitForSeconds(2f);
		}
		yield return new WaitForSeconds(1f);
		
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._SwitchClip);
		_window.SetActive(true);
		yield return new WaitForSeconds(1f);
		_man.SetActive(true);
	}
	
	/// <summary>
	/// Unity runs an IEnumerator Start as a coroutine. Timed from scene start: cars at 0s, taxi at
	/// 0.1s, building at 6.1s, clock at 17.1s. Each wait must cover the previous event's length, so
	/// changing one event's timing means rechecking these waits.
	/// </summary>
	IEnumerator Start () 
	{
		Init();
		StartCoroutine("ExtraCarEvent");
		yield return new WaitForSeconds(0.1f);
		StartCoroutine("CarEvent");
		yield return new WaitForSeconds(6f);
		StartCoroutine("BuildingEvent");
		yield return new WaitForSeconds(11f);
		StartCoroutine("TimeShowEvent");
	}
	
	IEnumerator TimeShowEvent()
	{
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._TypingClip);
		yield return new WaitForSeconds(0.1f);
		StartCoroutine("TimeEvent");
	}
	
	/// <summary>
	/// Lowers BG01's alpha by 0.02 per step while BG01 is active, with steps about 0.016s apart.
	/// TimeEvent stops this by name and hides BG01, possibly before all 50 steps have run.
	/// </summary>
	IEnumerator BackGroundFadeOut()
	{
		float _fAlpha = 1f;
		for(int i = 0; i < 50; i++)
		{
			if(BG01.activeSelf)
			{
				_fAlpha -= 0.02f;
			}
			BG01.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, _fAlpha);
			yield return new WaitForSeconds(0.016f);
		}
	}
	
	IEnumerator TimeEvent()
	{
		// The typing sound loops for the whole count and is stopped by LoopAudioStop once the text
		// is done.
		MonoSingleton<AudioManager>.inst.LoopAudioPlay(AudioManager.SoundEff._TypingClip);
		
		// Here i runs from 9 to 12, so i / 10 and i % 10 give the hour digits 0-9, 1-0, 1-1, 1-2.
		// The clock steps from 09 to 12 every 0.25s, and both digits bounce up to local y 0.5 and
		// back.
		for(int i = 9; i < 13; i++)
		{
			_TimeCount[1].spriteId = _TimeCount[1].GetSpriteIdByName((i / 10).ToString());
			_TimeCount[2].spriteId = _TimeCount[2].GetSpriteIdByName((i % 10).ToString());
			
			LeanTween.moveLocalY(_TimeCount[1].gameObject, 0.5f, 0.05f).setLoopPingPong().setRepeat(2);
			LeanTween.moveLocalY(_TimeCount[2].gameObject, 0.5f, 0.05f).setLoopPingPong().setRepeat(2);
			yield return new WaitForSeconds(0.25f);
		}
		
		// After 12 the marker switches to am and the hour restarts at 00. It counts to 09 every
		// 0.2s, and only the tens digit bounces.
		_TimeCount[0].spriteId = _TimeCount[0].GetSpriteIdByName("am");
		for(int i = 0; i < 10; i++)
		{
			// The fade starts at the third step, 0.4s in. It is cut at the seventh step, about
			// 0.8s later, when BG01 is hidden outright.
			if(i == 2)
			{
                StartCoroutine("BackGroundFadeOut");
			}
			if(i == 6)
			{
				StopCoroutine("BackGroundFadeOut");
				BG01.SetActive(false);
			}
			_TimeCount[1].spriteId = _TimeCount[1].GetSpriteIdByName((i / 10).ToString());
			_TimeCount[2].spriteId = _TimeCount[2].GetSpriteIdByName((i % 10).ToString());
			
			LeanTween.moveLocalY(_TimeCount[1].gameObject, 0.5f, 0.05f).setLoopPingPong().setRepeat(2);
			yield return new WaitForSeconds(0.2f);
		}

        // With a text set, its pieces are hidden one by one, 0.1s apart, in index order. Otherwise
        // the CommonSprite image is scaled up with an overshoot ease and held for 5s.
        if(ArrayTEXT != null)
        {
            if (ArrayTEXT.Length > 0)
            {
                int textIndex = 0;
                while (textIndex < ArrayTEXT.Length)
                {
                    ArrayTEXT[textIndex].SetActive(false);
                    yield return new WaitForSeconds(0.1f);
                    textIndex++;
                }
            }
        }
        else
        {
            CommonSprite.gameObject.SetActive(true);
            LeanTween.scale(CommonSprite.gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);
            yield return new WaitForSeconds(5f);
        }
        MonoSingleton<AudioManager>.inst.LoopAudioStop();
        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < _TimeCount.Length; i++)
        {
            _TimeCount[i].gameObject.SetActive(false);
        }

        // Picks the container to shrink: the active Korean or Japanese root first, then
        // CommonSprite if it was shown, else the English root.
        GameObject _korean = transform.FindChild("KOREAN").gameObject;
        GameObject _japan = transform.FindChild("JAPAN").gameObject;
        GameObject _english = transform.FindChild("ENGLISH").gameObject;
        GameObject _closeEvent = null;
        if(_korean.activeSelf)
        {
            _closeEvent = _korean;
        }
        else if (_japan.activeSelf)
        {
            _closeEvent = _japan;
        }
        else if (CommonSprite.gameObject.activeSelf)
        {
            _closeEvent = CommonSprite.gameObject;
        }
        else
        {
            _closeEvent = _english;
        }

        // The 0.5s wait outlasts the 0.3s shrink, so the shrink finishes before the scene change.
        LeanTween.scale(_closeEvent, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack);
        yield return new WaitForSeconds(0.5f);
        GameStart();
	}

    /// <summary>
    /// Loops without end over all four car slots. Each 6.5s cycle passes -25 to sX for every car,
    /// then tweens them to x 25 over 1.5s each. The cars start at 0s, 0.5s, 2s and 3.5s, so the
    /// last one arrives at 5s, before the next cycle begins.
    /// </summary>
    IEnumerator ExtraCarEvent()
    {
        while (true)
        {
            for(int i = 0; i < ExtraCar.Length; i++)
            {
                ExtraCar[i].transform.localPosition = ExtraCar[i].transform.localPosition.sX(-25f);
            }

            LeanTween.moveLocalX(ExtraCar[0], 25f, 1.5f);
            yield return new WaitForSeconds(0.5f);
            LeanTween.moveLocalX(ExtraCar[1], 25f, 1.5f);
            yield return new WaitForSeconds(1.5f);
            LeanTween.moveLocalX(ExtraCar[2], 25f, 1.5f);
            yield return new WaitForSeconds(1.5f);
            LeanTween.moveLocalX(ExtraCar[3], 25f, 1.5f);
            yield return new WaitForSeconds(3f);
        }
    }

    /// <summary>
    /// Intro = 1 is saved before the scene change, so the skip button shows on later runs. The
    /// looping typing sound is stopped again here as well.
    /// </summary>
    private void GameStart()
    {
		DataManager.SharedInstance.Intro = 1;
		DataManager.SharedInstance.SaveData();
		MonoSingleton<AudioManager>.inst.LoopAudioStop();
		MonoSingleton<OptionManager>.inst.SceneChange("JUMP");
    }
}
