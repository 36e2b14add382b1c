/*
 * Runs a one-shot cutting panel. TrainingOpen or AdTrainingOpen shows MainObject, and Init resets
 * the line, the two halves, the rewards and the ad button. Update then lets the player drag a line
 * from the "Down" collider and release it to cut. CutEvent splits the halves, calls ItemOn to
 * grant a weighted random reward, and shows the result text, possibly followed by a rewarded-ad
 * button. TrainingClose scales the panel away and hands control back to MINIGAME_JUMP_MANAGER,
 * either to GameOver or to ReviewEvent. The flags _Cut, _DrawLine, _bEXIT and _bAd carry state
 * between these steps, and Init must run before each new cut.
 */
using UnityEngine;
using System.Collections;
using GalsafenUtils;

public class TrainingManager : MonoBehaviour 
{
    public GameObject MainObject;

    public GameObject White;

    /// <summary>
    /// Blocks TrainingOpen while the panel is up; cleared only when the close tween completes or
    /// AdTrainingClose runs.
    /// </summary>
    private bool _TrainingOpen;

    public bool IsOpen { get { return _TrainingOpen; } }

    private LineRenderer _line;
    /// <summary>
    /// Set when a press lands on the "Down" collider; the hold and release branches in Update only
    /// act while it is true.
    /// </summary>
    private bool _DrawLine;
    /// <summary>
    /// Once set, Update ignores all input until Init clears it, so one stroke produces exactly one
    /// CutEvent.
    /// </summary>
    private bool _Cut;

    private Vector3 DownPos = Vector3.zero;
    private Vector3 UpPos = Vector3.zero;

    private Transform Scarecrow;
    private GameObject ScarecrowUp;
    private tk2dSprite UpSprite;
    private GameObject ScarecrowDown;
    private tk2dSprite DownSprite;
    private GameObject Gold;
    private tk2dSprite GoldText;
    private GameObject Meat;
    private ParticleSystem Leaves;
    private ParticleSystem Paper;
    private GameObject HAND;

    /// <summary>
    /// Gates TrainingClose; false from the moment a cut starts until the result text has finished
    /// scaling in, and from a close until the next open; true again once the hand hint starts with
    /// no cut under way.
    /// </summary>
    private bool _bEXIT;

    /// <summary>
    /// True means no ad button may be offered for the current cut. AdTrainingOpen sets it, so a
    /// replay earned through an ad offers no second one. CutEvent also sets it whenever ads are
    /// available, whether or not the 50% roll succeeds.
    /// </summary>
    private bool _bAd;

    private GameObject ShowAd;
    private tk2dUIItem _adButtonItem;

    private GameObject GameOverText;

    /// <summary>
    /// 0 selects the scarecrow sprites, the training clip and the leaves particles; any other value
    /// selects the paper sprites, the fire clip and the paper particles.
    /// </summary>
    private int TypeNum;

    void Awake()
    {
        // Caches every child used later; the cut, reward and language code all go through these
        // references.
        MainObject = transform.FindChild("MainObject").gameObject;
        White = transform.FindChild("White").gameObject;

        _line = MainObject.transform.FindChild("Line").GetComponent<LineRenderer>();
        HAND = MainObject.transform.FindChild("HAND").gameObject;
        Scarecrow = MainObject.transform.FindChild("Scarecrow");
        ScarecrowUp = Scarecrow.FindChild("UP").gameObject;
        UpSprite = ScarecrowUp.GetComponent<tk2dSprite>();
        ScarecrowDown = Scarecrow.FindChild("DOWN").gameObject;
        DownSprite = ScarecrowDown.GetComponent<tk2dSprite>();
        Gold = Scarecrow.FindChild("Gold").gameObject;
        GoldText = Gold.transform.FindChild("TEXT").GetComponent<tk2dSprite>();
        Meat = Scarecrow.FindChild("Meat").gameObject;
        Leaves = Scarecrow.FindChild("LeavesHit").GetComponent<ParticleSystem>();
        Paper = Scarecrow.FindChild("paperHit").GetComponent<ParticleSystem>();

        GameOverText = MainObject.transform.FindChild("GameOver").gameObject;

        LangChange();
    }

    void LangChange()
    {
        // Each sprite is looked up by the language prefix followed by a fixed suffix, so every
        // language needs its own set of sprites in the collection.
        string lang = DataManager.SharedInstance.Lang;

        tk2dSprite TrainingTitle = transform.FindChild("MainObject/Title/ImgText").GetComponent<tk2dSprite>();
        TrainingTitle.spriteId = TrainingTitle.GetSpriteIdByName(lang + "training");

        tk2dSprite TrainingExitText = transform.FindChild("MainObject/EXIT/TEXT").GetComponent<tk2dSprite>();
        TrainingExitText.spriteId = TrainingTitle.GetSpriteIdByName(lang + "exit_b");

        tk2dSprite TrainingAdText = transform.FindChild("MainObject/ShowAd/ImgText").GetComponent<tk2dSprite>();
        TrainingAdText.spriteId = TrainingAdText.GetSpriteIdByName(lang + "play_again");

        tk2dSprite GameOverText = transform.FindChild("MainObject/GameOver").GetComponent<tk2dSprite>();
        GameOverText.spriteId = GameOverText.GetSpriteIdByName(lang + "game_over");
    }

    /// <summary>
    /// Ignored while a cut or its result is animating, so the player cannot leave before the reward
    /// has been granted, and while a close is already under way.
    /// </summary>
    public void TrainingClose()
    {
        if (!_bEXIT) { return; }
        _bEXIT = false;
        _bAd = false;
        // Stops the ad button's ping-pong so it does not keep running on a hidden panel.
        if (LeanTween.isTweening(ShowAd))
        {
            LeanTween.cancel(ShowAd);
        }
        LTDescr _scale = LeanTween.scale(MainObject, Vector3.zero, 0.3f);
        _scale.setEase(LeanTweenType.easeInBack);
        // Real-time timing lets the panel shrink even while the game's time scale is 0.
        _scale.setUseEstimatedTime(true);
        _scale.onComplete += () =>
        {
            this.White.SetActive(false);
            this.MainObject.SetActive(false);
            _TrainingOpen = false;
            // The panel exits to the game's GameOver path when health is 0; otherwise play resumes
            // through ReviewEvent.
            if (MINIGAME_JUMP_MANAGER.inst.HealthCount == 0)
            {
                MINIGAME_JUMP_MANAGER.inst._PoliceCar = true;
                MINIGAME_JUMP_MANAGER.inst.GameOver();
            }
            else
            {
                MINIGAME_JUMP_MANAGER.inst.ReviewEvent();
            }
        };
        // Plays at once, while the 0.3 s close tween is still running.
        AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
    }

    /// <summary>
    /// Hides the panel at once, with no tween, no health check and no _bEXIT gate, because the
    /// ad-success path reopens training right afterwards.
    /// </summary>
    void AdTrainingClose()
    {
        if (LeanTween.isTweening(ShowAd))
        {
            LeanTween.cancel(ShowAd);
        }
        _TrainingOpen = false;
        this.White.SetActive(false);
        this.MainObject.SetActive(false);
    }

    void Init()
    {
        _DrawLine = false;
        _Cut = false;
        // Both endpoints are zeroed so the previous stroke is not visible when the panel reopens.
        _line.SetPosition(0, Vector3.zero);
        _line.SetPosition(1, Vector3.zero);
        _line.gameObject.SetActive(true);
        ScarecrowUp.SetActive(true);
        ScarecrowDown.SetActive(true);
        // Puts the halves back after the previous CutEvent moved them apart and hid them.
        ScarecrowUp.transform.localPosition = Vector3.zero.sZ(-0.1f);
        ScarecrowDown.transform.localPosition = Vector3.zero.sZ(-0.1f);
        // Resets the scale that ItemOn's pop-in tween left at 1.5, so the next reward grows in
        // again.
        Gold.transform.localScale = Vector3.zero.sZ(1f);
        Meat.transform.localScale = Vector3.zero.sZ(1f);
        
        ShowAd = MainObject.transform.FindChild("ShowAd").gameObject;
        _adButtonItem = ShowAd.GetComponent<tk2dUIItem>();
        // Removing the handler before adding it keeps exactly one ShowAdRetry subscription,
        // however many times Init runs.
        _adButtonItem.OnClick -= ShowAdRetry;
        _adButtonItem.OnClick += ShowAdRetry;
        ShowAd.SetActive(false);

        GameOverText.SetActive(false);

        HAND.SetActive(true);
        HelpHand();

        // Ends a pulse that ShowAdButtonON may have left running.
        if (LeanTween.isTweening(ShowAd))
        {
            LeanTween.cancel(ShowAd);
        }
        Meat.SetActive(false);
        Gold.SetActive(false);

        if (TypeNum == 0)   // 볏짚 넣어서 해줌
        {
            AudioManager.inst.AudioPlay(AudioManager.SoundEff._TrainingClip);
            UpSprite.spriteId = UpSprite.GetSpriteIdByName("scarecrow_a");
            DownSprite.spriteId = UpSprite.GetSpriteIdByName("scarecrow_b");
        }
        else
        {
            AudioManager.inst.AudioPlay(AudioManager.SoundEff._FireClip);
            UpSprite.spriteId = UpSprite.GetSpriteIdByName("paper_a");
            DownSprite.spriteId = UpSprite.GetSpriteIdByName("paper_b");
        }
    }
    
    public void TrainingOpen(int _typeNum)
    {
        if (_TrainingOpen) { return; }
        _TrainingOpen = true;
        TypeNum = _typeNum;
        _bAd = false;
        AudioManager.inst.AudioPlay(AudioManager.SoundEff._ShopBuildingClip);
        // The panel starts at zero scale and grows to full size over 0.3 s after a 0.2 s delay;
        // easeOutBack makes it overshoot slightly.
        MainObject.transform.localScale = Vector3.zero;
        MainObject.SetActive(true);
        this.White.SetActive(true);
        Init();
        LeanTween.scale(MainObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true).setOnComplete(HelpHand).setDelay(0.2f);
    }

    /// <summary>
    /// Unlike TrainingOpen, this does not check _TrainingOpen and does not zero the scale first. It
    /// grows the panel over 0.05 s after a 0.1 s delay and sets _bAd so the coming cut offers no
    /// ad.
    /// </summary>
    public void AdTrainingOpen(int _typeNum)
    {
        _TrainingOpen = true;
        TypeNum = _typeNum;
        _bAd = true;
        AudioManager.inst.AudioPlay(AudioManager.SoundEff._ShopBuildingClip);
        Init();
        LeanTween.scale(MainObject, Vector3.one, 0.05f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true).setOnComplete(HelpHand).setDelay(0.1f);
        MainObject.SetActive(true);
        this.White.SetActive(true);
    }

    /// <summary>
    /// Runs both from Init and when the open tween ends; it also re-enables exiting, unless a cut
    /// has started meanwhile.
    /// </summary>
    void HelpHand()
    {
        _bEXIT = !_Cut;
        // Moves the hint hand from (4, 1, -2) to (-3.5, -6, -2) in 1 s, repeated 99 times on real
        // time. Update cancels it when a stroke begins.
        LeanTween.moveLocal(HAND, new Vector3(-3.5f, -6f, -2f), 1f).setRepeat(99).setUseEstimatedTime(true).setFrom(new Vector3(4f, 1f, -2f));
    }

    void BuyTraining()
    {
        AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
    }

    void Update()
    {
        // Input is handled only while the panel is shown.
        if (!MainObject.activeSelf) { return; }
        
        Ray _ray;
        RaycastHit _hit;
        _ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        if (Input.GetMouseButtonDown(0) && !_Cut && Physics.Raycast(_ray, out _hit, 1000f))
        {
            // A stroke can begin only on a collider named "Down"; it hides the hand hint and
            // anchors line point 0 at the pointer.
            if (_hit.collider.name == "Down")
            {
                LeanTween.cancel(HAND);
                HAND.SetActive(false);
                DownPos = Camera.main.ScreenToWorldPoint(Input.mousePosition).sZ(_line.transform.position.z);
                _line.SetPosition(0, DownPos);
                _DrawLine = true;
            }
        }

        if (Input.GetMouseButton(0) && !_Cut && _DrawLine && Physics.Raycast(_ray, out _hit, 1000f))
        {
            // While the button is held, point 1 follows the pointer only over "Up". Elsewhere it
            // snaps back to DownPos, collapsing the line to a point.
            if (_hit.collider.name == "Up")
            {
                UpPos = Camera.main.ScreenToWorldPoint(Input.mousePosition).sZ(_line.transform.position.z);
                _line.SetPosition(1, UpPos);
            }
            else
            {
                _line.SetPosition(1, DownPos);
            }
        }

        if (Input.GetMouseButtonUp(0) && !_Cut && _DrawLine && Physics.Raycast(_ray, out _hit, 1000f))
        {
            // A release over any collider ends the stroke and starts the cut. A release over empty
            // space leaves _DrawLine set, so the stroke carries on with the next hold.
            if (_hit.collider.name == "Up")
            {
                _line.gameObject.SetActive(false);
                _Cut = true;
                StartCoroutine("CutEvent");
            }
            else
            {
                _line.gameObject.SetActive(false);
                _Cut = true;
                StartCoroutine("CutEvent");
            }
        }
    }

    void ItemOn()
    {
        // 0 : 1, 1 : 3, 2 : 5, 3 : Meat
        int[] _itemSet = { 0, 3500, 3500, 3000 };
        int _itemSetSum = 0;
        foreach (int _item in _itemSet)
        {
            _itemSetSum += _item;
        }

        int _realItemRand = UnityEngine.Random.Range(0, _itemSetSum);
        int _realItemValue = 0;
        _itemSetSum = 0;
        // Walks the running total and stops at the first bucket whose cumulative weight exceeds
        // the roll. For example, a roll of 5000 passes 0 and 3500 and stops at 7000, which gives
        // index 2.
        foreach (int _item in _itemSet)
        {
            _itemSetSum += _item;
            if (_realItemRand < _itemSetSum)
            {
                break;
            }
            _realItemValue++;
        }

        // The picked index is matched against the integer values of GameInfo.ItemType.
        switch (_realItemValue)
        {
            case (int)GameInfo.ItemType.Gold1:
                Gold.SetActive(true);
                GoldText.spriteId = GoldText.GetSpriteIdByName("1");
                // Each reward grows to 1.5 in 0.2 s, and only when that tween completes are the
                // coins or health actually granted.
                LTDescr _scale = LeanTween.scale(Gold, Vector3.one * 1.5f, 0.2f);
                _scale.onComplete += () =>
                {
                    MINIGAME_JUMP_MANAGER.inst.CoinChange(1);
                    MINIGAME_JUMP_MANAGER.inst.CoinMoveEvent(MainObject.transform.position.pZ(-5.0f), 0f, 1);
                    AudioManager.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
                };
                break;
            case (int)GameInfo.ItemType.Gold3:
                Gold.SetActive(true);
                GoldText.spriteId = GoldText.GetSpriteIdByName("3");
                LTDescr _scale1 = LeanTween.scale(Gold, Vector3.one * 1.5f, 0.2f);
                _scale1.onComplete += () =>
                {
                    MINIGAME_JUMP_MANAGER.inst.CoinChange(3);
                    MINIGAME_JUMP_MANAGER.inst.CoinMoveEvent(MainObject.transform.position.pZ(-5.0f), 0f, 2);
                    AudioManager.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
                };
                break;
            case (int)GameInfo.ItemType.Gold5:
                Gold.SetActive(true);
                GoldText.spriteId = GoldText.GetSpriteIdByName("5");
                LTDescr _scale2 = LeanTween.scale(Gold, Vector3.one * 1.5f, 0.2f);
                _scale2.onComplete += () =>
                {
                    MINIGAME_JUMP_MANAGER.inst.CoinChange(5);
                    MINIGAME_JUMP_MANAGER.inst.CoinMoveEvent(MainObject.transform.position.pZ(-5.0f), 0f, 3);
                    AudioManager.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
                };
                break;
            case (int)GameInfo.ItemType.Meat:
                Meat.SetActive(true);
                LTDescr _scale3 = LeanTween.scale(Meat, Vector3.one * 1.5f, 0.2f);
                _scale3.onComplete += () =>
                {
                    // Meat restores health to MaxHealth at once, not by a fixed amount.
                    MINIGAME_JUMP_MANAGER.inst.HealthCount = MINIGAME_JUMP_MANAGER.inst.MaxHealth;
                    MINIGAME_JUMP_MANAGER.inst.HealthChange();
                    MINIGAME_JUMP_MANAGER.inst.MeatMoveEvent(MainObject.transform.position.pZ(-5.0f));
                    AudioManager.inst.AudioPlay(AudioManager.SoundEff._GaugeUpClip);
                };
                break;

        }
    }

    // 볏짚 자르기 및 아이템 지급 이벤트
    IEnumerator CutEvent()
    {
        // Disables exiting at once so TrainingClose cannot interrupt the cut before the reward is
        // granted.
        _bEXIT = false;
        AudioManager.inst.AudioPlay(AudioManager.SoundEff._CutClip);
        // The halves drift apart over 1 s, the upper one to local (-2, -1) and the lower one to
        // (2, 1), matching the 1 s wait below.
        LeanTween.moveLocalX(ScarecrowUp, -2f, 1f);
        LeanTween.moveLocalY(ScarecrowUp, -1f, 1f);
        LeanTween.moveLocalX(ScarecrowDown, 2f, 1f);
        LeanTween.moveLocalY(ScarecrowDown, 1f, 1f);
        if (TypeNum == 0)
        {
            Leaves.Play();
        }
        else
        {
            Paper.Play();
        }

        // WaitForSeconds runs on scaled time, so this sequence needs a non-zero Time.timeScale: 1
        // s of split, 1 s of reward, then the result text.
        yield return new WaitForSeconds(1f);

        ScarecrowUp.SetActive(false);
        ScarecrowDown.SetActive(false);
        AudioManager.inst.AudioPlay(AudioManager.SoundEff._CutCoinClip);
        ItemOn();
        yield return new WaitForSeconds(1f);

        Gold.SetActive(false);
        Meat.SetActive(false);
        GameOverText.transform.localScale = Vector3.zero;
        GameOverText.SetActive(true);
        // The result text grows from zero over 0.2 s on real time, and exiting is re-enabled only
        // once it has finished.
        LTDescr _scale = LeanTween.scale(GameOverText, Vector3.one, 0.2f);
        _scale.setUseEstimatedTime(true);
        _scale.onComplete += () =>
        {
            _bEXIT = true;
            if (AdHelper.CheckEnableAd() && !_bAd)    // 50% 확률로 Ad 등장
            {
                _bAd = true;
                // Range(0, 10) yields 0..9, and the values 0..4 show the button, which is 5
                // chances in 10.
                if (UnityEngine.Random.Range(0,10) < 5)
                {
                    StartCoroutine("ShowAdButtonON");
                }
            }
        };
    }

    IEnumerator ShowAdButtonON()
    {
        // Waits 0.4 s after the result text, then pulses the button between scale 1 and 0.9 every
        // 0.3 s until it is cancelled.
        yield return new WaitForSeconds(0.4f);
        ShowAd.transform.localScale = Vector3.one;
        ShowAd.SetActive(true);
        LeanTween.scale(ShowAd, Vector3.one * 0.9f, 0.3f).setLoopPingPong();
        GoogleAnalyticsManager.inst.LogEvent("Training", "AD_ON");
    }

    void ShowAdRetry()
    {
        OptionManager.inst._AdPause = true;
        AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
        // The result arrives later through OnFinishAd. The button is hidden at once so it cannot
        // be pressed a second time.
        AdHelper.Show(OnFinishAd);
        LeanTween.cancel(ShowAd);
        ShowAd.SetActive(false);
        GoogleAnalyticsManager.inst.LogEvent("Training", "AD_SHOW");
    }

    void OnFinishAd(bool bSuccess)
    {
        // On success the panel is dropped without the close tween, and the manager restarts
        // training. On failure the panel stays open with the button gone; exiting was already
        // re-enabled by CutEvent.
        if (bSuccess)
        {
            AdTrainingClose();
            MINIGAME_JUMP_MANAGER.inst.AdTrainingOpen();
            GoogleAnalyticsManager.inst.LogEvent("Training", "FinishAD");
        }
        else
        {
            Debug.Log("False");
        }
    }
}
