/*
 * Runs a ball-and-paddle mini-game panel that sits on top of MINIGAME_JUMP_MANAGER's game. Opening
 * resets twelve cubes, marks one random cube MeetCube and six others GoldCube, then places the bar
 * and ball once the panel has grown in. A round ends when a Ball-tagged object hits this object's
 * collider or every cube is inactive, which freezes Time.timeScale and may offer a single ad
 * button. A successful ad closes the panel at once and asks the jump manager to reopen it in ad
 * mode. Start must run before either open method, since Init uses the references Start looks up.
 */
using UnityEngine;
using System.Collections.Generic;



public class ArcadeManager : MonoSingleton<ArcadeManager>
{
    public GameObject MainObject;
    public GameObject White;
    private GameObject StartButton;
    private bool _gameStart;
    private bool _gameOver;
    private bool _ArcadeOpen;

    public GameObject Bar;
    public GameObject Ball;
    private int _ballCount;

    private GameObject GoldObject;
    /// <summary>
    /// True when the panel was opened through the ad path, or once an ad offer has been made. This
    /// blocks a second offer in the same session.
    /// </summary>
    private bool _bAd;
    private GameObject ShowAd;
    private tk2dUIItem _adButtonItem;
    private GameObject GameOverText;

    /// <summary>
    /// Filled in Start from the first twelve children of MainObject/Cube.
    /// </summary>
    private GameObject[] CubeObject = new GameObject[12];
    public bool IsOpen
    {
        get { return _ArcadeOpen; }
    }
    public bool IsPlaying
    {
        get
        {
            return (_gameStart && !_gameOver);
        }
    }
    public void ArcadeClose()
    {
        MonoSingleton<AudioManager>.inst.LoopAudioStop();
        LTDescr descr = LeanTween.scale(MainObject, Vector3.zero.sZ(1f), 0.3f);
        descr.setEase(LeanTweenType.easeInBack);
        // Estimated time lets the shrink play even though GameOver and GameClear leave
        // Time.timeScale at 0.
        descr.setUseEstimatedTime(true);
        _ArcadeOpen = false;
        // Runs only after the shrink finishes. It restores timeScale to 1 and returns control to
        // the jump manager.
        descr.onComplete += delegate() 
        {
            White.SetActive(false);
            MainObject.SetActive(false);
            Time.timeScale = 1f;

            // A BGMNum of 0 resumes _GameBGM2Clip; any other value resumes _GameBGMClip.
            int bgmType = MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.BGMNum;
            if (bgmType == 0)
            {
                MonoSingleton<AudioManager>.inst.BGMPlay(AudioManager.SoundBGM._GameBGM2Clip);
            }
            else
            {
                MonoSingleton<AudioManager>.inst.BGMPlay(AudioManager.SoundBGM._GameBGMClip);
            }

            // With HealthCount at 0, _PoliceCar is set before the jump manager's GameOver;
            // otherwise ReviewEvent is called.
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
    /// Hides the panel instantly, with no tween, music change or handoff, so that the ad path can
    /// reopen it straight away.
    /// </summary>
    private void AdArcadeClose()
    {
        MonoSingleton<AudioManager>.inst.LoopAudioStop();
        _ArcadeOpen = false;
        Time.timeScale = 1f;
        White.SetActive(false);
        MainObject.SetActive(false);
    }

    /// <summary>
    /// Sprite names are the language code plus a suffix: a Lang of "en" would look up "enarcade".
    /// It finds children by path, so it does not depend on the fields that Start assigns
    /// afterwards.
    /// </summary>
    private void LangChange()
    {
        string Lang = DataManager.SharedInstance.Lang;

        tk2dSprite TextGroup = transform.FindChild("MainObject/Title/ImgText").GetComponent<tk2dSprite>();
        TextGroup.spriteId = TextGroup.GetSpriteIdByName(Lang + "arcade");

        tk2dSprite Text = transform.FindChild("MainObject/START").GetComponent<tk2dSprite>();
        Text.spriteId = Text.GetSpriteIdByName(Lang + "play");

        tk2dSprite Exit = transform.FindChild("MainObject/EXIT/TEXT").GetComponent<tk2dSprite>();
        Exit.spriteId = TextGroup.GetSpriteIdByName(Lang + "exit_b");

        tk2dSprite AdRetry = transform.FindChild("MainObject/ShowAd/ImgText").GetComponent<tk2dSprite>();
        AdRetry.spriteId = AdRetry.GetSpriteIdByName(Lang + "play_again");

        tk2dSprite GameOverText = transform.FindChild("MainObject/GameOver").GetComponent<tk2dSprite>();
        GameOverText.spriteId = GameOverText.GetSpriteIdByName(Lang + "game_over");
    }

    /// <summary>
    /// Clearing _bAd allows one ad offer after this round. The panel grows from zero over 0.3 s
    /// after a 0.2 s delay, then BoardSetting runs.
    /// </summary>
    public void ArcadeOpen()
    {
        _bAd = false;
        Init();

        MainObject.transform.localScale = Vector3.zero.sZ(1f);
        MainObject.SetActive(true);
        White.SetActive(true);
        LeanTween.scale(MainObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack)
        .setOnComplete(BoardSetting)
        .setDelay(0.2f).setUseEstimatedTime(true);
    }

    /// <summary>
    /// Setting _bAd makes Init place the board immediately and suppresses any further ad offer. The
    /// shorter tween calls BoardSetting again when it completes.
    /// </summary>
    public void AdArcadeOpen()
    {
        _bAd = true;
        Init();

        MainObject.transform.localScale = Vector3.zero.sZ(1f);
        MainObject.SetActive(true);
        White.SetActive(true);
        LeanTween.scale(MainObject, Vector3.one, 0.05f).setEase(LeanTweenType.easeOutBack)
        .setOnComplete(BoardSetting)
        .setDelay(0.1f).setUseEstimatedTime(true);
        
    }

    private void Init()
    {
        // The previous round may have left timeScale at 0.
        Time.timeScale = 1f;
        _gameStart = false;
        _gameOver = false;
        _ArcadeOpen = true;


        // Stops the ad button's ping-pong tween before hiding it.
        LeanTween.cancel(ShowAd);
        ShowAd.SetActive(false);

        StartButton.transform.localScale = Vector3.one;
        StartButton.SetActive(true);
        
        GoldObject.SetActive(false);
        GoldObject.transform.localScale = Vector3.zero;

        Bar.SetActive(false);
        Ball.SetActive(false);

        // Restores every cube's collider, tint, first animation frame, active state and flags, so
        // nothing carries over from the last round.
        for (int i = 0; i < CubeObject.Length; i++)
        {
            CubeObject[i].GetComponent<BoxCollider2D>().enabled = true;
            CubeObject[i].GetComponent<tk2dSprite>().color = Color.white;
            CubeObject[i].GetComponent<tk2dSpriteAnimator>().SetFrame(0);
            CubeObject[i].SetActive(true);
            CubeObject[i].GetComponent<Arkanoid_cube>().MeetCube = false;
            CubeObject[i].GetComponent<Arkanoid_cube>().GoldCube = false;
        }

        // Draws seven distinct indices from 0 to 11, retrying any repeat. The first index becomes
        // MeetCube and the other six GoldCube. The loop ends because 7 is no more than 12.
        List<int> pickedIndices = new List<int>();
        for (int i = 0; i < 7; i++)
        {
            int index;
            do
            {
                index = Random.Range(0, CubeObject.Length);
            }
            while (pickedIndices.Contains(index));

            if (i == 0)
            {
                CubeObject[index].GetComponent<Arkanoid_cube>().MeetCube = true;
            }
            else
            {
                CubeObject[index].GetComponent<Arkanoid_cube>().GoldCube = true;
            }

            pickedIndices.Add(index);
        }

        GameOverText.SetActive(false);
        _ballCount = 0;

        // In ad mode the board is placed right away instead of waiting for the open tween.
        if (_bAd)
        {
            BoardSetting();
        }
    }

    /// <summary>
    /// Returns at the first active cube. GameClear runs only when all twelve are inactive.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < CubeObject.Length; i++)
        {
            if (CubeObject[i].activeSelf)
                return;
        }

        GameClear();
    }

    /// <summary>
    /// Stops the ball and puts the bar at y -5.5 with the ball above it at -4.4. Cancelling first
    /// keeps the start button's 1.1× pulse tweens from stacking across rounds.
    /// </summary>
    private void BoardSetting()
    {
        Ball.rigidbody2D.velocity = Vector2.zero;
        Bar.transform.localPosition = new Vector3(0f, -5.5f, -1f);
        Ball.transform.localPosition = new Vector3(0f, -4.4f, -1f);
        Bar.SetActive(true);
        Ball.SetActive(true);
        LeanTween.cancel(StartButton);
        LeanTween.scale(StartButton, Vector3.one * 1.1f, 0.3f).setLoopPingPong().setUseEstimatedTime(true);
    }

    void Start()
    {
        LangChange();

        MainObject = transform.FindChild("MainObject").gameObject;
        White = transform.FindChild("White").gameObject;
        StartButton = MainObject.transform.FindChild("START").gameObject;
        GoldObject = MainObject.transform.FindChild("Gold").gameObject;
        GameOverText = MainObject.transform.FindChild("GameOver").gameObject;

        for (int i = 0; i < CubeObject.Length; i++)
        {
            CubeObject[i] = MainObject.transform.FindChild("Cube").GetChild(i).gameObject;
        }

        ShowAd = MainObject.transform.FindChild("ShowAd").gameObject;

        _adButtonItem = ShowAd.GetComponent<tk2dUIItem>();
        // The ad button calls ShowAdRetry when it is clicked.
        _adButtonItem.OnClick += ShowAdRetry;
    }

    /// <summary>
    /// Setting _gameStart makes IsPlaying true until a game over.
    /// </summary>
    void GameStart()
    {
        _gameStart = true;
        StartButton.SetActive(false);
        Debug.Log("GameStart");

        MonoSingleton<AudioManager>.inst.BGMPlay(AudioManager.SoundBGM._ArcadeMiniClip);
    }

    /// <summary>
    /// A timeScale of 0 freezes physics. _gameOver makes IsPlaying false.
    /// </summary>
    public void GameOver()
    {
        GameOverTextOn();
        Time.timeScale = 0;
        _gameOver = true;
        Debug.Log("GameOver");

        MonoSingleton<AudioManager>.inst.BGMPlay(AudioManager.SoundBGM._JumpSceneClip);
    }

    /// <summary>
    /// Same stop as GameOver, but without changing the music.
    /// </summary>
    private void GameClear()
    {
        GameOverTextOn();
        Time.timeScale = 0;
        _gameOver = true;
    }

    /// <summary>
    /// The text scales from 0 to 1 over 0.2 s. Only after that may the ad button appear.
    /// </summary>
    private void GameOverTextOn()
    {
        GameOverText.transform.localScale = Vector3.zero;
        GameOverText.SetActive(true);
        LTDescr descr = LeanTween.scale(GameOverText, Vector3.one, 0.2f);
        descr.setUseEstimatedTime(true);
        descr.onComplete += delegate()
        {
            // Setting _bAd limits the ad offer to one per ArcadeOpen. Random.Range(0, 10) returns
            // 0–9, so values 0–4 give a 50% chance of showing the button.
            if (GalsafenUtils.AdHelper.CheckEnableAd() && !_bAd)
            {
                _bAd = true;
                if (Random.Range(0, 10) < 5)
                {
                    ShowAd.transform.localScale = Vector3.one;
                    ShowAd.SetActive(true);
                    LeanTween.scale(ShowAd, Vector3.one * 0.9f, 0.3f).setLoopPingPong().setUseEstimatedTime(true);
                }
            }
        };
    }

    void OnCollisionEnter2D(Collision2D collider)
    {
        // Only objects tagged Ball count.
        if (collider.gameObject.tag != "Ball")
            return;

        // Init resets _ballCount to 0, so after opening a ball reaching this collider ends the
        // round. A positive count instead destroys the ball.
        if (_ballCount <= 0)
        {
            MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._BallDropClip);
            GameOver();
        }
        else
        {
            Destroy(collider.gameObject);
        }
    }

    private void ShowAdRetry()
    {
        // Flags OptionManager's _AdPause before the ad plays. The button is then hidden so it
        // cannot be clicked twice.
        MonoSingleton<OptionManager>.inst._AdPause = true;

        MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
        GalsafenUtils.AdHelper.Show(OnFinishAd);
        LeanTween.cancel(ShowAd);
        ShowAd.SetActive(false);
    }

    /// <summary>
    /// On success the panel closes instantly and the jump manager reopens it in ad mode. On failure
    /// only a log line is written, and the panel stays frozen on the game-over screen.
    /// </summary>
    private void OnFinishAd(bool bSuccess)
    {
        if (bSuccess)
        {
            AdArcadeClose();
            MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.AdArcadeOpen();
        }
        else
        {
            Debug.Log("False");
        }
    }
}
