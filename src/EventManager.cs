/*
 * Shows an event popup on start unless the player chose to hide it today. Init loads the saved
 * EventShow flag and localizes the popup sprites. It clears that flag when the saved close date is
 * earlier than today, so the hide choice lasts one day. The checkbox toggles _bDontShow, and
 * EventClose persists the flag and today's date once the close tween finishes.
 */
using UnityEngine;
using System;
using GalsafenUtils;

public class EventManager : MonoBehaviour
{
    GameObject _MainObject;
    GameObject _Black;
    tk2dSprite _MainText;
    tk2dSprite _DontShow;

    GameObject _Checking; // 버튼을 누르면 체크 
    bool _bDontShow;
    bool _isOpen;

    public bool IsOpen
    {
        get { return _isOpen; }
    }

    void Init()
    {
        // Any non-zero saved EventShow means the player checked the hide box.
        _bDontShow = DataManager.SharedInstance.EventShow == 0 ? false : true;

        _MainObject = transform.FindChild("MainObject").gameObject;
        _Black = transform.FindChild("Black").gameObject; // 블랙은 터치가 되는 범위를 결정하는 객체라고 보면 된다.

        _MainText = _MainObject.transform.FindChild("LangText").GetComponent<tk2dSprite>();
        _DontShow = _MainObject.transform.FindChild("CheckFrame/DayDontShow").GetComponent<tk2dSprite>();
        _Checking = _MainObject.transform.FindChild("CheckFrame/Checking").gameObject;

        // 변경
        switch (Application.systemLanguage)
        {
            case SystemLanguage.English: // 영어 
                _MainText.spriteId = _MainText.GetSpriteIdByName("event-eng");
                _DontShow.spriteId = _DontShow.GetSpriteIdByName("no002-eng");
                break;

            case SystemLanguage.Chinese: // 중국어
                _MainText.spriteId = _MainText.GetSpriteIdByName("event-china");
                _DontShow.spriteId = _DontShow.GetSpriteIdByName("no002-china");
                break;

            case SystemLanguage.Japanese: // 일본어 
                _MainText.spriteId = _MainText.GetSpriteIdByName("event-jpn");
                _DontShow.spriteId = _DontShow.GetSpriteIdByName("no002-jpn");
                break;

            case SystemLanguage.Korean: // 한국어 

                _MainText.spriteId = _MainText.GetSpriteIdByName("event-kor");
                _DontShow.spriteId = _DontShow.GetSpriteIdByName("no002");
                break;

            default: // 그외 영어로 
                _MainText.spriteId = _MainText.GetSpriteIdByName("event-eng");
                _DontShow.spriteId = _DontShow.GetSpriteIdByName("no002-eng");
                break;
        }

        DateTime pressTime = System.DateTime.Now;
        // Builds a year-month-day digit string with zero-padded month and day, e.g. month 3 and
        // day 7 become "03" and "07", so dates compare correctly as integers.
        string pressDate = string.Format("{0}{1:00}{2:00}", pressTime.Year, pressTime.Month, pressTime.Day);
        int LastDay = DataManager.SharedInstance.EventCloseTime;

        // A close date from any earlier day, including a saved 0, expires the hide choice; only a
        // close recorded today keeps it.
        if (LastDay < Convert.ToInt32(pressDate))
        {
            _bDontShow = false;
        }
        // The popup opens only inside the calendar window coded here, and only when it is not
        // hidden.
        if (pressTime.Year == 2016 && (pressTime.Month == 1 || pressTime.Month == 2) || pressTime.Year == 2015 && pressTime.Month == 12)
        {
            if (!_bDontShow)
                EventBoardOn();
        }
    }


    /// <summary>
    /// Guarded again so other callers also respect the hide choice; the grow tween uses estimated
    /// time, so it animates even if the game is paused.
    /// </summary>
    void EventBoardOn()
    {
        if (_bDontShow)// 오늘 하루 보지 않음
            return;

        _isOpen = true;

        this._MainObject.transform.localScale = Vector3.zero.sZ(1f);
        this._MainObject.SetActive(true);
        this._Black.SetActive(true);

        LeanTween.scale(_MainObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true);
    }

    void Start()
    {
        Init();
    }

    /// <summary>
    /// The shrink tween also uses estimated time, and all state changes wait for it to complete.
    /// </summary>
    public void EventClose()
    {
        AudioManager.inst.LoopAudioStop(); // 제자리
        
        LTDescr ld = LeanTween.scale(_MainObject, Vector3.zero.sZ(1f), 0.3f);
        ld.setEase(LeanTweenType.easeInBack);
        ld.setUseEstimatedTime(true);
        ld.onComplete += () =>
        {
            this._Black.SetActive(false);
            this._MainObject.SetActive(false);
            _isOpen = false;

            // 여기 아래 에서  체크 이면 1 리턴 체크 하지 않으면 0리턴  
            if (!_bDontShow)
                DataManager.SharedInstance.EventShow = 0;
            else
                DataManager.SharedInstance.EventShow = 1;

            // 체크 했을 때 누른 날짜를 기억해둔다.
            DateTime pressTime = System.DateTime.Now;
            string pressDate = string.Format("{0}{1:00}{2:00}", pressTime.Year, pressTime.Month, pressTime.Day);

            // Today's date is stored whether or not the box was checked; Init uses it only when
            // EventShow is non-zero.
            DataManager.SharedInstance.EventCloseTime = Convert.ToInt32(pressDate);
            DataManager.SharedInstance.SaveData();


            AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
        };
    }


    /// <summary>
    /// Toggles the checkbox image and _bDontShow together, keeping the visible state in step with
    /// the flag that EventClose saves.
    /// </summary>
    void CheckingClick()
    {
        AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);

        if (!_Checking.activeSelf)
        {
            _Checking.SetActive(true);
            this._bDontShow = true;
            return;
        }

        _Checking.SetActive(false);
        this._bDontShow = false;
    }
}
