/*
 * Captures the main camera into a PNG and a preview sprite, shows that preview in a panel that
 * scales open and closed, and runs a Facebook share chain from it. The chain runs in this order:
 * ensure the publish_actions permission, upload the PNG to me/photos, ask the Graph API for the
 * uploaded photo's source URL, then share a link with that picture. ScreenShotSave must run before
 * a share, because the upload reads the shared bytes field it fills. ShareButton turns the loading
 * overlay on, and each failure path closes it. A successful share closes the panel and rewards 10
 * coins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook;
using Facebook.Unity;
using System.IO;
using System.Linq;

public class ScreenShotManager : MonoBehaviour
{
    /// <summary>
    /// Set only by TakeHiResShot; the capture size comes from resWidth and resHeight.
    /// </summary>
    bool takeHiResShot;
    /// <summary>
    /// Starting values only; Awake replaces both with the current screen size.
    /// </summary>
    int resWidth = 768;
    int resHeight = 1024;
    

    GameObject MainObject;
    GameObject WhiteObject;
	SpriteRenderer Album;
	Camera _mainCamera;

    /// <summary>
    /// PNG data of the last capture; TakeScreenshot uploads whatever is here when it runs.
    /// </summary>
    byte[] bytes;
	bool _screenshotopen = false;

    public bool IsOpen
    {
        get {
            return _screenshotopen;
        }
    }

    /// <summary>
    /// Builds a timestamped path under Application.dataPath; for example, 768 and 1024 give a file
    /// named screen_768x1024_ followed by the time stamp.
    /// </summary>
    public static string ScreenShotName(int width, int height) {
		return string.Format("{0}/screen_{1}x{2}_{3}.png", 
		                     Application.dataPath, width, height, 
		                     System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
	}

	void Awake()
	{
		// Children are looked up by name, so renaming MainObject, White or Album in the scene
		// breaks Awake.
		MainObject = transform.FindChild("MainObject").gameObject;
		WhiteObject = transform.FindChild("White").gameObject;
		Album = MainObject.transform.FindChild("Album").GetComponent<SpriteRenderer>();

		// The capture matches the screen resolution at Awake time.
		resWidth = Screen.width;
		resHeight = Screen.height;

		_mainCamera = Camera.main;

		// Sprite text is localised once here; a later language change needs another call.
		LangChange();
	}

	/// <summary>
	/// Clears the open flag at once, but hides the panel only when the 0.3 second shrink tween
	/// completes.
	/// </summary>
	public void ShareClose() {

        _screenshotopen = false;

		MonoSingleton<AudioManager>.inst.LoopAudioStop ();

		LTDescr ltd = LeanTween.scale (MainObject, Vector3.zero, 0.3f);
		ltd.setEase (LeanTweenType.easeInBack);
		// Deactivation waits for the tween so the easeInBack shrink stays visible; the loading
		// overlay is closed at the same moment.
		ltd.onComplete += () => {
			WhiteObject.SetActive (false);
			MainObject.SetActive (false);

			MonoSingleton<OptionManager>.inst.LoadingClose ();
		};

		MonoSingleton<AudioManager>.inst.AudioPlay (AudioManager.SoundEff._ClickClip);
	}

    /// <summary>
    /// Renders the main camera into a temporary render texture instead of reading the screen, then
    /// builds both the PNG bytes and the preview sprite from it.
    /// </summary>
    public void ScreenShotSave()
    {   
        
		RenderTexture rt = new RenderTexture (resWidth, resHeight, 24);
		_mainCamera.targetTexture = rt;
		Texture2D screenShot = new Texture2D (resWidth, resHeight, TextureFormat.RGB24, false);
		_mainCamera.Render ();
		RenderTexture.active = rt;
		screenShot.ReadPixels (new Rect (0, 0, resWidth, resHeight), 0, 0);
		// The camera target and the active render texture are both cleared again; otherwise later
		// frames would keep rendering into the destroyed texture.
		_mainCamera.targetTexture = null;
		RenderTexture.active = null;
		Destroy (rt);

		bytes = screenShot.EncodeToPNG ();
		screenShot.Apply ();
		// The sprite covers the whole texture with a centred pivot (0.5, 0.5).
		Album.sprite = Sprite.Create (screenShot, new Rect (0, 0, resWidth, resHeight), Vector2.one * 0.5f);
    }

	public void ShareOpen() {

        _screenshotopen = true;

		MonoSingleton<AudioManager>.inst.AudioPlay (AudioManager.SoundEff._Jump00Clip);

		// The preview is shown at 0.35 of its full size, since it is as large as the screen.
		Album.transform.localScale = Vector3.one * 0.35f;

		// The panel starts at zero scale and tweens to full size over 0.3 seconds; easeOutBack
		// gives a slight overshoot.
		MainObject.transform.localScale = Vector3.zero;
		MainObject.SetActive (true);

		WhiteObject.SetActive (true);
		LeanTween.scale (MainObject, Vector3.one, 0.3f).setEase (LeanTweenType.easeOutBack);
	}

    public void TakeHiResShot()
    {
        takeHiResShot = true;

    }

	/// <summary>
	/// Sprite names are the language prefix followed by a fixed key; for example, a prefix of "en"
	/// selects "enshare".
	/// </summary>
	void LangChange() {
		string lang = DataManager.SharedInstance.Lang;

		tk2dSprite Title = MainObject.transform.FindChild ("Title/ImgText").GetComponent<tk2dSprite> ();
		tk2dSprite Exit = MainObject.transform.FindChild ("EXIT/ImgText").GetComponent<tk2dSprite> ();
		tk2dSprite Share = MainObject.transform.FindChild("Share/ImgText").GetComponent<tk2dSprite> ();
	

		Title.spriteId = Title.GetSpriteIdByName (string.Format ("{0}share_to_facebook", lang));
		Exit.spriteId = Exit.GetSpriteIdByName(string.Format("{0}exit_b", lang));
		Share.spriteId = Share.GetSpriteIdByName(string.Format("{0}share", lang));
	}

    /// <summary>
    /// Shows the loading overlay and takes one of three paths. Without a login, it logs in with
    /// publish_actions. With a login that already has the permission, it uploads. Otherwise it asks
    /// for the permission again.
    /// </summary>
    void ShareButton() {

		MonoSingleton<OptionManager>.inst.LoadingOn ();
		MonoSingleton<AudioManager>.inst.AudioPlay (AudioManager.SoundEff._ClickClip);

        if(!FB.IsLoggedIn)
        {

			FB.LogInWithPublishPermissions(new List<string> { "publish_actions" }, LoginCallback);
        }
	    else
	    {    
            
            if(AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
            {
                StartCoroutine(TakeScreenshot());
            }
            else{
				FB.LogInWithPublishPermissions(new List<string> { "publish_actions" },CompleteGetPublishPermission);
            }
	        
	    }
            
    }

	/// <summary>
	/// Null or error results close the overlay and stop; any other result goes straight to the
	/// upload without checking the permission again.
	/// </summary>
	void CompleteGetPublishPermission(IResult result) {
		if (result == null)
		{
			Debug.Log("result is null");

			MonoSingleton<OptionManager>.inst.LoadingClose ();
			return;
		}
		if (!string.IsNullOrEmpty(result.Error))
		{
			Debug.Log(result.Error);

			MonoSingleton<OptionManager>.inst.LoadingClose ();
			return;
		}
		StartCoroutine(TakeScreenshot());
	}

    /// <summary>
    /// The checks run in order null, cancelled, error, raw result; only a non-empty raw result goes
    /// on, and it checks the permission before uploading.
    /// </summary>
    void LoginCallback(ILoginResult result)
    {
        if (result == null)
        {
            Debug.Log("Result is null");

			MonoSingleton<OptionManager>.inst.LoadingClose ();
        }
        else if (result.Cancelled)
        {
            Debug.Log("User Cancel");

			MonoSingleton<OptionManager>.inst.LoadingClose ();
        }
        else if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log(result.Error);

			MonoSingleton<OptionManager>.inst.LoadingClose ();
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log(result.RawResult);
            // make FEED
            if (AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
            {
                StartCoroutine(TakeScreenshot());
                
            }
            else
            {
                FB.LogInWithPublishPermissions(new List<string> { "publish_actions" },CompleteGetPublishPermission);
            }

            
        }

    }

    /// <summary>
    /// On success, the raw JSON holds the new photo's id, which is needed to ask for its picture
    /// URL.
    /// </summary>
    void UploadScreenshotCallback(IGraphResult result)
    {
        Debug.Log("result : " + result);
        if (result == null)
        {
            Debug.Log("Result is null");

			MonoSingleton<OptionManager>.inst.LoadingClose ();
        }
        else if (result.Cancelled)
        {
            Debug.Log("User Cancel");

			MonoSingleton<OptionManager>.inst.LoadingClose ();
        }
        else if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log(result.Error);

			MonoSingleton<OptionManager>.inst.LoadingClose ();
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log(result.RawResult);
            Hashtable resultHash = GalsafenUtils.JSON.JsonDecode(result.RawResult) as Hashtable;
            if (resultHash["id"] != null)
            {
                string pictureId = resultHash["id"].ToString();

                // one more Call for take picture URL
                GetPictureLink(pictureId);
            }
        }


    }

    /// <summary>
    /// Waits for the end of the frame, then posts the stored PNG as a multipart form. For example,
    /// a record distance of 152 gives the message "New Record  152 M".
    /// </summary>
    IEnumerator TakeScreenshot()
    {
        yield return new WaitForEndOfFrame();
        
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddBinaryData("image", bytes);
        wwwForm.AddField("message", string.Format("New Record  {0} M", MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.RecordDistance));

        FB.API("me/photos", HttpMethod.POST, UploadScreenshotCallback, wwwForm);
    }

    void GetPictureLink(string pictureId)
    {
        // Asks only for the source field of the photo object, which holds its image URL.
        FB.API(string.Format("{0}?fields=source", pictureId), HttpMethod.GET, GetPictureLinkCallback);
    }

    void GetPictureLinkCallback(IResult result)
    {
        Debug.Log(result);

		// The overlay is closed first, then turned on again right after the share starts, so it
		// stays up until FeedCallback.
		MonoSingleton<OptionManager>.inst.LoadingClose ();

        if (result == null)
        {
            Debug.Log("Result is null");

			MonoSingleton<OptionManager>.inst.LoadingClose ();
        }
        else if (result.Cancelled)
        {
            Debug.Log("User Cancel");
	
			MonoSingleton<OptionManager>.inst.LoadingClose ();
        }
        else if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log(result.Error);

			MonoSingleton<OptionManager>.inst.LoadingClose ();
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log(result.RawResult);

            Hashtable resultHash = GalsafenUtils.JSON.JsonDecode(result.RawResult) as Hashtable;
            if (resultHash["source"]!=null) {
                string pictureUrl = resultHash["source"].ToString();
                FeedWithPicture(pictureUrl);

				MonoSingleton<OptionManager>.inst.LoadingOn ();
            }
        }
    }

    /// <summary>
    /// The title follows the device language; English and any language not listed get the same
    /// default title.
    /// </summary>
    void FeedWithPicture(string pictureURL) {

		string title = "JUMPY-THIEF";

		switch (Application.systemLanguage) {
		case SystemLanguage.English:
			title = "JUMPY-THIEF";
			break;
		case SystemLanguage.Chinese:
			title = "跳躍小偷";
			break;			
		case SystemLanguage.Korean:
			title = "야근탈출-JUMPY THIEF";
			break;
		case SystemLanguage.Japanese:
			title = "びくびく泥棒";
			break;
		default:
			title = "JUMPY-THIEF";
			break;
		}

        FB.ShareLink(
			new System.Uri("https://play.google.com/store/apps/details?id=com.zenlalix.jumpythief"),
            title,
            "It’s new style jumping game!",
            new System.Uri(pictureURL),
            FeedCallback);
    }

    /// <summary>
    /// Only a non-empty raw result counts as success. It closes the panel, adds 10 coins with a
    /// coin animation from the panel, saves the data and refreshes the record board.
    /// </summary>
    void FeedCallback(IResult result)
    {
        MonoSingleton<OptionManager>.inst.LoadingClose ();

        Debug.Log(result);
        if (result == null)
        {
            Debug.Log("Result is null");

			MonoSingleton<OptionManager>.inst.LoadingClose ();
        }
        else if (result.Cancelled)
        {
            Debug.Log("User Cancel");

			MonoSingleton<OptionManager>.inst.LoadingClose ();
        }
        else if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log(result.Error);

			MonoSingleton<OptionManager>.inst.LoadingClose ();
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            ShareClose ();	
			MonoSingleton<MINIGAME_JUMP_MANAGER> .inst.CoinChange(10);
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinMoveEvent(MainObject.transform.position, 0f, 10);
			DataManager.SharedInstance.SaveData ();
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.StartButton.RecordBoadChange();
        }
    }


}
