/*
 * Runs a timed jail-breaking minigame shown as a popup over the jump game. Start finds the child
 * objects and localizes the texts, so it must run before either open method, because Init uses
 * what it finds. ArcadeOpen or AdArcadeOpen resets everything through Init and scales the panel
 * in, and GameStart begins the TimerPlay countdown. Each JailBreak tap lowers the jail's 48 hit
 * points and drops one of 16 pieces every third hit; reaching zero runs Clear, while the countdown
 * running out calls GameOver. Both paths show the game-over sprite 1 s later, pause time and may
 * offer one retry through an ad, and closing reports back to MINIGAME_JUMP_MANAGER.
 */
using UnityEngine;
using System.Collections;
using GalsafenUtils;

#pragma warning disable 0414         // private field assigned but not used.
#pragma warning disable 0219         // variable assigned but not used.


public class JailBreakerManager : MonoBehaviour
{
    public GameObject MainObject;                               //활성화될 게임 오브젝트
    public GameObject White;                                    //활성화될 어둡게 깔릴 오브젝트

    GameObject StartButton;                                     //시작버튼 오브젝트

    bool _gameStart = false;                                        //게임을 시작 했나 판별
    bool _gameOver = false;                                         //게임오버 체크
    bool _ArcadeOpen = false;
    /// <summary>
    /// True from Init until either close method runs.
    /// </summary>
    public bool IsOpen
    {
        get { return _ArcadeOpen; }
    }
    /// <summary>
    /// True only between GameStart and the end of the round through GameOver or GameClear; Init
    /// clears both flags.
    /// </summary>
    public bool IsPlaying
    {
        get { return _gameStart && !_gameOver; }
    }

    GameObject GoldObject;                                      //골드 오브젝트

    /// <summary>
    /// Set on the ad path, and by the first game-over screen that offers an ad. While it is set,
    /// GameOverTextOn offers no retry, so each plain opening offers at most one.
    /// </summary>
    bool _bAd = false;                                          //광고판별

    GameObject ShowAd;                                          //광고버튼 오브젝트
    tk2dUIItem _adButtonItem;                                   //광고의 활성화를 위한 tk2dUIItem객체

    GameObject GameOverText;                                    //게임 오버 상태일 경우 활성화될 객체

    GameObject Timer;                                           //타이머 오브젝트
    tk2dSprite _10s;                                            //N초때의 N값
    tk2dSprite _1s;                                             //N초때의 . 뒤쪽
    tk2dTextMesh _countdown;                                    //소숫점

    GameObject HAND;                                            //터치와이프 오브젝트
    GameObject CharacterBody;                                   //캐릭터 오브젝트

    GameObject MainJail;                                        //메인감옥 오브젝트
    GameObject[] JailObject = new GameObject[16];               //조각난 감옥 오브젝트 16개

    GameObject TouchEffect;                                     //터치 했을 경우 바로 활성화 될 오브젝트
    EatEffect rf_touchEffect;                                   //감옥 터치 파편날리는 오브젝트

    /// <summary>
    /// Init shows 15 on the digits, and TimerPlay decrements before drawing, so the first tick
    /// shows 14 and the last shows 0.
    /// </summary>
    int _timer = 15;                                            //타이머
    /// <summary>
    /// Each hit removes 1, and every multiple of 3 frees a piece: 48 / 3 = 16 pieces, matching
    /// JailObject.
    /// </summary>
    int _JailHP = 48;                                           //감옥 체력( 클리어 기준 )

    IEnumerator TimerPlay()                                     //타이머 코루틴
    {
        // Runs 15 rounds, showing 14 down to 0, then ends the game through GameOver. In each round
        // the hundredths text steps down by 2, with 51 waits of 0.01 s that run on scaled time and
        // last at least one frame each. The timer clip plays as each round ends.
        while (--_timer >= 0)
        {
            // Tens and ones are separate sprites named by digit, so 12 gives "1" and "2".
            _10s.spriteId = _10s.GetSpriteIdByName(_timer / 10 == 0 ? "0" : (_timer / 10).ToString());
            _1s.spriteId = _1s.GetSpriteIdByName(_timer % 10 == 0 ? "0" : (_timer % 10).ToString());

            int _time100 = 100;
            while (_time100 >= 0)
            {
                _time100 -= 2;

                _countdown.text = string.Format("{0:00}", _time100);
                yield return new WaitForSeconds(0.01f);
            }
            _countdown.text = string.Format("00");

            MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._JailTimerClip);
        }

        GameOver();
    }

    public void ArcadeClose()                                       //닫을때
    {
        MonoSingleton<AudioManager>.inst.LoopAudioStop();
        // StopCoroutine by name only stops coroutines started by name, which is how GameStart
        // starts TimerPlay.
        StopCoroutine("TimerPlay");

        // Uses estimated time, so the 0.3 s shrink still runs after GameOverTextOn has set
        // timeScale to 0. Time resumes only when the shrink finishes.
        LTDescr _scaleEvent = LeanTween.scale(MainObject, Vector3.zero.sZ(1), 0.3f);
        _scaleEvent.setEase(LeanTweenType.easeInBack);
        _scaleEvent.setUseEstimatedTime(true);

        _ArcadeOpen = false;

        // Pending GameClear and game-over text calls are cancelled, so a late Invoke cannot pause
        // time or show the text after the popup has closed.
        CancelInvoke("GameClear");
        CancelInvoke("GameOverTextOn");

        _scaleEvent.onComplete += () =>
        {
            White.SetActive(false);
            MainObject.SetActive(false);

            Time.timeScale = 1;

            // Restores the jump game's music: BGMNum 0 selects _GameBGM2Clip, and any other value
            // selects _GameBGMClip.
            int _bgmType = MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.BGMNum;

            if (_bgmType == 0)
                MonoSingleton<AudioManager>.inst.BGMPlay(AudioManager.SoundBGM._GameBGM2Clip);
            else
                MonoSingleton<AudioManager>.inst.BGMPlay(AudioManager.SoundBGM._GameBGMClip);

            // With no health left, the jump game ends with _PoliceCar set; otherwise ReviewEvent
            // is called on it.
            if (MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.HealthCount == 0)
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

    /// <summary>
    /// Immediate close for the ad path: a zero-length tween, then the panel and overlay are hidden
    /// at once and time resumes. Unlike ArcadeClose, it restores no music and makes no health
    /// check; OnFinishAd calls MINIGAME_JUMP_MANAGER.AdArcadeOpen right after it.
    /// </summary>
    void AdArcadeClose()                                       //닫을때
    {
        MonoSingleton<AudioManager>.inst.LoopAudioStop();
        StopCoroutine("TimerPlay");

        LTDescr _scaleEvent = LeanTween.scale(MainObject, Vector3.zero.sZ(1), 0.0f);
        _scaleEvent.setEase(LeanTweenType.easeInBack);
        _scaleEvent.setUseEstimatedTime(true);

        _ArcadeOpen = false;

        CancelInvoke("GameClear");
        CancelInvoke("GameOverTextOn");

        White.SetActive(false);
        MainObject.SetActive(false);

        Time.timeScale = 1;
    }

    /// <summary>
    /// Swaps each text sprite for the one named by the language code plus a fixed suffix. It finds
    /// children through transform paths, not cached fields, because Start calls it before those
    /// fields are set.
    /// </summary>
    void LangChange()
    {
        string _lang = DataManager.SharedInstance.Lang;

        tk2dSprite _title = transform.FindChild("MainObject/Title/ImgText").GetComponent<tk2dSprite>();
        _title.spriteId = _title.GetSpriteIdByName(_lang + "arcade");
        tk2dSprite _start = transform.FindChild("MainObject/START").GetComponent<tk2dSprite>();
        _start.spriteId = _start.GetSpriteIdByName(_lang + "play");
        tk2dSprite _exit = transform.FindChild("MainObject/EXIT/TEXT").GetComponent<tk2dSprite>();
        _exit.spriteId = _title.GetSpriteIdByName(_lang + "exit_b");
        tk2dSprite _adRetry = transform.FindChild("MainObject/ShowAd/ImgText").GetComponent<tk2dSprite>();
        _adRetry.spriteId = _adRetry.GetSpriteIdByName(_lang + "play_again");
        tk2dSprite _gameOverText = transform.FindChild("MainObject/GameOver").GetComponent<tk2dSprite>();
        _gameOverText.spriteId = _gameOverText.GetSpriteIdByName(_lang + "game_over");


    }

    /// <summary>
    /// Resets through Init, then scales the panel up from zero over 0.3 s after a 0.2 s delay. When
    /// that ends, the start button begins pulsing to 1.1 scale and Init runs again; with _bAd
    /// false, that second Init leaves the pulse running.
    /// </summary>
    public void ArcadeOpen()                                    //열때
    {
        _bAd = false;
        Init();

        MainObject.transform.localScale = Vector3.zero.sZ(1);
        MainObject.SetActive(true);
        White.SetActive(true);
        MaskChange();

      

        LeanTween.scale(MainObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack).setDelay(0.2f).onComplete += () =>
        {
            LeanTween.cancel(StartButton);
            LeanTween.scale(StartButton, Vector3.one * 1.1f, 0.4f).setLoopPingPong();
            Init();
        };
    }

    /// <summary>
    /// _bAd is set before Init, so this round offers no further ad retry, and the panel opens in
    /// 0.05 s after a 0.1 s delay.
    /// </summary>
    public void AdArcadeOpen()                                    //열때
    {
        _bAd = true;

        Init();

        MainObject.transform.localScale = Vector3.zero.sZ(1);
        MainObject.SetActive(true);
        White.SetActive(true);

        MaskChange();
        

        LeanTween.scale(MainObject, Vector3.one, 0.05f) .setEase(LeanTweenType.easeOutBack).setDelay(0.1f).onComplete += () =>
        {
            LeanTween.cancel(StartButton);
            LeanTween.scale(StartButton, Vector3.one * 1.1f, 0.4f).setLoopPingPong();
            Init();
        };
    }

    /// <summary>
    /// Picks the character look from DataManager.MaskNum. Values below 2 show the mask child with
    /// sprite "mask0" + (value + 1) + "-001", so 1 gives mask02-001 over the base body. Values 2 to
    /// 11 hide the mask and swap the whole body sprite. A value above 11 matches no branch, so both
    /// sprites keep what they had.
    /// </summary>
    void MaskChange()
    {
        int _type = DataManager.SharedInstance.MaskNum;
        tk2dSprite _mask = MainObject.transform.FindChild("Character/Mask").GetComponent<tk2dSprite>();
        tk2dSprite _character = MainObject.transform.FindChild("Character").GetComponent<tk2dSprite>();

        if (_type < 2)
        {
            _mask.gameObject.SetActive(true);
            _mask.spriteId = _mask.GetSpriteIdByName(string.Format("mask0{0}-001", _type + 1));
            _character.spriteId = _character.GetSpriteIdByName("c-base001");
        }

        else if (_type == 2)
        {
            _mask.gameObject.SetActive(false);
            _character.spriteId = _character.GetSpriteIdByName("r001");
        }
        else if (_type == 3)
        {
            _mask.gameObject.SetActive(false);
            _character.spriteId = _character.GetSpriteIdByName("sw001");
        }
        else if (_type == 4)
        {
            _mask.gameObject.SetActive(false);
            _character.spriteId = _character.GetSpriteIdByName("j0001");
        }
        else if (_type == 5)
        {
            _mask.gameObject.SetActive(false);
            _character.spriteId = _character.GetSpriteIdByName("san001");
        }
        else if (_type == 6)
        {
            _mask.gameObject.SetActive(false);
            _character.spriteId = _character.GetSpriteIdByName("knight_01");
        }
        else if (_type == 7)
        {
            _mask.gameObject.SetActive(false);
            _character.spriteId = _character.GetSpriteIdByName("pirate_01");
        }
        else if (_type == 8)
        {
            _mask.gameObject.SetActive(false);
            _character.spriteId = _character.GetSpriteIdByName("horse_head_01");
        }
        else if (_type == 9)
        {
            _mask.gameObject.SetActive(false);
            _character.spriteId = _character.GetSpriteIdByName("franken_01");
        }
        else if (_type == 10)
        {
            _mask.gameObject.SetActive(false);
            _character.spriteId = _character.GetSpriteIdByName("swan_01");
        }
        else if (_type == 11)
        {
            _mask.gameObject.SetActive(false);
            _character.spriteId = _character.GetSpriteIdByName("police001");
        }



    }

    void Init()                                         //각종 변수들 초기화하는 곳.
    {
        Time.timeScale = 1;
        _gameStart = false;
        _gameOver = false;
        // Both open paths pass through here, so both set IsOpen, and only the close methods clear
        // it.
        _ArcadeOpen = true;

        LeanTween.cancel(ShowAd);
        ShowAd.SetActive(false);

        StartButton.transform.localScale = Vector3.one;
        StartButton.SetActive(true);

        GoldObject.SetActive(false);
        GoldObject.transform.localScale = Vector3.zero;

        LeanTween.cancel(CharacterBody);
        CharacterBody.transform.localPosition = new Vector3(0, -5, -1);

        // Puts all 16 jail pieces back in place as kinematic triggers, undoing the physics
        // JailBreak switched on in the previous round.
        for (int i = 0; i < JailObject.Length; i++)
        {
            JailObject[i].transform.localPosition = Vector3.zero;
            JailObject[i].transform.localRotation = Quaternion.identity;
            JailObject[i].rigidbody2D.isKinematic = true;
            JailObject[i].collider2D.isTrigger = true;
            JailObject[i].SetActive(true);
        }

        // Stops any shake tween on the main jail before its scale is reset to 1.1.
        LeanTween.cancel(MainJail);
        MainJail.transform.localScale = Vector3.one * 1.1f;

        // These values must match the piece arithmetic in JailBreak and the countdown in
        // TimerPlay: 48 hits and 15 seconds.
        _JailHP = 48;
        _timer = 15;

        _10s.spriteId = _10s.GetSpriteIdByName(_timer / 10 == 0 ? "0" : (_timer / 10).ToString());
        _1s.spriteId = _1s.GetSpriteIdByName(_timer % 10 == 0 ? "0" : (_timer % 10).ToString());
        _countdown.text = "00";



        GameOverText.SetActive(false);
        HAND.SetActive(true);

        // On the ad path the start button pulse begins right away, and begins again after the short
        // open tween; a pulse already running is cancelled first, so only one runs.
        if (_bAd)
        {
            LeanTween.cancel(StartButton);
            LeanTween.scale(StartButton, Vector3.one * 1.1f, 0.4f).setLoopPingPong();
        }

    }

    public void Clear()
    {
        // The timer stops at the clear, so it cannot end the won game. The character flies off
        // while the coins are awarded. GameClear follows 2 s later, which gives the animation time
        // to play before the pause.
        StopCoroutine("TimerPlay");
        LeanTween.moveY(CharacterBody, 30, 0.5f);
        MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinChange(10);
        MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinMoveEvent(MainObject.transform.position.pZ(-5), 0.3f, 10);
        MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
        Invoke("GameClear", 2);
    }

    void Start()                                        //초기화 0
    {
        // LangChange runs first, as it does not depend on the fields assigned below.
        LangChange();

        MainObject = transform.FindChild("MainObject").gameObject;
        White = transform.FindChild("White").gameObject;
        StartButton = MainObject.transform.FindChild("START").gameObject;
        GoldObject = MainObject.transform.FindChild("Gold").gameObject;
        GameOverText = MainObject.transform.FindChild("GameOver").gameObject;
        MainJail = MainObject.transform.FindChild("Jail").gameObject;
        for (int i = 0; i < JailObject.Length; i++)
        {
            // The pieces are the first 16 children of Jail in hierarchy order. JailBreak frees
            // them from the last index down, so the child order decides which piece falls first.
            JailObject[i] = MainObject.transform.FindChild("Jail").GetChild(i).gameObject;
        }

        ShowAd = MainObject.transform.FindChild("ShowAd").gameObject;
        _adButtonItem = ShowAd.GetComponent<tk2dUIItem>();
        // The ad retry button is wired once here; Init only hides it.
        _adButtonItem.OnClick += ShowAdRetry;

        TouchEffect = MainObject.transform.FindChild("TouchEffect").gameObject;
        rf_touchEffect = TouchEffect.GetComponent<EatEffect>();

        Timer = MainObject.transform.FindChild("Timer").gameObject;
        _10s = Timer.transform.FindChild("10s").GetComponent<tk2dSprite>();
        _1s = Timer.transform.FindChild("1s").GetComponent<tk2dSprite>();
        _countdown = Timer.transform.FindChild("Text").GetComponent<tk2dTextMesh>();

        HAND = MainObject.transform.FindChild("HAND").gameObject;
        CharacterBody = MainObject.transform.FindChild("Character").gameObject;

    }

    void GameStart()                                    //초기화 0. tk2dUIItem에 의한 delaycall로 start버튼 감지했을때 start버튼으로 와서 시작시킴.
    {
        // Makes IsPlaying true and hides the hand hint and start button. The countdown is started
        // by name so that the stop calls elsewhere can end it.
        _gameStart = true;
        HAND.SetActive(false);
        StartButton.SetActive(false);

        Debug.Log("GameStart");
        StartCoroutine("TimerPlay");

        MonoSingleton<AudioManager>.inst.BGMPlay(AudioManager.SoundBGM._ArcadeMiniClip);
    }

    public void GameOver()                              //초기화 0. g감옥 파괴시 or 플레이타임 초과시(0초) 실행되서 게임오버를 틔워줌
    {
        StopCoroutine("TimerPlay");
        // The game-over text follows 1 s later on scaled time; _gameOver is set at once so that
        // JailBreak ignores further taps.
        Invoke("GameOverTextOn", 1);
        _gameOver = true;
        Debug.Log("GameOver");

        MonoSingleton<AudioManager>.inst.BGMPlay(AudioManager.SoundBGM._JumpSceneClip);
    }

    /// <summary>
    /// Ends a won round in the same way as GameOver but without the log or the music change; it is
    /// reached 2 s after Clear.
    /// </summary>
    void GameClear()
    {
        StopCoroutine("TimerPlay");
        Invoke("GameOverTextOn", 1);
        _gameOver = true;
    }

    /// <summary>
    /// Pauses the game by setting timeScale to 0 and scales the game-over sprite in on estimated
    /// time, so it still animates. If ads are available and none has been offered this round, _bAd
    /// is set and the retry button appears with a 5 in 10 chance, since Random.Range(0, 10) returns
    /// 0 to 9. Either way, no second offer comes until the next ArcadeOpen.
    /// </summary>
    void GameOverTextOn()                              //초기화 0. 초기화1
    {
        Time.timeScale = 0;
        GameOverText.transform.localScale = Vector3.zero;
        GameOverText.SetActive(true);

        LTDescr _scale = LeanTween.scale(GameOverText, Vector3.one, 0.3f);
        _scale.setUseEstimatedTime(true);
        _scale.onComplete += () =>
        {
        
            if (AdHelper.CheckEnableAd() && !_bAd)
            {
                _bAd = true;
                if (UnityEngine.Random.Range(0, 10) < 5)
                {

                    ShowAd.transform.localScale = Vector3.one;
                    ShowAd.SetActive(true);
                    LeanTween.scale(ShowAd, Vector3.one * 0.9f, 0.5f).setLoopPingPong().setUseEstimatedTime(true).setDelay(0.5f);
                }
            }
        };
    }

    void ShowAdRetry()                                 // 광고 다시 보겠습니다 버튼
    {
        // Flags the option manager's ad pause, plays the click and hands OnFinishAd to
        // AdHelper.Show. The button is then hidden so it cannot be tapped twice.
        MonoSingleton<OptionManager>.inst._AdPause = true;
        MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
        AdHelper.Show(OnFinishAd);
        LeanTween.cancel(ShowAd);
        ShowAd.SetActive(false);
    }

    void OnFinishAd(bool bSuccess)                      //초기화 0. 광고 내용
    {
        // Only a successful ad restarts the minigame, through an immediate close and the jump
        // manager's AdArcadeOpen. A failed ad just logs and leaves the game-over screen as it was.
        if (bSuccess)
        {
            
            AdArcadeClose();
            MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.AdArcadeOpen();
        }
        else
            Debug.Log("False");
    }

    void JailBreak()                                    //감옥 터치시실행..
    {
        // Taps after game over, or after the jail is broken, do nothing.
        if (_gameOver) return;
        if (_JailHP <= 0) return;
        _JailHP--;
        // The touch effect moves to the tap point in world space but keeps its own z, then plays.
        Vector3 _touch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        rf_touchEffect.transform.position = _touch.sZ(rf_touchEffect.transform.position.z);
        rf_touchEffect.AnimPlay();

        // A new shake starts only when the jail is not already tweening, so rapid taps do not
        // stack shakes.
        if (!LeanTween.isTweening(MainJail))
        {
            LeanTween.scale(MainJail, Vector3.one * 1.2f, 0.2f).setLoopPingPong().setRepeat(2).setEase(LeanTweenType.easeOutBack);
        }

        // Every third hit frees one piece: HP 45 frees JailObject[15], HP 42 frees [14], and so on
        // down to HP 0 freeing [0]. The freed piece becomes non-kinematic and gets a small random
        // push with equal positive x and y.
        if((_JailHP % 3) == 0)
        {
            int _num = (_JailHP / 3);
            JailObject[_num].rigidbody2D.isKinematic = false;
            JailObject[_num].rigidbody2D.AddForce(Vector2.one * (Random.Range(0.5f, 1)));
        }

        MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._JailTouchClip);

        // The 48th hit, with HP now 0, wins the round through Clear.
        if(_JailHP <= 0)
        {
            Clear();          
        }
    }
}
