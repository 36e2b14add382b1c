/*
 * Wires three buttons on a menu board and runs two endless blinking sequences over groups of LED
 * objects. Start calls Init first, which caches the buttons and fills the LED arrays from the
 * scene. It then calls lightEvent, which starts both coroutines by name. The coroutines index the
 * arrays, so Init must run before them. The costume button opens the costume board through the
 * game manager, the house button changes scene, and the third button opens an external URL.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ClothManager : MonoBehaviour
{
    private GameObject ClothObject;
    private GameObject HouseObject;
    private GameObject FaceBookObject;
    
    private tk2dUIItem ClothButton;
    private tk2dUIItem HouseButton;
    private tk2dUIItem FaceBookButton;

    bool _bFirst;

    /// <summary>
    /// The array sizes fix how many children Init reads: Top must have at least 11 children and
    /// Bottom at least 50, or GetChild throws.
    /// </summary>
    private GameObject[] LEDOFF_TOP = new GameObject[11];
    private GameObject[] LEDOFF_DOWN = new GameObject[50];

    private void Init()
    {
        this.ClothObject = this.transform.FindChild("Cloth").gameObject;
        this.ClothButton = this.ClothObject.GetComponent<tk2dUIItem>();
        this.ClothButton.OnClick += ClothOpen;

        this.HouseObject = this.transform.FindChild("HOUSE").gameObject;
        this.HouseButton = this.HouseObject.GetComponent<tk2dUIItem>();
        this.HouseButton.OnClick += HouseOpen;
        
        this.FaceBookObject = this.transform.FindChild("FaceBook").gameObject;
        this.FaceBookButton = this.FaceBookObject.GetComponent<tk2dUIItem>();
        this.FaceBookButton.OnClick += FaceBookOpen;
        
        Transform LEDGroup = this.transform.FindChild("Panel/LEDOFF");
        for (int i = 0; i < LEDOFF_TOP.Length; i++)
        {
            LEDOFF_TOP[i] = LEDGroup.FindChild("Top").GetChild(i).gameObject;
        } 
        
        for (int i = 0; i < LEDOFF_DOWN.Length; i++)
        {
            LEDOFF_DOWN[i] = LEDGroup.FindChild("Bottom").GetChild(i).gameObject;
        }
    }

    private void Start()
    {
        Init();
        lightEvent();
    }
    
    void ClothOpen()
    {
        AudioManager.inst.AudioPlay(AudioManager.SoundEff._ShopBuildingClip);
        MINIGAME_JUMP_MANAGER.inst._CostumeManager.CostumeBoardOn();
    }

    /// <summary>
    /// Both coroutines are started by name, so StopCoroutine with the same name can halt them.
    /// Otherwise they run until the GameObject is deactivated or destroyed.
    /// </summary>
    void lightEvent()
    {
        StartCoroutine("LED_TOP_Action");
        StartCoroutine("LED_DOWN_Action");        
    }
    
    /// <summary>
    /// Hides the 11 top objects one by one, 0.2 s apart (about 2.2 s), then pauses 0.2 s. After
    /// that it loops forever: all shown for 0.5 s, then all hidden for 1.5 s, a 2 s cycle.
    /// </summary>
    IEnumerator LED_TOP_Action()
    {
        for (int i = 0; i < LEDOFF_TOP.Length; i++)
        {
            LEDOFF_TOP[i].SetActive(false);
            yield return new WaitForSeconds(0.2f);
        } 
        yield return new WaitForSeconds(0.2f);
        while (true)
        {      
            for (int i = 0; i < LEDOFF_TOP.Length; i++)
            {
                LEDOFF_TOP[i].SetActive(true);
            }
            yield return new WaitForSeconds(0.5f);
            for (int i = 0; i < LEDOFF_TOP.Length; i++)
            {
                LEDOFF_TOP[i].SetActive(false);
            }
            yield return new WaitForSeconds(1.5f);
        }        
    }
    
    /// <summary>
    /// Same pattern for the 50 bottom objects, but faster. The hide sweep takes 50 × 0.05 = 2.5 s,
    /// then the loop shows them for 0.2 s and hides them for 0.3 s, a 0.5 s cycle.
    /// </summary>
    IEnumerator LED_DOWN_Action()
    {
        for (int i = 0; i < LEDOFF_DOWN.Length; i++)
        {
            LEDOFF_DOWN[i].SetActive(false);
            yield return new WaitForSeconds(0.05f);
        } 
        yield return new WaitForSeconds(0.2f);
        while (true)
        {      
            for (int i = 0; i < LEDOFF_DOWN.Length; i++)
            {
                LEDOFF_DOWN[i].SetActive(true);
            }
            yield return new WaitForSeconds(0.2f);
            for (int i = 0; i < LEDOFF_DOWN.Length; i++)
            {
                LEDOFF_DOWN[i].SetActive(false);
            }
            yield return new WaitForSeconds(0.3f);
        }        
    }
    
    void HouseOpen()
    {
        AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
        OptionManager.inst.SceneChange("HOUSE");
    }
    
    void FaceBookOpen()
    {
        AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
        Application.OpenURL("https://social.example/gamepage/");
    }
}
