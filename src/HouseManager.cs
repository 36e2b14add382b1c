/*
 * Builds the house scene's collection display and its floor rewards. On Start, Init logs the
 * screen, shows the banner ad and localizes sprites; then, for each of six floors, it reads the
 * saved collection flags from DataManager, marks the collected items and darkens the rest.
 * CheckReward then arms a pulsing reward button on each floor whose items are all collected but
 * whose reward flag is still unset. Tapping that button runs RewardClick, which sprays coins
 * through CoinMoveEvent and, once its shrink tween ends, adds gold, sets the flag and saves. The
 * collection flags use fifteen slots per floor: item i of floor k is slot 15k + i, and slot 15k +
 * 14 records the claimed reward.
 */
using UnityEngine;

#pragma warning disable 0414         // private field assigned but not used.
#pragma warning disable 0219         // variable assigned but not used.

public class HouseManager : MonoSingleton<HouseManager>
{
    /// <summary>
    /// Set on the first StartButton call, so later taps cannot request the scene change again.
    /// </summary>
    private bool _bStart = false;

    /// <summary>
    /// Number of collected items Init finds on each floor. CheckReward compares each count with the
    /// length of the matching Floor_N array to decide whether that floor is complete.
    /// </summary>
    private int _floor_1_objectCount = 0;
    private int _floor_2_objectCount = 0;
    private int _floor_3_objectCount = 0;
    private int _floor_4_objectCount = 0;
    private int _floor_5_objectCount = 0;
    private int _floor_6_objectCount = 0;

    /// <summary>
    /// Template coin found under this transform in Init. CoinMoveEvent clones it, so Init must have
    /// run before any coins are spawned.
    /// </summary>
    private GameObject Coin;

    public tk2dSprite _backImg;

    /// <summary>
    /// Floor roots found by Init at BG/Floor/Floor0 to Floor5. Index k is the floor whose items
    /// occupy collection slots 15k upward.
    /// </summary>
    Transform[] Floor = new Transform[6];

    /// <summary>
    /// Per-floor marks, set to 1 where the item at that index is collected. The lengths 9, 11, 9,
    /// 10, 11 and 10 are the item counts of floors 0 to 5 and drive both the Init loops and the
    /// completeness test.
    /// </summary>
    int[] Floor_1 = new int[9];                                         //SCORE
    int[] Floor_2 = new int[11];                                        //SPEED
    int[] Floor_3 = new int[9];                                         //JUMP
    int[] Floor_4 = new int[10];                                        //ITEM
    int[] Floor_5 = new int[11];                                        //DEFAULT
    int[] Floor_6 = new int[10];                                        //STAR

    /// <summary>
    /// Child object names of the items on each floor, ItemName0 for Floor[0] and so on, indexed
    /// like the matching Floor_N array and of the same length.
    /// </summary>
    string[] ItemName0 = new string[]
    {
        "0_1","0_2","0_3","0_4","0_5","0_6","0_7","0_8","0_9"
    };
    string[] ItemName1 = new string[]
    {
        "1_1","1_2","1_3","1_4","1_5","1_6","1_7","1_8","1_9","1_10","1_11"
    };
    string[] ItemName2 = new string[]
    {
        "2_1","2_2","2_3","2_4","2_5","2_6","2_7","2_8","2_9"
    };
    string[] ItemName3 = new string[]
    {
        "3_1","3_2","3_3","3_4","3_5","3_6","3_7","3_8","3_9","3_10"
    };
    string[] ItemName4 = new string[]
    {
        "4_1","4_2","4_3","4_4","4_5","4_6","4_7","4_8","4_9","4_10","4_11"
    };
    string[] ItemName5 = new string[]
    {
        "5_1","5_2","5_3","5_4","5_5","5_6","5_7","5_8","5_9","5_10"
    };

    /// <summary>
    /// Per-floor reward buttons and music buttons, filled by Init at the same index as Floor.
    /// </summary>
    tk2dUIItem[] RewardItem = new tk2dUIItem[6];
    tk2dUIItem[] BGMItem = new tk2dUIItem[6];

    // Use this for initialization
    void Init()
    {
        MonoSingleton<GoogleAnalyticsManager>.inst.LogSceen("House");
        MonoSingleton<AdmobManager>.inst.BannerOn();
        Coin = transform.FindChild("Coin").gameObject;
        // The sprite name is the language code from DataManager followed by a fixed suffix, so
        // each language needs its own back sprite.
        _backImg.spriteId = _backImg.GetSpriteIdByName(DataManager.SharedInstance.Lang + "back");

        for (int i = 0; i < Floor.Length; i++)
        {
            // A floor root is cached only when found. Its reward button is the child named by the
            // floor index, 0 to 5, a name RewardClick later parses back into the floor number.
            if (transform.FindChild(string.Format("BG/Floor/Floor{0}", i)) != null)
            {
                Floor[i] = transform.FindChild(string.Format("BG/Floor/Floor{0}", i));
                RewardItem[i] = Floor[i].FindChild(i.ToString()).GetComponent<tk2dUIItem>();
                // Every reward button plays the click sound; RewardClick is added on top of this
                // only on floors CheckReward finds complete and unclaimed.
                RewardItem[i].OnClick += this.AudioClick;
                RewardItem[i].GetComponent<tk2dSprite>().spriteId = RewardItem[i].GetComponent<tk2dSprite>().GetSpriteIdByName(DataManager.SharedInstance.Lang + "reward");
            }
            // Music buttons start grey and hidden, with FloorBGM attached for when they are shown.
            BGMItem[i] = Floor[i].transform.FindChild("FloorUnder/floor/START").GetComponent<tk2dUIItem>();
            BGMItem[i].GetComponent<tk2dSprite>().color = Color.gray;
            BGMItem[i].OnClickUIItem += FloorBGM;
            BGMItem[i].gameObject.SetActive(false);
        }

        // Floor 0 reads collection slots 0 to 8. Any collected item hides the floor's Web overlay,
        // so one is enough to remove it. An uncollected first item shows its base child, and every
        // other uncollected item is tinted black.
        for (int i = 0; i < Floor_1.Length; i++)
        {
            if (DataManager.SharedInstance.GetCollection(i))
            {
                Floor_1[i] = 1;
                Floor[0].FindChild("Web").gameObject.SetActive(false);
                _floor_1_objectCount++;
            }
            else
            {
                if (i == 0)
                {
                    Floor[0].FindChild(ItemName0[i]).transform.FindChild("base").gameObject.SetActive(true);
                }
                else
                {
                    Floor[0].FindChild(ItemName0[i]).GetComponent<tk2dSprite>().color = Color.black;
                }
            }
        }

        // The same pass for floor 1 with an offset of 15, so item 3 reads slot 18.
        for (int i = 0; i < Floor_2.Length; i++)
        {
            if (DataManager.SharedInstance.GetCollection(i + 15))
            {
                Floor_2[i] = 1;
                Floor[1].FindChild("Web").gameObject.SetActive(false);
                _floor_2_objectCount++;
            }
            else
            {
                if (i == 0)
                {
                    Floor[1].FindChild(ItemName1[i]).transform.FindChild("base").gameObject.SetActive(true);
                }
                else
                {
                    Floor[1].FindChild(ItemName1[i]).GetComponent<tk2dSprite>().color = Color.black;
                }
            }
        }

        // Floor 2 reads slots 30 to 38.
        for (int i = 0; i < Floor_3.Length; i++)
        {
            if (DataManager.SharedInstance.GetCollection(i + 30))
            {
                Floor_3[i] = 1;
                Floor[2].FindChild("Web").gameObject.SetActive(false);
                _floor_3_objectCount++;
            }
            else
            {
                if (i == 0)
                {
                    Floor[2].FindChild(ItemName2[i]).transform.FindChild("base").gameObject.SetActive(true);
                }
                else
                {
                    Floor[2].FindChild(ItemName2[i]).GetComponent<tk2dSprite>().color = Color.black;
                }
            }
        }

        // Floor 3 reads slots 45 to 54.
        for (int i = 0; i < Floor_4.Length; i++)
        {
            if (DataManager.SharedInstance.GetCollection(i + 45))
            {
                Floor_4[i] = 1;
                Floor[3].FindChild("Web").gameObject.SetActive(false);
                _floor_4_objectCount++;
            }
            else
            {
                if (i == 0)
                {
                    Floor[3].FindChild(ItemName3[i]).transform.FindChild("base").gameObject.SetActive(true);
                }
                else if (i == 6)
                {
                    // Item 6 of floor 3, child 3_7, has several sprites, so every child sprite is
                    // tinted, not just the root.
                    tk2dSprite[] sprite = Floor[3].FindChild(ItemName3[i]).GetComponentsInChildren<tk2dSprite>();
                    foreach (tk2dSprite item in sprite)
                    {
                        item.color = Color.black;
                    }
                }
                else
                {
                    Floor[3].FindChild(ItemName3[i]).GetComponent<tk2dSprite>().color = Color.black;
                }
            }
        }

        // Floor 4 reads slots 60 to 70.
        for (int i = 0; i < Floor_5.Length; i++)
        {
            if (DataManager.SharedInstance.GetCollection(i + 60))
            {
                Floor_5[i] = 1;
                Floor[4].FindChild("Web").gameObject.SetActive(false);
                _floor_5_objectCount++;
            }
            else
            {
                if (i == 0)
                {
                    Floor[4].FindChild(ItemName4[i]).transform.FindChild("base").gameObject.SetActive(true);
                }
                else
                {
                    Floor[4].FindChild(ItemName4[i]).GetComponent<tk2dSprite>().color = Color.black;
                }
            }
        }

        // Floor 5 reads slots 75 to 84.
        for (int i = 0; i < Floor_6.Length; i++)
        {
            if (DataManager.SharedInstance.GetCollection(i + 75))
            {
                Floor_6[i] = 1;
                Floor[5].FindChild("Web").gameObject.SetActive(false);
                _floor_6_objectCount++;
            }
            else
            {
                if (i == 0)
                {
                    Floor[5].FindChild(ItemName5[i]).transform.FindChild("base").gameObject.SetActive(true);
                }
                else
                {
                    Floor[5].FindChild(ItemName5[i]).GetComponent<tk2dSprite>().color = Color.black;
                }
            }
        }
        // Runs only after all six counts are final, since it compares them with the floor lengths.
        CheckReward();
    }

    /// <summary>
    /// A floor's reward is offered only when its count equals its array length, e.g. 11 of 11 on
    /// floor 1. If reward slot 15k + 14 is still false, the button gets RewardClick and pulses to
    /// 0.8 scale and back every 0.4 s, on estimated time. If the slot is set, the button is hidden.
    /// Incomplete floors keep a visible button that only plays the click sound.
    /// </summary>
    void CheckReward()
    {
        if (_floor_1_objectCount == Floor_1.Length)
        {
            if (!DataManager.SharedInstance.GetCollection(14))
            {
                RewardItem[0].OnClickUIItem += RewardClick;
                LeanTween.scale(RewardItem[0].gameObject, Vector3.one * 0.8f, 0.4f).setEase(LeanTweenType.easeOutSine).setUseEstimatedTime(true).setLoopPingPong();
            }
            else
            {
                RewardItem[0].gameObject.SetActive(false);
            }
        }
        if (_floor_2_objectCount == Floor_2.Length)
        {
            if (!DataManager.SharedInstance.GetCollection(29))
            {
                RewardItem[1].OnClickUIItem += RewardClick;
                LeanTween.scale(RewardItem[1].gameObject, Vector3.one * 0.8f, 0.4f).setEase(LeanTweenType.easeOutSine).setUseEstimatedTime(true).setLoopPingPong();
            }
            else
            {
                RewardItem[1].gameObject.SetActive(false);
            }
        }
        if (_floor_3_objectCount == Floor_3.Length)
        {
            if (!DataManager.SharedInstance.GetCollection(44))
            {
                RewardItem[2].OnClickUIItem += RewardClick;
                LeanTween.scale(RewardItem[2].gameObject, Vector3.one * 0.8f, 0.4f).setEase(LeanTweenType.easeOutSine).setUseEstimatedTime(true).setLoopPingPong();
            }
            else
            {
                RewardItem[2].gameObject.SetActive(false);
            }
        }
        if (_floor_4_objectCount == Floor_4.Length)
        {
            if (!DataManager.SharedInstance.GetCollection(59))
            {
                RewardItem[3].OnClickUIItem += RewardClick;
                LeanTween.scale(RewardItem[3].gameObject, Vector3.one * 0.8f, 0.4f).setEase(LeanTweenType.easeOutSine).setUseEstimatedTime(true).setLoopPingPong();
            }
            else
            {
                RewardItem[3].gameObject.SetActive(false);
            }
        }
        if (_floor_5_objectCount == Floor_5.Length)
        {
            if (!DataManager.SharedInstance.GetCollection(74))
            {
                RewardItem[4].OnClickUIItem += RewardClick;
                LeanTween.scale(RewardItem[4].gameObject, Vector3.one * 0.8f, 0.4f).setEase(LeanTweenType.easeOutSine).setUseEstimatedTime(true).setLoopPingPong();
            }
            else
            {
                RewardItem[4].gameObject.SetActive(false);
            }
        }
        if (_floor_6_objectCount == Floor_6.Length)
        {
            if (!DataManager.SharedInstance.GetCollection(89))
            {
                RewardItem[5].OnClickUIItem += RewardClick;
                LeanTween.scale(RewardItem[5].gameObject, Vector3.one * 0.8f, 0.4f).setEase(LeanTweenType.easeOutSine).setUseEstimatedTime(true).setLoopPingPong();
            }
            else
            {
                RewardItem[5].gameObject.SetActive(false);
            }
        }



    }

    /// <summary>
    /// Click-sound handler shared by every reward button through OnClick.
    /// </summary>
    void AudioClick()
    {
        MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
    }

    void RewardClick(tk2dUIItem _item)
    {
        // Paid once: a second tap during the shrink does nothing.
        _item.OnClickUIItem -= RewardClick;

        // The button's name is its floor index, so name "2" gives reward slot 2 * 15 + 14 = 44,
        // the same slot CheckReward tested for that floor. A name that is not a number makes
        // Convert.ToInt32 throw.
        int iGetReward = System.Convert.ToInt32(_item.name);

        GoogleManager.SharedInstance.AchievementFloor(iGetReward);
        // Shrinks the button to nothing over 0.4 s. The coins fly at once, but the gold, the saved
        // flag and the hiding wait for the shrink to finish.
        LTDescr _scaleEvent = LeanTween.scale(_item.gameObject, Vector3.zero, 0.4f);
        _scaleEvent.setUseEstimatedTime(true);
        _scaleEvent.setEase(LeanTweenType.easeInBack);

        CoinMoveEvent(_item.transform.position, 25);

        _scaleEvent.onComplete += () => {
            // Gold rises by 100 while the spray shows 25 coins. The flag is saved so that the next
            // Init hides this button.
            DataManager.SharedInstance.Gold += 100;
            MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
            DataManager.SharedInstance.SetCollection(iGetReward * 15 + 14, true);
            DataManager.SharedInstance.SaveData();
            _item.gameObject.SetActive(false);
        };
    }

    // Use this for initialization
    void Start()
    {
        // Banner, localized sprites and collection state are set up once, when this object starts.
        Init();
    }

    /// <summary>
    /// Only the first tap closes the banner opened in Init and requests the JUMP scene.
    /// </summary>
    public void StartButton()
    {
        if (_bStart) return;
        _bStart = true;
        MonoSingleton<AdmobManager>.inst.BannerClose();
        MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
        MonoSingleton<OptionManager>.inst.SceneChange("JUMP");
    }

    /// <summary>
    /// Radio-style toggle: the tapped button flips between white and grey and every other music
    /// button is set grey, so at most one is white at a time. The test is an exact colour match
    /// against white.
    /// </summary>
    void FloorBGM(tk2dUIItem _item)
    {
        for (int i = 0; i < BGMItem.Length; i++)
        {
            if (BGMItem[i] == _item)
            {
                if (_item.GetComponent<tk2dSprite>().color == Color.white)
                    BGMItem[i].GetComponent<tk2dSprite>().color = Color.gray;
                else
                    BGMItem[i].GetComponent<tk2dSprite>().color = Color.white;
            }
            else
            {
                BGMItem[i].GetComponent<tk2dSprite>().color = Color.gray;
            }
        }


    }
    /// <summary>
    /// Spawns _num clones of Coin around position. The pre-decrement loop runs exactly _num times,
    /// and zero or a negative count spawns none. Inside the loop _num runs from _num - 1 down to 0,
    /// so with 25 coins the first clone waits 1.2 s and the last none, giving a staggered spray.
    /// </summary>
    public void CoinMoveEvent(Vector3 position, int _num = 1)
    {
        while (--_num >= 0)
        {
            GameObject _coin = Instantiate(Coin) as GameObject;
            // The integer Random.Range overload excludes its upper bound, so each offset argument
            // is -2, -1, 0 or 1.
            _coin.transform.position = position.pXY(Random.Range(-2, 2), Random.Range(-2, 2));
            _coin.SetActive(true);
            // Each coin starts at twice size, shrinks to half over 0.4 s and moves to world point
            // (-10, 30, -10) over 0.5 s, both after its own delay. It is destroyed when the move
            // ends. The coin sound plays for every coin at spawn, not after its delay.
            _coin.transform.localScale = Vector3.one * 2;
            MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
            LeanTween.scale(_coin, Vector3.one * 0.5f, 0.4f).setUseEstimatedTime(true).setDelay(_num * 0.05f);
            LTDescr _moveEvent = LeanTween.move(_coin, new Vector3(-10, 30, -10), 0.5f);
            _moveEvent.setDelay(_num * 0.05f);
            _moveEvent.setUseEstimatedTime(true);

            _moveEvent.onComplete += () =>
            {
                Destroy(_coin);
            };
        }
    }
}
