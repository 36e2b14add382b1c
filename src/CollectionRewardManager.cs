/*
 * Shows a random collectible as a reward and lets the player keep it or sell it for coins.
 * SlotOpen pops the board in and calls RewardItemInit. RewardItemInit picks a category and item,
 * loads its prefab from Resources, and sets up the Keep and Sell buttons according to whether the
 * item is already owned. It then starts the GiftEvent effect loop. Closing goes through KeepButton
 * or SellButton into RewardBoardClose. That method's tween callback destroys the item, then ends
 * the game when HealthCount is 0 or calls ReviewEvent otherwise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class CollectionRewardManager : MonoBehaviour
{
    private GameObject MainObject;        
    private GameObject White;
    private GameObject NewObject;
    private GameObject Keep;
    private GameObject Sell;
    private GameObject GetReward;
    private GameObject RewardItem;
        
    private bool _collectionOpen;
    public bool IsOpen { get { return this._collectionOpen; } }
    
    /// <summary>
    /// Init fills these from the first five children of GetReward, which must exist. GiftEvent
    /// plays them in turn.
    /// </summary>
    EatEffect[] effect = new EatEffect[5];
    
    /// <summary>
    /// Flat collection id of the item on show. RewardItemInit computes it and KeepButton saves it.
    /// </summary>
    int CollectionNum = 0;

    /// <summary>
    /// Each category array holds resource names for RewardItemInit to load. Their lengths (9, 11,
    /// 9, 10, 11, 10) all stay below 15, which keeps the category × 15 + index ids from
    /// overlapping.
    /// </summary>
    string[] ItemName0 = new string[]{"0_1", "0_2", "0_3", "0_4", "0_5", "0_6", "0_7", "0_8", "0_9"}; 
    string[] ItemName1 = new string[]{"1_1", "1_2", "1_3", "1_4", "1_5", "1_6", "1_7", "1_8", "1_9", "1_10", "1_11"};
    string[] ItemName2 = new string[]{"2_1", "2_2", "2_3", "2_4", "2_5", "2_6", "2_7", "2_8", "2_9"};
    string[] ItemName3 = new string[]{"3_1", "3_2", "3_3", "3_4", "3_5", "3_6", "3_7", "3_8", "3_9", "3_10"};
    string[] ItemName4 = new string[]{"4_1", "4_2", "4_3", "4_4", "4_5", "4_6", "4_7", "4_8", "4_9", "4_10", "4_11"};
    string[] ItemName5 = new string[]{"5_1", "5_2", "5_3", "5_4", "5_5", "5_6", "5_7", "5_8", "5_9", "5_10"};   

    void Init()
    {                
        this.MainObject = this.transform.FindChild("MainObject").gameObject;        
        this.White = this.transform.FindChild("White").gameObject;
        this.NewObject = this.MainObject.transform.FindChild("NewObject").gameObject;
        this.Keep = this.MainObject.transform.FindChild("KEEP").gameObject;
        this.Sell = this.MainObject.transform.FindChild("SELL").gameObject;
        this.GetReward = this.MainObject.transform.FindChild("GetReward").gameObject;       
        
        for(int i=0; i< this.effect.Length; i++)
        {
            this.effect[i] = this.GetReward.transform.GetChild(i).gameObject.GetComponent<EatEffect>();
        }
        
        this.LangChange();   
    }

    void LangChange()
    {
        string Lang = DataManager.SharedInstance.Lang;
        tk2dSprite kLangImg = this.MainObject.transform.FindChild("Title/ImgText").GetComponent<tk2dSprite>();
        kLangImg.spriteId = kLangImg.GetSpriteIdByName(Lang + "achievement");
        
        tk2dSprite kLangImg1 = this.NewObject.GetComponent<tk2dSprite>();
        kLangImg1.spriteId = kLangImg1.GetSpriteIdByName(Lang + "new");
        
        tk2dSprite kLangImg2 = this.Keep.transform.FindChild("Img").GetComponent<tk2dSprite>();
        kLangImg2.spriteId = kLangImg2.GetSpriteIdByName(Lang + "keep");
        
        tk2dSprite kLangImg3 = this.Sell.transform.FindChild("Img").GetComponent<tk2dSprite>();
        kLangImg3.spriteId = kLangImg3.GetSpriteIdByName(Lang + "sell");
    }

    void Start()
    {
        Init();
    }
    
    /// <summary>
    /// Waits 0.1 s, grows GetReward to 1.5× over 0.4 s, then plays the five effects 0.2 s apart in
    /// an endless loop. Only the StopCoroutine by name in RewardBoardClose ends it, which needs it
    /// to be started by name.
    /// </summary>
    IEnumerator GiftEvent()
    {
        yield return new WaitForSeconds(0.1f);
        LeanTween.scale(this.GetReward, Vector3.one *1.5f, 0.4f);
        while (true)
        {      
            for (int i = 0; i < this.effect.Length; i++)
            {
                this.effect[i].AnimPlay();
                yield return new WaitForSeconds(0.2f);
            }
        }
    }

    public void CollectionRewardClose()
    {
        // Ignored unless the board is open, so a second close request cannot run the keep or sell
        // path twice.
        if(_collectionOpen == false) return;
        _collectionOpen = false;
        
        // Keep is visible only for items not yet owned, so closing this way keeps a new item and
        // sells a duplicate.
        if(this.Keep.activeSelf)
        {
            this.KeepButton();
        }
        else
        {
            this.SellButton();            
        }

    }
    
    void KeepButton()
    {
        // Marks the item under CollectionNum as owned and persists it before closing.
        DataManager.SharedInstance.SetCollection(CollectionNum, true);
        DataManager.SharedInstance.SaveData();
        this.RewardBoardClose();
    }
    
    void SellButton()
    {
        // A sale is worth 3 coins, and the coin effect starts from the Sell button.
        MINIGAME_JUMP_MANAGER.inst.CoinChange(3);
        MINIGAME_JUMP_MANAGER.inst.CoinMoveEvent(Sell.transform.position.pZ(-2f),0,3);
        AudioManager.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
        this.RewardBoardClose();
    }

    public void SlotOpen()
    {
        // The open flag is set before any animation, so IsOpen is already true during the 0.3 s
        // scale-in.
        _collectionOpen = true;
        
        this.MainObject.transform.localScale = Vector3.zero.sZ(1f);
        this.MainObject.SetActive(true);
        this.White.SetActive(true);
        
        RewardItemInit();

        // The Keep and Sell pulses start only after the board finishes growing. They loop between
        // full and 0.9 scale until RewardBoardClose cancels them.
        LeanTween.scale(this.MainObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack).onComplete += () =>
        {
            LeanTween.scale(Keep, Vector3.one *0.9f,0.3f).setLoopPingPong();
            LeanTween.scale(Sell, Vector3.one *0.9f,0.3f).setLoopPingPong();
        };
    
        
    }
    
    void RewardItemInit()
    {
        // Range(0,6) gives categories 0–5 with equal chance. An item is then picked uniformly
        // within that category's array.
        int kMainCategory = UnityEngine.Random.Range(0,6);
        int kIndex = 0;
        string kItemName = string.Empty;
        
        switch(kMainCategory)
        {
            case 0:
            {
                kIndex = UnityEngine.Random.Range(0, ItemName0.Length);
                kItemName = this.ItemName0[kIndex];
                break;
            }
            case 1:
            {
                kIndex = UnityEngine.Random.Range(0, ItemName1.Length);
                kItemName = this.ItemName1[kIndex];
                break;
            }
            case 2:
            {
                kIndex = UnityEngine.Random.Range(0, ItemName2.Length);
                kItemName = this.ItemName2[kIndex];
                break;
            }
            case 3:
            {
                kIndex = UnityEngine.Random.Range(0, ItemName3.Length);
                kItemName = this.ItemName3[kIndex];
                break;
            }
            case 4:
            {
                kIndex = UnityEngine.Random.Range(0, ItemName4.Length);
                kItemName = this.ItemName4[kIndex];   
                break;
            }
            case 5:
            {
                kIndex = UnityEngine.Random.Range(0, ItemName5.Length);
                kItemName = this.ItemName5[kIndex];   
                break;
            }
        }      
        
        // Each category owns a block of 15 ids: category 3, index 4 (item "3_5") becomes 3 × 15 +
        // 4 = 49.
        this.CollectionNum = kMainCategory * 15 + kIndex;
        
        // Resets the buttons' scale, since the previous opening left them mid-pulse when their
        // tweens were cancelled.
        this.Keep.transform.localScale = Vector3.one;
        this.Sell.transform.localScale = Vector3.one;
            
        // An owned item offers only Sell, centred at x 0. A new item shows the new badge, with
        // Keep at x -4 and Sell at x 4.
        if(DataManager.SharedInstance.GetCollection(this.CollectionNum))
        {
            this.Keep.SetActive(false);
            this.NewObject.SetActive(false);
            this.Sell.transform.localPosition = new Vector3(0, -10f, -0.9f);
            this.Sell.SetActive(true);
   
        }
        else
        {
            this.Keep.transform.localPosition = new Vector3(-4, -10f, -0.9f);
            this.Sell.transform.localPosition = new Vector3(4, -10f, -0.9f);
            this.Keep.SetActive(true);
            this.Sell.SetActive(true); 
            this.NewObject.SetActive(true);       
   
        }    
        
        // Loads the prefab named by kItemName from Resources and parents it under GetReward, so it
        // scales with GiftEvent's grow.
        this.RewardItem = Instantiate(Resources.Load(kItemName)) as GameObject;
        this.RewardItem.transform.parent = GetReward.transform;
        this.RewardItem.transform.localScale = Vector3.one;
        this.RewardItem.transform.localPosition = Vector3.zero.sZ(-0.01f);
        this.StartCoroutine("GiftEvent");
    }
    
    /// <summary>
    /// Clearing the flag here covers every path into this method, not only CollectionRewardClose.
    /// </summary>
    void RewardBoardClose()
    {
        _collectionOpen = false;
        
        var kLt = LeanTween.scale(this.MainObject, Vector3.zero, 0.3f);
        kLt.setEase(LeanTweenType.easeInBack);
        // Cancelling the tweens, hiding, removing the item and choosing game over or review all
        // wait for the 0.3 s shrink. HealthCount 0 sets _PoliceCar and calls GameOver; any other
        // value calls ReviewEvent.
        kLt.onComplete += () =>
        {
            LeanTween.cancel(Keep);
            LeanTween.cancel(Sell);
            LeanTween.cancel(GetReward);
            
            this.White.SetActive(false);
            this.MainObject.SetActive(false);
            this.RewardItemRemove();
                  
            if(MINIGAME_JUMP_MANAGER.inst.HealthCount == 0)
            {
                MINIGAME_JUMP_MANAGER.inst._PoliceCar = true;
                MINIGAME_JUMP_MANAGER.inst.GameOver();  
            }
            else
            {
                MINIGAME_JUMP_MANAGER.inst.ReviewEvent();             
            }
        };
        
        // Stops the effect loop at once, while the board is still shrinking.
        this.StopCoroutine("GiftEvent");
        AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
    }
    
    /// <summary>
    /// Destroys the loaded item if there is one and clears the reference, so a missing item or a
    /// repeated call does nothing.
    /// </summary>
    void RewardItemRemove()
    {
        if(this.RewardItem != null) Destroy(this.RewardItem);
        this.RewardItem = null;   
    }
}
