/*
 * Runs a review prompt popup over the jump minigame. ReviewOpen scales the popup in over a white
 * backdrop, then starts ReviewOn, which saves that the prompt was shown and animates the
 * character, text and yes button into view. The yes button opens a store page through ReviewLink.
 * ReviewClose scales the popup out, hides it, and ends the run with game over when the minigame
 * has no health left. _bReviewOpen, read through IsOpen, blocks reopening while the popup is up.
 */
using UnityEngine;
using System.Collections;

public class ReviewManager : MonoBehaviour {

	public GameObject MainObject;
	public GameObject White;
	
	private bool _bReviewOpen = false;
	private GameObject Review;
	private GameObject _reviewCharacter;
	private GameObject _reviewYesButton;
	private tk2dUIItem _reviewButtonItem;
	private tk2dSprite _reviewText;

	public bool IsOpen
	{
		get
		{
			return _bReviewOpen;
		}
	}

	/// <summary>
	/// Called from Start and again on every ReviewOpen, so the lookups are redone each time, and
	/// the public MainObject and White are overwritten by child lookups. Removing ReviewLink before
	/// adding it keeps a single handler no matter how often Init runs.
	/// </summary>
	private void Init()
	{
		MainObject = transform.FindChild("MainObject").gameObject;
		White = transform.FindChild("White").gameObject;
		Review = MainObject.transform.FindChild("Review").gameObject;
		_reviewCharacter = Review.transform.FindChild("BODY").gameObject;
		_reviewYesButton = Review.transform.FindChild("Button").gameObject;
		_reviewText = Review.transform.FindChild("TEXT").GetComponent<tk2dSprite>();

		_reviewButtonItem = _reviewYesButton.GetComponent<tk2dUIItem>();
		_reviewButtonItem.OnClick -= ReviewLink;
		_reviewButtonItem.OnClick += ReviewLink;

		LangChange();
	}

	void Start()
	{
		Init();
	}
	
	void LangChange()
	{
		string lang = DataManager.SharedInstance.Lang;
        
        // The Yes button's label, then the review text; sprite names are prefixed with
        // DataManager.Lang.
        tk2dSprite _reviewYesButtonChild = transform.FindChild("MainObject/Review/Button/TEXT").GetComponent<tk2dSprite>();
        _reviewYesButtonChild.spriteId = _reviewYesButtonChild.GetSpriteIdByName(lang + "yes");
        
        // The exit button's label uses the same prefix with "exit_b".
        tk2dSprite _reviewButtonClose = transform.FindChild("MainObject/EXIT/TEXT").GetComponent<tk2dSprite>();
        _reviewButtonClose.spriteId = _reviewButtonClose.GetSpriteIdByName(lang + "exit_b");
        
        tk2dSprite _reviewTextSprite = transform.FindChild("MainObject/Review/TEXT").GetComponent<tk2dSprite>();
        _reviewTextSprite.spriteId = _reviewTextSprite.GetSpriteIdByName(lang + "did_you_have_fun");
	}
	
	/// <summary>
	/// The flag clears at once, but the hiding and the game-over check wait for the 0.3s shrink to
	/// finish. If HealthCount is zero, _PoliceCar is set before GameOver is called.
	/// </summary>
	public void ReviewClose()
	{
		_bReviewOpen = false;
		MonoSingleton<AudioManager>.inst.LoopAudioStop();
		LTDescr descr = LeanTween.scale(MainObject, Vector3.zero, 0.3f);
        descr.setEase(LeanTweenType.easeInBack);
        descr.onComplete += delegate () 
        {
            White.SetActive(false);
            MainObject.SetActive(false);
            if(MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.HealthCount == 0)
            {
                MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._PoliceCar = true;
                MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.GameOver();
            }
		};

		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
	}
	
	public void ReviewOpen()
	{
		// Repeated calls while open are ignored. ReviewClose clears the flag at once, so reopening
		// during the close tween is allowed; that tween is cancelled, so its end does not hide the
		// popup again.
		if(_bReviewOpen)
			return;
		
		_bReviewOpen = true;

		Init();
		LeanTween.cancel(MainObject);

		// Starting from zero scale lets the 0.3s ease-out-back grow the popup from nothing.
		// ReviewOn begins only once that grow completes.
		MainObject.transform.localScale = Vector3.zero;
        MainObject.SetActive(true);
        White.SetActive(true);
        LTDescr descr = LeanTween.scale(MainObject, Vector3.one, 0.3f);
        descr.setEase(LeanTweenType.easeOutBack);
        descr.onComplete += delegate ()
        {
            StartCoroutine("ReviewOn");
        };
	}
	
	/// <summary>
	/// Review = 1 is saved first, before any animation. Then the character slides to local y -8,
	/// and the text fades in over 20 steps of 0.05, going from 0 to 1 in about 0.4s. Finally the
	/// yes button appears and pulses to 1.1 scale without end.
	/// </summary>
	IEnumerator ReviewOn()
	{
		DataManager.SharedInstance.Review = 1;
		DataManager.SharedInstance.SaveData();
		yield return new WaitForSeconds(0.1f);
		
        Review.SetActive(true);		
        LeanTween.moveLocalY(_reviewCharacter, -8f, 0.5f).setEase(LeanTweenType.easeOutBack);

		yield return new WaitForSeconds(0.5f);
		
		float _alpha = 0f;
		for(int i = 0; i < 20; i++)
		{
			_alpha += 0.05f;
			_reviewText.color = new Color(1f, 1f, 1f, _alpha);
			yield return new WaitForSeconds(0.02f);
		}
        
        _reviewYesButton.SetActive(true);
        LeanTween.scale(_reviewYesButton, Vector3.one * 1.1f, 0.5f).setLoopPingPong();
	}

	/// <summary>
	/// Logs the event and plays the click sound before passing the store address to
	/// Application.OpenURL.
	/// </summary>
	private void ReviewLink()
	{
		MonoSingleton<GoogleAnalyticsManager>.inst.LogEvent("Review", "Go");
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
		Application.OpenURL("market://details?id=com.zenlalix.jumpythief");
	}
}
