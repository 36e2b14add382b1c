using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Manager of the jump scene: lays the course of platforms ahead of the player, counts the
/// distance, keeps health and coins with their displays, opens the venues, follows the player
/// with the camera and ends the round on the result board.
/// </summary>
public class MINIGAME_JUMP_MANAGER : MonoSingleton<MINIGAME_JUMP_MANAGER>
{
    /*inspector*/
    public GameObject Player;
    public GameObject SlotPopup;
    public ShopManager _ShopManager;
    public TrainingManager _TrainingManager;
    public Training2Manager _Training2Manager;
    public ArcadeManager _ArcadeManager;
    public JailBreakerManager _JailBreakerManager;
    public CollectionRewardManager _CollectionRewardManager;
    public CostumeManager _CostumeManager;
    public ScreenShotManager _ScreenShotManager;
    public ReviewManager _ReviewManager;
    public DDUNGADManager _DDUNGADManager;
    public EventManager _EventManager;
    public TutoManager _tutomanager;
    public PlayButtonAnimScript StartButton;               // 결과 보드
    public Transform PoliceCar;
    public Transform Police;

    /// <summary>
    /// Ambient templates (inactive) cloned into pools by BirdAction.
    /// </summary>
    public GameObject _BirdTemplate;
    public GameObject _FlyingBirdTemplate;
    public GameObject _HelicopterTemplate;

    /// <summary>
    /// Not wired: BuyGoldManager.Awake registers itself here.
    /// </summary>
    public BuyGoldManager _BuyGoldManager;

    /// <summary>
    /// Set just before GameOver when the police should catch the player first (a landing or a
    /// closed popup with no health left). GameOver clears it.
    /// </summary>
    public bool _PoliceCar = false;

    /// <summary>
    /// Set by the player when the crane it stands on tips over. The crane is gone after that, so a
    /// Continue puts the player back over the next platform instead.
    /// </summary>
    public bool bCrainDestroy = false;

    /// <summary>
    /// One int a costume: 0 not owned, 1 owned, 2 worn. The array exists from the start because
    /// CostumeManager reads its length in its own Start; Init fills it.
    /// </summary>
    public int[] CostumeSetting = new int[COSTUME_COUNT];

    const int COSTUME_COUNT = 12;
    const int COURSE_AHEAD = 6;         // platforms laid ahead of the one stood on
    const int COURSE_BEHIND = 3;        // platforms kept behind it
    const int VENUE_EVERY = 5;          // every 5th platform is a venue
    const float FLOOR_STEP = 1.5f;      // one floor of a building or venue
    const float TOWER_BASE = -7.1f;     // a crane with no middle piece; each piece adds 3.7
    const float FALL_LINE = -12f;       // below the street: the player has fallen off the course
    const float CAMERA_AHEAD = 6f;      // the camera looks this far ahead of the player

    bool _bInit = false;
    bool _isPlaying = false;
    bool _bShopActive = false;
    bool _bFall = false;

    int _healthCount;
    int _count = 0;                     // highest platform number landed on: the distance
    int _standNum = 0;                  // platform number landed on last
    int _lastNum = 0;                   // highest platform number laid
    float _nextX;

    int _bgColor = 0;
    int _bgmNum = 0;
    int _arcadeType = 0;                // 0 ArcadeManager, 1 JailBreakerManager
    int _trainingType = 0;              // 0 scarecrow, 1 paper target, 2 Training2Manager

    MINIGAME_JUMP_PLAYER_SCRIPT _player;
    Transform _camera;
    GameObject _shopMain;
    GameObject _shopWhite;

    Transform _course;
    GameObject _buildingTemplate;
    GameObject _towerTemplate;
    GameObject _tower2Template;
    GameObject _spinTemplate;
    GameObject[] _venueTemplate = new GameObject[5];
    GameObject _gold5Template;
    Dictionary<int, GameObject> _platform = new Dictionary<int, GameObject>();
    List<int> _venueBag = new List<int>();

    Transform _hud;
    Transform _coinIcon;
    tk2dTextMesh _coinText;
    Transform _healthIcon;
    tk2dTextMesh _healthText;
    tk2dTextMesh _distanceText;
    GameObject _coinEffect;
    GameObject _meatEffect;

    List<GameObject> _birdPool = new List<GameObject>();
    List<GameObject> _flyingBirdPool = new List<GameObject>();
    List<GameObject> _helicopterPool = new List<GameObject>();

    #region property
    public bool IsPlaying
    {
        get { return _isPlaying; }
    }

    public int HealthCount
    {
        get { return _healthCount; }
        set { _healthCount = value; }
    }

    /// <summary>
    /// Stamina 5 plus the worn costume's number, as the costume shop shows it: costume 3 gives 8.
    /// </summary>
    public int MaxHealth
    {
        get { return 5 + DataManager.SharedInstance.MaskNum; }
    }

    /// <summary>
    /// The distance of the round in whole metres, for the result board, the record and the post.
    /// </summary>
    public string RecordDistance
    {
        get { return _count.ToString(); }
    }

    /// <summary>
    /// The sky colour (1 to 4) the clouds take their sprites from, e.g. 3 gives "bg03-01". Chosen
    /// on first read, so the bare manager the title's clouds create needs nothing else.
    /// </summary>
    public int BGColor
    {
        get
        {
            if (_bgColor == 0)
                _bgColor = Random.Range(1, 5);
            return _bgColor;
        }
    }

    /// <summary>
    /// 0 plays _GameBGM2Clip, 1 _GameBGMClip; the arcade games put it back when they close.
    /// </summary>
    public int BGMNum
    {
        get { return _bgmNum; }
    }

    public bool ShopActive
    {
        get { return _bShopActive; }
    }
    #endregion

    // Use this for initialization
    void Start()
    {
        // Outside JUMP (the title's clouds ask for BGColor) the manager is created bare and only
        // holds the colour.
        if (Application.loadedLevelName != "JUMP")
            return;

        Init();
    }

    void Init()
    {
        _player = Player.GetComponent<MINIGAME_JUMP_PLAYER_SCRIPT>();
        _camera = Camera.main.transform;

        _shopMain = _ShopManager.transform.FindChild("MainObject").gameObject;
        _shopWhite = _ShopManager.transform.FindChild("White").gameObject;

        _hud = transform.FindChild("HUD");
        _coinIcon = _hud.FindChild("Coin");
        _coinText = _coinIcon.FindChild("Text").GetComponent<tk2dTextMesh>();
        _healthIcon = _hud.FindChild("Health");
        _healthText = _healthIcon.FindChild("Text").GetComponent<tk2dTextMesh>();
        _distanceText = _hud.FindChild("Distance").GetComponent<tk2dTextMesh>();
        _coinEffect = transform.FindChild("CoinEffect").gameObject;
        _meatEffect = transform.FindChild("MeatEffect").gameObject;

        _course = transform.FindChild("Course");
        Transform _templates = transform.FindChild("Templates");
        _buildingTemplate = _templates.FindChild("Building").gameObject;
        _towerTemplate = _templates.FindChild("Tower").gameObject;
        _tower2Template = _templates.FindChild("Tower2").gameObject;
        _spinTemplate = _templates.FindChild("Spin").gameObject;
        _venueTemplate[0] = _templates.FindChild("Shop").gameObject;
        _venueTemplate[1] = _templates.FindChild("Slot").gameObject;
        _venueTemplate[2] = _templates.FindChild("Arcade").gameObject;
        _venueTemplate[3] = _templates.FindChild("Training").gameObject;
        _venueTemplate[4] = _templates.FindChild("CollectionTower").gameObject;
        _gold5Template = _templates.FindChild("Gold5").gameObject;

        // Owned costumes from the saved clothes (the start costume 0 is always owned), the worn
        // one from MaskNum.
        for (int i = 0; i < CostumeSetting.Length; i++)
        {
            CostumeSetting[i] = (i == 0 || DataManager.SharedInstance.GetCloth(i)) ? 1 : 0;
        }
        CostumeSetting[DataManager.SharedInstance.MaskNum] = 2;

        // One of the two game BGMs, picked per round.
        _bgmNum = Random.Range(0, 2);
        if (_bgmNum == 0)
            AudioManager.inst.BGMPlay(AudioManager.SoundBGM._GameBGM2Clip);
        else
            AudioManager.inst.BGMPlay(AudioManager.SoundBGM._GameBGMClip);

        _count = 0;
        _distanceText.text = RecordDistance;
        _coinText.text = DataManager.SharedInstance.Gold.ToString();
        _healthCount = MaxHealth;
        HealthChange();

        CourseInit();

        _bInit = true;
        _isPlaying = true;

        // The clouds around the start part once the opening hop is done.
        Invoke("CloudOut", 1.0f);
    }

    void CloudOut()
    {
        CloudManager.inst.CloudHide();
    }

    void Update()
    {
        if (!_bInit)
            return;

        // The camera eases after the player along x, a little ahead of it; the displays ride
        // with the camera.
        float _x = Mathf.Lerp(_camera.position.x, Player.transform.position.x + CAMERA_AHEAD, Time.deltaTime * 5f);
        _camera.position = _camera.position.sX(_x);
        _hud.position = _hud.position.sX(_x);

        // Below the street the player has fallen off the course.
        if (_isPlaying && Player.transform.position.y < FALL_LINE)
        {
            _bFall = true;
            GameOver();
        }
    }

    #region COURSE
    /// <summary>
    /// The start building "0" under the player is part of the layout; the platforms after it are
    /// laid from the templates.
    /// </summary>
    void CourseInit()
    {
        GameObject _start = _course.FindChild("0").gameObject;
        _start.transform.position = _start.transform.position.sX(Player.transform.position.x);
        _platform[0] = _start;
        _lastNum = 0;
        _standNum = 0;
        _nextX = _start.transform.localPosition.x;

        CourseSetting(0);
    }

    /// <summary>
    /// Keeps COURSE_AHEAD platforms laid past the one landed on, and removes those more than
    /// COURSE_BEHIND behind it. Landing on 4 lays up to 10 and removes 0.
    /// </summary>
    void CourseSetting(int _num)
    {
        while (_lastNum < _num + COURSE_AHEAD)
        {
            PlatformOn(++_lastNum);
        }

        List<int> _old = new List<int>();
        foreach (int _key in _platform.Keys)
        {
            if (_key < _num - COURSE_BEHIND)
                _old.Add(_key);
        }
        foreach (int _key in _old)
        {
            Destroy(_platform[_key]);
            _platform.Remove(_key);
        }
    }

    /// <summary>
    /// Every VENUE_EVERY-th platform is a venue, the others a building (half the time), a crane,
    /// an elevator tower or a spinner. Each is 10 to 14 units after the last.
    /// </summary>
    void PlatformOn(int _num)
    {
        _nextX += Random.Range(10.0f, 14.0f);

        if (_num % VENUE_EVERY == 0)
        {
            VenueOn(_num);
            return;
        }

        int _kind = Random.Range(0, 10);
        if (_kind < 5)
            BuildingOn(_num);
        else if (_kind < 7)
            TowerOn(_num);
        else if (_kind < 9)
            Tower2On(_num);
        else
            SpinOn(_num);
    }

    GameObject PlatformCreate(GameObject _template, int _num, float _y)
    {
        GameObject _piece = Instantiate(_template) as GameObject;
        _piece.name = _num.ToString();
        _piece.transform.parent = _course;
        _piece.transform.localPosition = new Vector3(_nextX, _y, _template.transform.localPosition.z);
        // Activated before the setup calls, so each platform's Awake has found its children.
        _piece.SetActive(true);
        _platform[_num] = _piece;
        return _piece;
    }

    /// <summary>
    /// Gold on half the platforms; meat, a full health refill, on a quarter of them in arcade mode
    /// only, where health is spent.
    /// </summary>
    bool GoldRoll()
    {
        return Random.Range(0, 2) == 0;
    }

    bool MeatRoll()
    {
        return DataManager.SharedInstance.GameType == EGameType.eArcade && Random.Range(0, 4) == 0;
    }

    void BuildingOn(int _num)
    {
        // FloorHeight 0 is the full building; each floor more sinks it by one floor.
        int _floor = Random.Range(0, 4);
        PlatformBuilding _building = PlatformCreate(_buildingTemplate, _num, -_floor * FLOOR_STEP).GetComponent<PlatformBuilding>();
        _building.FloorHeight = _floor;

        if (GoldRoll()) _building.GoldOn();
        if (MeatRoll()) _building.MeetOn();
    }

    void TowerOn(int _num)
    {
        // The top stands 3.7 higher for each middle piece under it.
        int _floor = Random.Range(0, 3);
        GameObject _piece = PlatformCreate(_towerTemplate, _num, TOWER_BASE + _floor * 3.7f);
        PlatformTower _tower = _piece.GetComponent<PlatformTower>();
        // The top is what the player lands on, so it takes the platform's number.
        _tower.TowerSetting(_floor, _piece.name);

        if (GoldRoll()) _tower.GoldOn();
        if (MeatRoll()) _tower.MeetOn();
    }

    void Tower2On(int _num)
    {
        int _floor = Random.Range(0, 3);
        GameObject _piece = PlatformCreate(_tower2Template, _num, TOWER_BASE + _floor * 3.7f);
        PlatformTower2 _tower = _piece.GetComponent<PlatformTower2>();
        _tower.TowerSetting(_floor, _piece.name);

        if (GoldRoll()) _tower.GoldOn();
        if (MeatRoll()) _tower.MeetOn();
    }

    void SpinOn(int _num)
    {
        GameObject _piece = PlatformCreate(_spinTemplate, _num, -6.0f);
        // Three spinners in ten also ride up and down. Their coin is always out.
        _piece.GetComponent<PlatformSpin>().PlatformSetting(_piece.name, Random.Range(0, 10) < 3);
    }

    /// <summary>
    /// Venues come from a shuffled bag of the five kinds (shop, slot, arcade, training, gift
    /// tower), so each kind comes once before any repeats.
    /// </summary>
    void VenueOn(int _num)
    {
        if (_venueBag.Count == 0)
        {
            for (int i = 0; i < _venueTemplate.Length; i++)
                _venueBag.Insert(Random.Range(0, _venueBag.Count + 1), i);
        }
        int _kind = _venueBag[0];
        _venueBag.RemoveAt(0);

        int _floor = Random.Range(0, 4);
        GameObject _piece = PlatformCreate(_venueTemplate[_kind], _num, -_floor * FLOOR_STEP);

        switch (_kind)
        {
            case 0:
                _piece.GetComponent<PlatformShop>().FloorHeight = _floor;
                break;
            case 1:
                _piece.GetComponent<PlatformSlot>().FloorHeight = _floor;
                break;
            case 2:
                _piece.GetComponent<PlatformArcade>().FloorHeight = _floor;
                break;
            case 3:
                _piece.GetComponent<PlatformTraining>().FloorHeight = _floor;
                break;
            case 4:
                _piece.GetComponent<PlatformCollectionTower>().GIFT_On();
                break;
        }
    }

    /// <summary>
    /// What the player lands on: a tower's top and a spinner's platforms carry the platform's
    /// number below it; the others are the platform itself.
    /// </summary>
    Transform PlatformTop(GameObject _piece)
    {
        Transform _top = _piece.transform.FindChild(_piece.name);
        if (_top == null)
            _top = _piece.transform.FindChild("MAIN_SPIN/" + _piece.name);
        if (_top == null)
            _top = _piece.transform;
        return _top;
    }

    /// <summary>
    /// Called with the number of each platform landed on. The highest is the distance; the course
    /// is laid on from the one stood on.
    /// </summary>
    public void SetCount(int _num)
    {
        _standNum = _num;
        bCrainDestroy = false;

        if (_num > _count)
        {
            _count = _num;
            _distanceText.text = RecordDistance;
        }

        CourseSetting(_num);
    }

    /// <summary>
    /// Record mode: a coin worth 5 drops where a crane came down under a charging player. It lies
    /// with the platform stood on and goes with it.
    /// </summary>
    public void DestroyGoldOn(Vector3 _position)
    {
        GameObject _gold = Instantiate(_gold5Template) as GameObject;
        _gold.transform.parent = _platform[_standNum].transform;
        _gold.transform.position = _position;
        _gold.SetActive(true);
    }
    #endregion

    #region ROUND
    /// <summary>
    /// Ends the round once, however many landings and closing popups call it: the player freezes,
    /// the police car comes first when _PoliceCar is set, then the result board.
    /// </summary>
    public void GameOver()
    {
        if (!_isPlaying)
            return;

        _isPlaying = false;
        _player.PlayerNone();
        AudioManager.inst.BeepStop();

        StartCoroutine("GameOverPlay");
    }

    IEnumerator GameOverPlay()
    {
        if (_PoliceCar)
        {
            _PoliceCar = false;

            Vector3 _target = Player.transform.position;

            // The car always drives in from the left, as in the building chase.
            if (PoliceCar.position.x > _target.x)
            {
                PoliceCar.position = PoliceCar.position.sX(_camera.position.x - 30.0f);
            }
            LeanTween.moveX(PoliceCar.gameObject, _target.x, 0.4f).setEase(LeanTweenType.easeOutSine);
            AudioManager.inst.AudioPlay(AudioManager.SoundEff._CarBreakClip);

            yield return new WaitForSeconds(0.4f);

            // The officer jumps out onto the player.
            AudioManager.inst.AudioPlay(AudioManager.SoundEff._Jump00Clip);
            Police.position = PoliceCar.position.pXZ(-3.0f, 1.0f);
            Police.gameObject.SetActive(true);
            LeanTween.moveX(Police.gameObject, _target.x, 0.4f);
            LeanTween.moveY(Police.gameObject, _target.y, 0.4f).setEase(LeanTweenType.easeOutSine);

            yield return new WaitForSeconds(0.4f);

            AudioManager.inst.AudioPlay(AudioManager.SoundEff._PoliceAttackClip);
        }

        yield return new WaitForSeconds(0.5f);

        // The shot for sharing is taken before the board covers the street.
        _ScreenShotManager.ScreenShotSave();

        StartButton.transform.position = StartButton.transform.position.sX(_camera.position.x);
        StartButton.PlayButtonAction();

        DataManager.SharedInstance.SaveData();

        // The house ad for the other game shows at one game over a run, until its reward is taken.
        if (DataManager.SharedInstance.MoreappsDDUNG == 0 && !DataManager.SharedInstance._DDungAd)
        {
            DataManager.SharedInstance._DDungAd = true;
            _DDUNGADManager.Show();
        }
    }

    /// <summary>
    /// Invoked by the result board 2 s after Continue paid 100 gold. A player who fell comes back
    /// over the platform stood on last (a spinner: over one of its platforms; a fallen crane: over
    /// the next platform); health is refilled and the round goes on.
    /// </summary>
    public void ContinuePlay()
    {
        Police.gameObject.SetActive(false);

        if (_bFall)
        {
            _bFall = false;

            int _num = _standNum;
            if (bCrainDestroy)
            {
                bCrainDestroy = false;
                _num++;
            }

            GameObject _piece = _platform[_num];
            Transform _top = PlatformTop(_piece);
            float _x = _top.position.x;
            PlatformSpin _spin = _piece.GetComponent<PlatformSpin>();
            if (_spin != null)
                _x = _spin.ContinuePosition();

            Player.transform.parent = null;
            Player.transform.position = new Vector3(_x, _top.position.y + 5.0f, Player.transform.position.z);
        }

        _player.ContinePlayer();

        _healthCount = MaxHealth;
        HealthChange();

        _PoliceCar = false;
        _isPlaying = true;
    }
    #endregion

    #region HEALTH / COIN
    /// <summary>
    /// Refreshes the health display; the beep warns while two jumps or fewer are left.
    /// </summary>
    public void HealthChange()
    {
        _healthText.text = _healthCount.ToString();

        if (_healthCount <= 2)
            AudioManager.inst.BeepPlay();
        else
            AudioManager.inst.BeepStop();
    }

    /// <summary>
    /// Adds to the saved gold (a negative amount spends) and refreshes the coin display, which
    /// only JUMP has (the title's install rewards come here too). The save itself comes with the
    /// purchase or the game over.
    /// </summary>
    public void CoinChange(int _coin)
    {
        DataManager.SharedInstance.Gold += _coin;
        if (_coinText != null)
            _coinText.text = DataManager.SharedInstance.Gold.ToString();
    }

    /// <summary>
    /// CoinValue coins fly from position to the coin display, one every 0.05 s after the delay.
    /// Estimated time keeps them flying while a popup holds timeScale at 0.
    /// </summary>
    public void CoinMoveEvent(Vector3 position, float delay, int CoinValue)
    {
        Vector3 _target = _coinIcon.position;

        while (--CoinValue >= 0)
        {
            GameObject _coin = Instantiate(_coinEffect) as GameObject;
            _coin.transform.parent = transform;
            _coin.transform.position = position.pXY(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));
            _coin.SetActive(true);

            LTDescr _moveEvent = LeanTween.move(_coin, _target, 0.5f);
            _moveEvent.setEase(LeanTweenType.easeInSine);
            _moveEvent.setDelay(delay + CoinValue * 0.05f);
            _moveEvent.setUseEstimatedTime(true);
            _moveEvent.onComplete += () =>
            {
                Destroy(_coin);
            };
        }
    }

    /// <summary>
    /// The other way: coins spent fly from the coin display to position.
    /// </summary>
    public void CoinMoveBackEvent(Vector3 position, float delay, int CoinValue)
    {
        while (--CoinValue >= 0)
        {
            GameObject _coin = Instantiate(_coinEffect) as GameObject;
            _coin.transform.parent = transform;
            _coin.transform.position = _coinIcon.position;
            _coin.SetActive(true);

            LTDescr _moveEvent = LeanTween.move(_coin, position.pXY(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f)), 0.5f);
            _moveEvent.setEase(LeanTweenType.easeOutSine);
            _moveEvent.setDelay(delay + CoinValue * 0.05f);
            _moveEvent.setUseEstimatedTime(true);
            _moveEvent.onComplete += () =>
            {
                Destroy(_coin);
            };
        }
    }

    /// <summary>
    /// A meat eaten or won flies to the health display.
    /// </summary>
    public void MeatMoveEvent(Vector3 position)
    {
        GameObject _meat = Instantiate(_meatEffect) as GameObject;
        _meat.transform.parent = transform;
        _meat.transform.position = position;
        _meat.transform.localScale = Vector3.one * 2;
        _meat.SetActive(true);

        LeanTween.scale(_meat, Vector3.one, 0.5f).setUseEstimatedTime(true);
        LTDescr _moveEvent = LeanTween.move(_meat, _healthIcon.position, 0.5f);
        _moveEvent.setEase(LeanTweenType.easeInSine);
        _moveEvent.setUseEstimatedTime(true);
        _moveEvent.onComplete += () =>
        {
            Destroy(_meat);
        };
    }
    #endregion

    #region VENUE
    public void ShopOpen()
    {
        _bShopActive = true;
        _ShopManager.ShopBoardOn();

        _shopMain.transform.localScale = Vector3.zero;
        _shopMain.SetActive(true);
        _shopWhite.SetActive(true);
        LeanTween.scale(_shopMain, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack).setDelay(0.2f);
    }

    public bool ShopMainActive()
    {
        return _shopMain.activeSelf;
    }

    /// <summary>
    /// The shop's exit button. Like every venue's close, the round ends when no health is left and
    /// goes on through ReviewEvent otherwise, once the board is gone.
    /// </summary>
    public void ShopClose()
    {
        if (!_bShopActive)
            return;

        _bShopActive = false;

        LTDescr _scaleEvent = LeanTween.scale(_shopMain, Vector3.zero, 0.3f);
        _scaleEvent.setEase(LeanTweenType.easeInBack);
        _scaleEvent.onComplete += () =>
        {
            _shopWhite.SetActive(false);
            _shopMain.SetActive(false);

            if (_healthCount == 0)
            {
                _PoliceCar = true;
                GameOver();
            }
            else
            {
                ReviewEvent();
            }
        };

        AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
    }

    /// <summary>
    /// One of the two arcade games, by even chance: the brick breaker or the jail breaker.
    /// </summary>
    public void ArcadeOpen()
    {
        _arcadeType = Random.Range(0, 2);

        if (_arcadeType == 0)
            _ArcadeManager.ArcadeOpen();
        else
            _JailBreakerManager.ArcadeOpen();
    }

    /// <summary>
    /// After a rewarded ad the arcade game played last opens again on its ad path.
    /// </summary>
    public void AdArcadeOpen()
    {
        if (_arcadeType == 0)
            _ArcadeManager.AdArcadeOpen();
        else
            _JailBreakerManager.AdArcadeOpen();
    }

    /// <summary>
    /// One of three trainings: the scarecrow (type 0), the paper target (type 1) or the flies.
    /// </summary>
    public void TrainingOpen()
    {
        _trainingType = Random.Range(0, 3);

        if (_trainingType < 2)
            _TrainingManager.TrainingOpen(_trainingType);
        else
            _Training2Manager.Open();
    }

    public void AdTrainingOpen()
    {
        if (_trainingType < 2)
            _TrainingManager.AdTrainingOpen(_trainingType);
        else
            _Training2Manager.AdOpen();
    }

    public void GetGift()
    {
        _CollectionRewardManager.SlotOpen();
    }

    /// <summary>
    /// A venue closed with health left. The review is asked for only until it has been shown once
    /// (ReviewManager saves Review = 1), not after every venue.
    /// </summary>
    public void ReviewEvent()
    {
        if (DataManager.SharedInstance.Review == 0)
        {
            _ReviewManager.ReviewOpen();
        }
    }

    /// <summary>
    /// The back key in JUMP: the popup on top is closed and true returned; false when none is open.
    /// </summary>
    public bool EXIT_Check()
    {
        if (_EventManager.IsOpen)
        {
            _EventManager.EventClose();
            return true;
        }
        if (_BuyGoldManager.IsOpen)
        {
            _BuyGoldManager.GoldClose();
            return true;
        }
        if (_ScreenShotManager.IsOpen)
        {
            _ScreenShotManager.ShareClose();
            return true;
        }
        if (_DDUNGADManager.IsOpen)
        {
            _DDUNGADManager.Close();
            return true;
        }
        if (_CostumeManager.IsOpen)
        {
            _CostumeManager.CostumeBoardClose();
            return true;
        }
        if (_ReviewManager.IsOpen)
        {
            _ReviewManager.ReviewClose();
            return true;
        }
        if (_bShopActive)
        {
            ShopClose();
            return true;
        }
        if (SlotPopup.GetComponent<SlotManager>().IsOpen)
        {
            SlotPopup.GetComponent<SlotManager>().SlotClose();
            return true;
        }
        if (_TrainingManager.IsOpen)
        {
            _TrainingManager.TrainingClose();
            return true;
        }
        if (_Training2Manager.IsOpen)
        {
            _Training2Manager.Close();
            return true;
        }
        if (_ArcadeManager.IsOpen)
        {
            _ArcadeManager.ArcadeClose();
            return true;
        }
        if (_JailBreakerManager.IsOpen)
        {
            _JailBreakerManager.ArcadeClose();
            return true;
        }
        if (_CollectionRewardManager.IsOpen)
        {
            _CollectionRewardManager.CollectionRewardClose();
            return true;
        }
        return false;
    }
    #endregion

    #region COSTUME
    /// <summary>
    /// The player puts on DataManager.MaskNum.
    /// </summary>
    public void PlayerMaskSetting()
    {
        _player.MaskChange();
    }

    /// <summary>
    /// The shop's jump upgrade: the player's charge limit goes up by 10.
    /// </summary>
    public void JumpGaugeUp()
    {
        _player._LimitedChange();
    }
    #endregion

    #region AMBIENT
    /// <summary>
    /// On each top landing the street comes alive now and then: a bird pecking on the platform
    /// ahead (3 in 10), birds flying over (2 in 10), a helicopter crossing (1 in 10).
    /// </summary>
    public void BirdAction()
    {
        if (Random.Range(0, 10) < 3)
            BirdOn();
        if (Random.Range(0, 10) < 2)
            FlyingBirdOn();
        if (Random.Range(0, 10) < 1)
            HelicopterOn();
    }

    /// <summary>
    /// An inactive one from the pool, ready as a new one (the player's hit switched its collider
    /// off), or a new clone of the template.
    /// </summary>
    GameObject PoolGet(List<GameObject> _pool, GameObject _template)
    {
        foreach (GameObject _item in _pool)
        {
            if (_item != null && !_item.activeSelf)
            {
                _item.GetComponent<Collider2D>().enabled = true;
                return _item;
            }
        }
        GameObject _new = Instantiate(_template) as GameObject;
        _pool.Add(_new);
        return _new;
    }

    void BirdOn()
    {
        GameObject _piece;
        if (!_platform.TryGetValue(_standNum + 2, out _piece))
            return;

        Transform _top = PlatformTop(_piece);
        GameObject _bird = PoolGet(_birdPool, _BirdTemplate);
        // A bird that flew off with the camera is taken back first.
        _bird.transform.parent = null;
        _bird.SetActive(true);
        // OnEnable picks the bird's x from -2 to 2; it is kept as the offset on the platform.
        _bird.transform.position = new Vector3(_top.position.x + _bird.transform.position.x, _top.position.y + 1.0f, _bird.transform.position.z);
    }

    void FlyingBirdOn()
    {
        GameObject _bird = PoolGet(_flyingBirdPool, _FlyingBirdTemplate);
        // They come in from the right and fly 100 units left (OnEnable).
        _bird.transform.position = _bird.transform.position.sX(_camera.position.x + 30.0f);
        _bird.SetActive(true);
    }

    void HelicopterOn()
    {
        GameObject _heli = PoolGet(_helicopterPool, _HelicopterTemplate);
        // It flies in from the left and is gone 25 units past the player.
        _heli.transform.position = _heli.transform.position.sXY(_camera.position.x - 30.0f, Random.Range(4.0f, 8.0f));
        _heli.SetActive(true);
    }
    #endregion
}
