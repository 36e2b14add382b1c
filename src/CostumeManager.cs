/*
 * Drives the costume shop panel, which previews one costume at a time by index, shows its stamina
 * and gold price, and lets the player buy it with gold or equip one already owned. Start caches
 * child objects by path and loads the equipped index from DataManager, so the board opens on the
 * current costume. MaskChange is the shared refresh that every action ends in. It reads the shared
 * CostumeSetting array to choose the buy or equip panel: 0 means unowned, 1 means owned, and other
 * values mean equipped. Buying deducts gold, sets the saved cloth bit, then equips through
 * MaskSetting, which saves the choice and updates the player.
 */
using UnityEngine;
using GalsafenUtils;

public class CostumeManager : MonoBehaviour
{
    GameObject MainObject;
    GameObject White;
    GameObject Mask;
    tk2dSprite _BodyImg;
    tk2dSprite _MaskImg;

    GameObject ArrowLeft;
    GameObject ArrowRight;

    GameObject INAPP;
    GameObject EQUIP;

    tk2dSprite _equipImg;

    /// <summary>
    /// Index of the costume being previewed; LeftButton and RightButton keep it within 0 to
    /// _costumeCount - 1.
    /// </summary>
    int _iMask;
    /// <summary>
    /// Taken from the length of CostumeSetting, so the arrows' upper bound follows that array's
    /// size.
    /// </summary>
    int _costumeCount;

    bool _costumeOpen;

    public bool IsOpen
    {
        get { return _costumeOpen; }
    }

    tk2dTextMesh StaminaText;
    tk2dTextMesh CoinText;

    void Start()
    {
        // Starts the preview on the saved equipped costume index.
        _iMask = DataManager.SharedInstance.MaskNum;
        _costumeCount = MINIGAME_JUMP_MANAGER.inst.CostumeSetting.Length; // 데이터에 할당된 갯수 만큼 

        MainObject = transform.FindChild("MainObject").gameObject;
        White = transform.FindChild("White").gameObject;
        Mask = MainObject.transform.FindChild("BuyCostume/Main/Character/FACE").gameObject;
        _MaskImg = Mask.GetComponent<tk2dSprite>();
        _BodyImg = MainObject.transform.FindChild("BuyCostume/Main/Character/BODY").GetComponent<tk2dSprite>();

        ArrowLeft = MainObject.transform.FindChild("BuyCostume/Main/Arrow_LEFT").gameObject;
        ArrowRight = MainObject.transform.FindChild("BuyCostume/Main/Arrow_RIGHT").gameObject;
        StaminaText = MainObject.transform.FindChild("BuyCostume/Main/STAMINA/StaminaText").GetComponent<tk2dTextMesh>();
        INAPP = MainObject.transform.FindChild("BuyCostume/Main/INAPP").gameObject;
        CoinText = INAPP.transform.FindChild("COINText").GetComponent<tk2dTextMesh>();
        EQUIP = MainObject.transform.FindChild("BuyCostume/Main/EQUIP").gameObject;
        _equipImg = EQUIP.transform.FindChild("V").GetComponent<tk2dSprite>();

        tk2dSprite _costumeTitle = MainObject.transform.FindChild("BuyCostume/Main/Title/ImgText").GetComponent<tk2dSprite>();
        // Sprite names carry the language prefix from DataManager.Lang, e.g. "english_" +
        // "buy_costume" gives "english_buy_costume".
        _costumeTitle.spriteId = _costumeTitle.GetSpriteIdByName(DataManager.SharedInstance.Lang + "buy_costume");

        tk2dSprite _costumeExit = MainObject.transform.FindChild("EXIT/TEXT").GetComponent<tk2dSprite>();
        _costumeExit.spriteId = _costumeExit.GetSpriteIdByName(DataManager.SharedInstance.Lang + "exit_b");

        MaskValueSetting();
    }

    /// <summary>
    /// Values scale linearly with the index: stamina is 5 + index and the gold cost is 100 + index
    /// * 200, so index 3 shows 8 stamina and costs 700. Inapp recomputes the same cost, so both
    /// formulas must change together.
    /// </summary>
    void MaskValueSetting()
    {
        StaminaText.text = string.Format("{0}", 5 + _iMask);
        CoinText.text = string.Format("{0}", 100 + _iMask * 200);
        // Each refresh also refills the game's HealthCount to MaxHealth.
        MINIGAME_JUMP_MANAGER.inst.HealthCount = MINIGAME_JUMP_MANAGER.inst.MaxHealth; // 스테미너

    }

    /// <summary>
    /// Restores timeScale first, so the shrink tween runs on normal scaled time; the panel and
    /// white backdrop are deactivated only after the tween completes.
    /// </summary>
    public void CostumeBoardClose()
    {
        _costumeOpen = false;
        Time.timeScale = 1f;
        LTDescr ld = LeanTween.scale(MainObject, Vector3.zero, 0.3f);
        ld.setEase(LeanTweenType.easeInBack);
        ld.onComplete += () =>
        {
            White.SetActive(false);
            MainObject.SetActive(false);
        };
        AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
    }

    /// <summary>
    /// Refreshes the preview before showing, then pauses the game with timeScale 0; the grow tween
    /// uses estimated time, so it still animates while time is frozen.
    /// </summary>
    public void CostumeBoardOn()
    {
        _costumeOpen = true;
        MaskChange();
        float jumpPower = MINIGAME_JUMP_MANAGER.inst.Player.GetComponent<MINIGAME_JUMP_PLAYER_SCRIPT>().JumpGaugePercent;

        MainObject.transform.localScale = Vector3.zero.sZ(1.0f);
        MainObject.SetActive(true);
        White.SetActive(true);
        LeanTween.scale(MainObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true);
        Time.timeScale = 0;
    }

    /// <summary>
    /// Checks gold against the same price formula as MaskValueSetting; e.g. index 2 costs 500 and
    /// is bought only when Gold is at least 500, otherwise the gold purchase board opens.
    /// </summary>
    void Inapp() // 인앱 결제 
    {
        int coin = 100 + _iMask * 200;
        if (coin <= DataManager.SharedInstance.Gold)
        {

            MINIGAME_JUMP_MANAGER.inst.CoinChange(-coin);
            MINIGAME_JUMP_MANAGER.inst.CoinMoveBackEvent(INAPP.transform.position, 0, _iMask * 5);
            // Marks ownership in the saved cloth bitfield and persists it before equipping.
            DataManager.SharedInstance.SetCloth(_iMask, true);
            DataManager.SharedInstance.SaveData();

            INAPP.SetActive(false);
            EQUIP.SetActive(true);
            _equipImg.spriteId = _equipImg.GetSpriteIdByName("v002"); // 착용중



            // Buying equips straight away; MaskSetting updates CostumeSetting, MaskNum and the
            // player.
            MaskSetting();

            GoogleAnalyticsManager.inst.LogEvent("BUYCostume", string.Format(" MaskNum : {0}", _iMask));

        }
        else
        {
            MINIGAME_JUMP_MANAGER.inst._BuyGoldManager.GoldOpen();

        }
    }

    /// <summary>
    /// Demotes the previously equipped index to 1 (owned) and marks the previewed one 2 (equipped).
    /// The order matters when both are the same index: the second write runs last, so that index
    /// stays equipped.
    /// </summary>
    void MaskSetting() // 착용
    {
        int curNum = DataManager.SharedInstance.MaskNum;

        MINIGAME_JUMP_MANAGER.inst.CostumeSetting[curNum] = 1;
        MINIGAME_JUMP_MANAGER.inst.CostumeSetting[_iMask] = 2;

        // Persists the choice so Start reopens the board on this costume.
        DataManager.SharedInstance.MaskNum = _iMask;
        DataManager.SharedInstance.SaveData();
        MINIGAME_JUMP_MANAGER.inst.PlayerMaskSetting();
        AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
        MaskChange();
        MINIGAME_JUMP_MANAGER.inst.HealthChange();
    }

    /// <summary>
    /// Shared refresh: recalculates stamina and price, then sets the arrows, the buy or equip panel
    /// and the character sprites for _iMask.
    /// </summary>
    void MaskChange() // 선택  
    {
        MaskValueSetting();
        AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
        // Both arrows are shown first and only an edge index hides one, so middle indices keep
        // both.
        ArrowLeft.SetActive(true);
        ArrowRight.SetActive(true);
        _MaskImg.gameObject.SetActive(true);

        if (_iMask == 0)
        {
            ArrowLeft.SetActive(false);
            ArrowRight.SetActive(true);
        }
        else if (_iMask == _costumeCount - 1)
        {
            ArrowLeft.SetActive(true);
            ArrowRight.SetActive(false);
        }

        // A value of 0 in CostumeSetting means unowned, which shows the gold purchase panel
        // instead of the equip button.
        if (MINIGAME_JUMP_MANAGER.inst.CostumeSetting[_iMask] == 0)
        {
            INAPP.SetActive(true);
            EQUIP.SetActive(false);
        }
        else
        {
            INAPP.SetActive(false);
            EQUIP.SetActive(true);
        }

        // A value of 1 shows the equip sprite, and any other non-zero value shows the equipped
        // sprite.
        if (EQUIP.activeSelf)
        {
            if (MINIGAME_JUMP_MANAGER.inst.CostumeSetting[_iMask] == 1)
            {
                _equipImg.spriteId = _equipImg.GetSpriteIdByName("v001"); // 착용하기
            }
            else
            {
                _equipImg.spriteId = _equipImg.GetSpriteIdByName("v002"); // 착용중
            }
        }
        // 갯수 별로 정리
        if (_iMask < 2)
        {
            _MaskImg.spriteId = _MaskImg.GetSpriteIdByName(string.Format("mask0{0}-001", _iMask + 1));
            _BodyImg.spriteId = _BodyImg.GetSpriteIdByName(string.Format("c-base001"));
        }
        // 프로스톤 얼굴
        else if (_iMask == 2)
        {
            _MaskImg.gameObject.SetActive(false);
            _BodyImg.spriteId = _BodyImg.GetSpriteIdByName(string.Format("r001"));
        }
        // 버찌 얼굴
        else if (_iMask == 3)
        {
            _MaskImg.gameObject.SetActive(false);
            _BodyImg.spriteId = _BodyImg.GetSpriteIdByName(string.Format("sw001"));
        }
        // 크레이프 얼굴
        else if (_iMask == 4)
        {
            _MaskImg.gameObject.SetActive(false);
            _BodyImg.spriteId = _BodyImg.GetSpriteIdByName(string.Format("j0001"));
        }
        // 산타 얼굴
        else if (_iMask == 5)
        {
            _MaskImg.gameObject.SetActive(false);
            _BodyImg.spriteId = _BodyImg.GetSpriteIdByName(string.Format("san001"));
        }
        // 기사 얼굴
        else if (_iMask == 6)
        {
            _MaskImg.gameObject.SetActive(false);
            _BodyImg.spriteId = _BodyImg.GetSpriteIdByName(string.Format("knight_01"));
        }
        // 해적 얼굴
        else if (_iMask == 7)
        {
            _MaskImg.gameObject.SetActive(false);
            _BodyImg.spriteId = _BodyImg.GetSpriteIdByName(string.Format("pirate_01"));
        }
        // 말머리 얼굴
        else if (_iMask == 8)
        {
            _MaskImg.gameObject.SetActive(false);
            _BodyImg.spriteId = _BodyImg.GetSpriteIdByName(string.Format("horse_head_01"));
        }
        // 프랑켄슈타인
        else if (_iMask == 9)
        {
            _MaskImg.gameObject.SetActive(false);
            _BodyImg.spriteId = _BodyImg.GetSpriteIdByName(string.Format("franken_01"));
        }
        // 스완
        else if (_iMask == 10)
        {
            _MaskImg.gameObject.SetActive(false);
            _BodyImg.spriteId = _BodyImg.GetSpriteIdByName(string.Format("swan_01"));
        }

        // 경찰 
        else if (_iMask == 11)
        {
            _MaskImg.gameObject.SetActive(false);
            _BodyImg.spriteId = _BodyImg.GetSpriteIdByName(string.Format("police001"));
        }
    }

    /// <summary>
    /// Clamps at 0 but still refreshes, so a press at the edge replays the click sound and leaves
    /// the preview unchanged.
    /// </summary>
    void LeftButton()
    {
        if (_iMask > 0)
        {
            _iMask--;

        }
        MaskChange();
    }

    /// <summary>
    /// Works like LeftButton, clamped at _costumeCount - 1.
    /// </summary>
    void RightButton()
    {
        if (_iMask < _costumeCount - 1)
        {
            _iMask++;
        }
        MaskChange();
    }
}
