/*
 * Runs a pop-up gold shop that pauses the game while it is shown. Awake caches the panel, its
 * White backdrop and the GlobalDDUNG button, registers itself with MINIGAME_JUMP_MANAGER and
 * subscribes InappSuccess to the billing plugin's purchase-succeeded event. GoldOpen decides
 * whether the watch-an-ad offer is shown, sets Time.timeScale to 0 and scales the panel in.
 * GoldClose scales it out and restores timeScale 1 once that tween ends. Purchases start in
 * BuyGold and NoAdmob, and coins are granted by InappSuccess or, after a rewarded ad, by
 * OnFinishAd.
 */
using UnityEngine;
using System;
using GalsafenUtils;

public class BuyGoldManager : MonoBehaviour
{
    public GameObject MainObject;
    
    public GameObject White;

    /// <summary>
    /// Guards GoldOpen against re-entry. It is set when the panel opens and cleared only inside
    /// GoldClose's completion callback, so it stays true during the closing tween.
    /// </summary>
    private bool _GoldOpen;
    public bool IsOpen { get { return this._GoldOpen; } }
    
    private GameObject GlobalDDUNG;

    private void Awake()
    {
        MainObject = this.transform.FindChild("MainObject").gameObject;
        GlobalDDUNG = this.MainObject.transform.FindChild("Button").gameObject;
        White = this.transform.FindChild("White").gameObject;

        MINIGAME_JUMP_MANAGER.inst._BuyGoldManager = this;
        // Every purchase-succeeded event raised after this point runs InappSuccess, whichever
        // product was bought, because the handler does not check a product id.
        GoogleIAB.purchaseSucceededEvent += InappSuccess;
        
        // A stored "noad" value of 1 hides the NoAd purchase button. A missing key counts as 0 and
        // leaves the button shown.
        if(PlayerPrefs.GetInt("noad",0) == 1)
        {
            this.MainObject.transform.FindChild("NoAd").gameObject.SetActive(false);
        }
        
        // The null check lets panels without a FreeGold child skip this step. When the child
        // exists it is shown with a 50% chance: Range(0,100) returns 0–99, and 0–49 pass.
        if(this.transform.FindChild("MainObject/FreeGold") != null)
        {
            if(UnityEngine.Random.Range(0,100) < 50)
            {
                this.transform.FindChild("MainObject/FreeGold").gameObject.SetActive(true);        
            }
        }

        // Any nonzero MoreappsDDUNG hides the GlobalDDUNG button. GoldOpen repeats the same check
        // each time the panel opens.
        if(DataManager.SharedInstance.MoreappsDDUNG != 0)
        {
            GlobalDDUNG.SetActive(false);        
        }
        this.LangChange();
    }

    /// <summary>
    /// Switches three label sprites to the current language by prefixing each sprite name with
    /// DataManager's Lang, so a Lang of "en" looks up "enbuy_gold". Each FindChild path must exist,
    /// or the GetComponent call on null throws.
    /// </summary>
    void LangChange()
    {
        string Lang = DataManager.SharedInstance.Lang;
        tk2dSprite kLangImg = this.transform.FindChild("MainObject/Title/ImgText").GetComponent<tk2dSprite>();
        kLangImg.spriteId = kLangImg.GetSpriteIdByName(Lang + "buy_gold");
        
        tk2dSprite kLangImg1 = this.transform.FindChild("MainObject/FreeGold/Main/Frame/ImgText").GetComponent<tk2dSprite>();
        kLangImg1.spriteId = kLangImg1.GetSpriteIdByName(Lang + "free_gold");
        
        tk2dSprite kLangImg2 = this.transform.FindChild("MainObject/EXIT/TEXT").GetComponent<tk2dSprite>();
        kLangImg2.spriteId = kLangImg2.GetSpriteIdByName(Lang + "exit_b");
    }

    public void GoldClose()
    {
        // setUseEstimatedTime lets the tween advance while timeScale is 0, as GoldOpen left it.
        // Without it the panel would never shrink and the completion callback would never run.
        var kLt = LeanTween.scale(this.MainObject, Vector3.zero, 0.3f);
        kLt.setEase(LeanTweenType.easeInBack);
        kLt.setUseEstimatedTime(true);
        // Hiding the panel, clearing the open flag and restoring timeScale all wait for the tween
        // to finish, so the game stays paused during the 0.3 s close animation.
        kLt.onComplete += () =>
        {
            this.White.SetActive(false);
            this.MainObject.SetActive(false);
            _GoldOpen = false;
            UnityEngine.Time.timeScale = 1f;
        };

        AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
    }

    public void GoldOpen()
    {
        // Returns early while the panel is open, so repeated calls cannot restart the tween or
        // re-roll the free gold offer.
        if(this._GoldOpen) return;
        
        if(DataManager.SharedInstance.MoreappsDDUNG != 0)
        {
            GlobalDDUNG.SetActive(false);        
        }

        // This roll overrides the one made in Awake. When FreeGold is shown, NoAd drops to local y
        // -1 beneath it; when FreeGold is hidden, NoAd takes the upper slot at y 3.5. Without ads,
        // only the hidden layout is used.
        if(AdHelper.CheckEnableAd())
        {
            int kAdPer = UnityEngine.Random.Range(0, 10);
            if (kAdPer < 3) // 30% view ad for free gold
            {
                this.transform.FindChild("MainObject/FreeGold").gameObject.SetActive(true);
                this.transform.FindChild("MainObject/NoAd").localPosition = new Vector3(0, -1, -1);                         
            }
            else
            {
                this.transform.FindChild("MainObject/FreeGold").gameObject.SetActive(false);
                this.transform.FindChild("MainObject/NoAd").localPosition = new Vector3(0, 3.5f, -1);                     
            }
                           
        }
        else
        {
            this.transform.FindChild("MainObject/FreeGold").gameObject.SetActive(false);
            this.transform.FindChild("MainObject/NoAd").localPosition = new Vector3(0, 3.5f, -1);            
        }
          
        // Freezes scaled time while the panel is up. Only GoldClose's callback sets it back to 1.
        UnityEngine.Time.timeScale = 0f;   
          
        this._GoldOpen = true;
        AudioManager.inst.AudioPlay(AudioManager.SoundEff._ShopBuildingClip);

        // Starting from zero scale makes the panel grow in over 0.3 s with an overshoot. Estimated
        // time again keeps the tween running at timeScale 0.
        this.MainObject.transform.localScale = Vector3.zero;
        this.MainObject.SetActive(true);
        this.White.SetActive(true);

        LeanTween.scale(this.MainObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true);
    }
    
    void BuyGold()
    {
        // Only starts the purchase. The 2000 coins arrive later, through InappSuccess, when the
        // billing plugin reports success.
        GoogleIAB.purchaseProduct("com.zenlalix.jumpy_1");
        AudioManager.inst.AudioPlay(AudioManager.SoundEff._CoinClip);
        AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
    }
    
    public void InappSuccess()
    {
        // The first check avoids a null reference when the NoAd child is absent. Only an active
        // NoAd button is hidden.
        if(this.transform.FindChild("MainObject/NoAd") != null &&
           this.transform.FindChild("MainObject/NoAd").gameObject.activeSelf)
        {
            this.transform.FindChild("MainObject/NoAd").gameObject.SetActive(false);        
        }
        
        // Adds 2000 coins through the game manager, then triggers its coin movement effect from
        // the panel's position.
        MINIGAME_JUMP_MANAGER.inst.CoinChange(2000);
        MINIGAME_JUMP_MANAGER.inst.CoinMoveEvent(MainObject.transform.position.pZ(-5f), 0, 1);

        MonoSingleton<GoogleAnalyticsManager>.inst.LogEvent("INAPP", "GOLD 2000");
    }
    
    /// <summary>
    /// Starts the rewarded ad with OnFinishAd as its callback and sets OptionManager's _AdPause
    /// flag. FreeGold is hidden at once and NoAd moves to its world position, so the offer is gone
    /// while the ad runs.
    /// </summary>
    void FreeGold()
    {        
        AdHelper.Show(OnFinishAd) ;
        OptionManager.inst._AdPause = true;
        this.transform.FindChild("MainObject/FreeGold").gameObject.SetActive(false);
        this.transform.FindChild("MainObject/NoAd").position= this.transform.FindChild("MainObject/FreeGold").position;       
        AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
    }
    
    /// <summary>
    /// Starts the no-ad purchase. NoAd is hidden later by InappSuccess; the "noad" preference read
    /// in Awake is not written here.
    /// </summary>
    void NoAdmob()
    {
        GoogleIAB.purchaseProduct("com.zenlalix.jumpy_0");
        AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);

        MonoSingleton<GoogleAnalyticsManager>.inst.LogEvent("INAPP", "NoAd");
    }

    /// <summary>
    /// A successful ad grants 10 coins and repeats FreeGold's hide-and-move so the layout matches.
    /// An unsuccessful result only logs and grants nothing.
    /// </summary>
    void OnFinishAd(bool bSuccess)
    {
        if (bSuccess)
        {                  
            MINIGAME_JUMP_MANAGER.inst.CoinChange(10);
            MINIGAME_JUMP_MANAGER.inst.CoinMoveEvent(MainObject.transform.position.pZ(-10f), 0.3f, 10);            
            this.transform.FindChild("MainObject/FreeGold").gameObject.SetActive(false);
            this.transform.FindChild("MainObject/NoAd").position= this.transform.FindChild("MainObject/FreeGold").position;                 
            
            MonoSingleton<GoogleAnalyticsManager>.inst.LogEvent("FREE_GOLD", "FinishAD");
        }
        else
        {
            Debug.Log("False");
        }  
    }
    
    void DDUNGLINK()
    {
        OptionManager.inst.MoreAppsButtonClick();                    
    }

    /// <summary>
    /// Hides GlobalDDUNG unconditionally, unlike Awake and GoldOpen, which check MoreappsDDUNG
    /// first.
    /// </summary>
    public void DisableDDUNG()
    {
        GlobalDDUNG.SetActive(false);    
    }
}
