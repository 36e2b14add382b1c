/*
 * Holds the game's save state as a lazily created singleton: plain int fields for settings,
 * records and event flags, plus a SecureData store for gold and the costume and collection
 * bitfields. Encode packs the secure store and a fixed set of fields into one JSON string, and
 * Parse reads it back key by key. SaveData writes that string to the signed-in cloud save or, when
 * not signed in, to PlayerPrefs under "Data"; LoadData reads only from PlayerPrefs. LoadComplete
 * becomes true after the first Parse, even when no saved data existed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GalsafenUtils;

public class DataManager : ScriptableObject
{
    bool _loadComplete = false;
    EGameType _gameType;

    // 보유   
    GalsafenUtils.SecureData _secureData = new GalsafenUtils.SecureData();

	int _intro;
    int _howtoplay;	
	int _maskNum;
	int _maxDistance;
	int _bReview;	
	int _recordCount;
	int _arcadCount;
	int _healthCount;
    // 게임 오버 전면 광고 및 이벤트 광고
    int _moreappsDDung;
    int _moreappsDUCK;
    int _moreappsOK;
    // 이벤트 
    int _eventshow;// 체크 유무 0: false , 1 true :
    /// <summary>
    /// EventManager writes this as the year, two-digit month and two-digit day concatenated into
    /// one int.
    /// </summary>
    int _eventclosetime; // 처음에 보여주고 다시 보지 않기를 체크 하면 날짜 저장해서 보여준다.

    int _xmasevent; // 메인 팝핀 GM 타입 데이터 증가 
    bool _ddungAd = false;

    /// <summary>
    /// This default of 60 applies until Parse finds a jumpforcelimite key.
    /// </summary>
    int _jumpforcelimite = 60;
    List<GameObject> _platformList = new List<GameObject>();
    string _lang = "english_";
    static DataManager _instance = null;

    /// <summary>
    /// Created on first access with ScriptableObject.CreateInstance and reused afterwards, so every
    /// caller shares this one object.
    /// </summary>
    public static DataManager SharedInstance // 싱글톤 
    {
        get
        {
            if (_instance == null)
            {
                _instance = CreateInstance<DataManager>();
            }
            return _instance;
        }
    }

    public bool LoadComplete
    {
        get { return _loadComplete; }
    }

    public EGameType GameType
    {
        get { return _gameType; }
        set { _gameType = value; }
    }
    /// <summary>
    /// Gold lives in the SecureData store under eGold, so it is saved inside the "sdata" blob
    /// rather than as a plain key.
    /// </summary>
    public int Gold
    {
        get { return _secureData.GetDataNum(SecureDataType.eGold); }
        set { _secureData.SetDataNum(SecureDataType.eGold, value); }
    }

    public int Intro
    {
        get { return _intro; }
        set { _intro = value; }
    }

    public int HowToPlay
    {
        get { return _howtoplay; }
        set { _howtoplay = value; }
    }

    public int MaskNum
    {
        get { return _maskNum; }
        set { _maskNum = value; }
    }

    public int MaxDistance
    {
        get { return _maxDistance; }
        set { _maxDistance = value; }
    }

    public int Review
    {
        get { return _bReview; }
        set { _bReview = value; }
    }

    public int _RecordPlayCount
    {
        get { return _recordCount; }
        set { _recordCount = value; }
    }
    public int _ArcadePlayCount
    {
        get { return _arcadCount; }
        set { _arcadCount = value; }
    }

    public int JumpForceLimite
    {
        get { return _jumpforcelimite; }
        set { _jumpforcelimite = value; }
    }
    public List<GameObject> PlatformList
    {
        get { return _platformList; }
        set { _platformList = value; }
    }

    public int HealthCount
    {
        get { return _healthCount; }
        set { _healthCount = value; }
    }

    /// <summary>
    /// Recomputed from the system language on every read; callers prepend the prefix to sprite
    /// names.
    /// </summary>
    public string Lang
    {
        get { return LangCheck(); }
    }

    Vector3 _playerPosition = Vector3.zero;
    public Vector3 PlayerPosition
    {
        get { return _playerPosition; }
        set { _playerPosition = value; }
    }
    
    public int MoreappsDDUNG
    {
        get { return _moreappsDDung; }
        set { _moreappsDDung = value; }
    }
    public int MoreappsDUCK
    {
        get { return _moreappsDUCK; }
        set { _moreappsDUCK = value; }
    }
    public int MoreappsOK
    {
        get { return _moreappsOK; }
        set { _moreappsOK = value; }
    }
    public int EventShow
    {
        get { return _eventshow; }
        set { _eventshow = value; }
    }
    public int EventCloseTime
    {
        get { return _eventclosetime; }
        set { _eventclosetime = value; }
    }

    public int XmasEvent
    {
        get { return _xmasevent; }
        set { _xmasevent = value; }
    }

    public bool _DDungAd
    {
        get { return _ddungAd; }
        set { _ddungAd = value; }
    }

    string LangCheck()
    {
        // Korean and any unlisted language return "english_".
        switch (Application.systemLanguage)
        {
            case SystemLanguage.English:
                return "english_";

            case SystemLanguage.Chinese:
                return "china_b_";

            case SystemLanguage.French:
                return "france_";

            case SystemLanguage.Indonesian:
                return "indonesia_";

            case SystemLanguage.Italian:
                return "italia_";

            case SystemLanguage.Korean:

                return "english_";

            case SystemLanguage.Japanese:
                return "japan_";

            case SystemLanguage.Russian:
                return "russia_";

            case SystemLanguage.Spanish:
                return "spain_";

            case SystemLanguage.Thai:
                return "thailand_";

            case SystemLanguage.Vietnamese:
                return "vietnam_";

            default:
                return "english_";
        }
    }

    /// <summary>
    /// Ownership of a costume is one bit of the eCloth int, e.g. index 3 tests mask 8.
    /// </summary>
    public bool GetCloth(int index)
    {
        int sum = _secureData.GetDataNum(SecureDataType.eCloth);
        return (sum & 1 << index) > 0;
    }

    /// <summary>
    /// Reads the int, sets or clears bit index &amp; 31, and writes it back; e.g. SetCloth(2, true)
    /// on a stored 1 yields 5. Callers must call SaveData separately.
    /// </summary>
    public void SetCloth(int index, bool state)
    {
        SecureDataType key = SecureDataType.eCloth;

        int sum = _secureData.GetDataNum(key);
        if(state)
        {
            sum |= 1 << (index & 31);
        }
        else
        {
            sum &= ~(1 << (index & 31));
        }

        _secureData.SetDataNum(key, sum);
    }

    /// <summary>
    /// Picks one of six chunk ints by index / 15, e.g. index 17 reads eChunk2; indices of 90 and up
    /// match no case, so sum stays 0 and the result is false.
    /// </summary>
    public bool GetCollection(int index)
    {
        int sum = 0;
        switch(index / 15)
        {
            case 0:
                sum = _secureData.GetDataNum(SecureDataType.eChunk1);
                break;
            case 1:
                sum = _secureData.GetDataNum(SecureDataType.eChunk2);
                break;
            case 2:
                sum = _secureData.GetDataNum(SecureDataType.eChunk3);
                break;
            case 3:
                sum = _secureData.GetDataNum(SecureDataType.eChunk4);
                break;
            case 4:
                sum = _secureData.GetDataNum(SecureDataType.eChunk5);
                break;
            case 5:
                sum = _secureData.GetDataNum(SecureDataType.eChunk6);
                break;
        }

        // The bit comes from the full index, matching SetCollection, so index 17 tests 1 << 17
        // within eChunk2.
        return (sum & 1 << index) != 0;
    }

    /// <summary>
    /// Chooses the chunk the same way as GetCollection; indices outside the six chunks return
    /// without writing anything.
    /// </summary>
    public void SetCollection(int index, bool state)
    {
        SecureDataType key = SecureDataType.eSecureDataSize;
        switch(index / 15)
        {
            case 0:
                key = SecureDataType.eChunk1;
                break;
            case 1:
                key = SecureDataType.eChunk2;
                break;
            case 2:
                key = SecureDataType.eChunk3;
                break;
            case 3:
                key = SecureDataType.eChunk4;
                break;
            case 4:
                key = SecureDataType.eChunk5;
                break;
            case 5:
                key = SecureDataType.eChunk6;
                break;
            default:
                return;
        }

        int sum = _secureData.GetDataNum(key);
        if(state)
        {
            sum |= 1 << (index & 31);
        }
        else
        {
            sum &= ~(1 << (index & 31));
        }

        _secureData.SetDataNum(key, sum);
    }

    /// <summary>
    /// A missing key yields an empty string, which Parse treats as no data.
    /// </summary>
    public void LoadData()
    {
        string data = PlayerPrefs.GetString("Data", string.Empty);
        Parse(data);
    }

    /// <summary>
    /// When the user is signed in, the encoded string and the time elapsed since DateTime.MinValue
    /// go to GoogleManager, and PlayerPrefs is not written.
    /// </summary>
    public void SaveData()
    {
        if (Social.localUser.authenticated == true) // 구글에 로그인 되어 있으면 구글에 저장한다.
        {
            GoogleManager.SharedInstance.SaveGame(Encode(), (System.DateTime.Now - System.DateTime.MinValue)); 
        }
        else
            PlayerPrefs.SetString("Data", Encode());
    }

    /// <summary>
    /// data를 Json형식의 문자열로 변환한다.
    /// </summary>
    public string Encode()
    {
        // Keys here must match those Parse looks up. HealthCount, the play counts, game type,
        // player position, platform list and the ad flag are not written.
        Hashtable Data = new Hashtable();
        Data.Add("sdata", _secureData.Encode());
        // 보안이 필요한 데이터 , 골드 ...
        Data.Add("intro", _intro);
        Data.Add("howtoplay", _howtoplay);
        Data.Add("masknum", this._maskNum);
        Data.Add("maxdistance", this._maxDistance);
        Data.Add("review", this._bReview);
        Data.Add("jumpforcelimite", this._jumpforcelimite);
        Data.Add("moreappsDDung", _moreappsDDung);
        Data.Add("moreappsOK", _moreappsOK);
        Data.Add("eventshow", _eventshow);
        Data.Add("eventclosetime", _eventclosetime);

        Data.Add("moreappsDUCK", _moreappsDUCK);
        Data.Add("xmasevent", _xmasevent);

        return JSON.JsonEncode(Data);
    }

    /// <summary>
    /// Json형식의 문자열을 Hashtable형식으로 변환한다.
    /// </summary>
    /// <param name="data"></param>
    public void Parse(string data)
    {
        // An empty string skips decoding and leaves the current values in place.
        if (data != string.Empty) // 데이터가 있으면
        {
            Hashtable hashtable = JSON.JsonDecode(data) as Hashtable;
            // Each key is optional; a missing key keeps the field's current value, so a string
            // lacking some keys still loads the rest.
            if (hashtable["sdata"] != null)
            {
                string encoded = hashtable["sdata"].ToString();
                // Gold and the bitfields are restored through SecureData's own format.
                _secureData.Parse(encoded);
            }
		
            if (hashtable["intro"] != null)
            {
                this._intro = System.Convert.ToInt32(hashtable["intro"]);
            }
            if (hashtable["howtoplay"] != null)
            {
                this._howtoplay = System.Convert.ToInt32(hashtable["howtoplay"]);
            }
            if (hashtable["masknum"] != null)
            {
                this._maskNum = System.Convert.ToInt32(hashtable["masknum"]);
            }
            if (hashtable["maxdistance"] != null)
            {
                this._maxDistance = System.Convert.ToInt32(hashtable["maxdistance"]);
            }
            if (hashtable["review"] != null)
            {
                this._bReview = System.Convert.ToInt32(hashtable["review"]);
            }
            if (hashtable["jumpforcelimite"] != null)
            {
                this._jumpforcelimite = System.Convert.ToInt32(hashtable["jumpforcelimite"]);
            }
            if (hashtable["moreappsDDung"] != null)
            {
                this._moreappsDDung = System.Convert.ToInt32(hashtable["moreappsDDung"]);
            }
            if (hashtable["moreappsDUCK"] != null)
            {
                this._moreappsDUCK = System.Convert.ToInt32(hashtable["moreappsDUCK"]);
            }
            if (hashtable["moreappsOK"] != null)
            {
                this._moreappsOK = System.Convert.ToInt32(hashtable["moreappsOK"]);
            }
            if (hashtable["eventshow"] != null)
            {
                _eventshow = System.Convert.ToInt32(hashtable["eventshow"]);
            }
            if (hashtable["eventclosetime"] != null)
            {
                _eventclosetime = System.Convert.ToInt32(hashtable["eventclosetime"]);
            }

            if (hashtable["xmasevent"] != null)
            {
                _xmasevent = System.Convert.ToInt32(hashtable["xmasevent"]);
            }

        }

        // Set even when nothing was parsed, so LoadComplete means only that a load was attempted.
        _loadComplete = true;
    }

}
