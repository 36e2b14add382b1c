/*
 * Runs the start and menu buttons of three scenes, choosing behaviour from
 * Application.loadedLevelName: Start looks up child objects by name and hooks tk2dUIItem click
 * handlers, with one play button in the Prologue scene and separate record and arcade buttons plus
 * result panels elsewhere. PlayButtonAction slides the panel to local y 0, then starts the idle
 * bounce loops, shows the Black overlay and runs ButtonOn. Outside the Prologue scene, ButtonOn
 * scores the run through DistanceCheck, then pops in the menu buttons one at a time. The _bTouch
 * flag gates clicks: a start click clears it and ButtonOn sets it again. ContinueAction spends 100
 * gold and calls Init to return the screen to its hidden state before play resumes.
 */
using UnityEngine;
using System.Collections;

public class PlayButtonAnimScript : MonoBehaviour {

	/// <summary>
	/// This component's own GameObject; PlayButtonAction slides it, and Init puts it back at local
	/// y 30.
	/// </summary>
	private GameObject StartButton;
	private GameObject _playImg;
	/// <summary>
	/// Overlay shown once the slide-in finishes; it is assigned only if a child named Black exists.
	/// </summary>
	private GameObject Black;
	private GameObject _body;
	private GameObject Ranking;
	private GameObject Collection;
	private GameObject Option;
	private GameObject HowToPlay;
	private GameObject Moreapps;
	
	private tk2dUIItem HouseBtn;
	private tk2dUIItem RankingBtn;
	private tk2dUIItem CollectionBtn;
	private tk2dUIItem OptionBtn;
	private tk2dUIItem HowToPlayBtn;
	private tk2dUIItem MoreappsBtn;
	
	/// <summary>
	/// Hooked to PlayButton only in the Prologue scene.
	/// </summary>
	private tk2dUIItem StartItem;


	/*GAME*/
	private Transform ButtonObject;

	private GameObject StartButton_Record;
	private tk2dUIItem StartRecordItem;

	private GameObject StartButton_Arcade;
	private tk2dUIItem StartArcadeItem;

	/// <summary>
	/// Icons that bounce between local y 6.8 (rest) and 10.0 (peak) above their buttons.
	/// </summary>
	private GameObject Record_play;
	private GameObject Arcade_play;

	/// <summary>
	/// Panel shown when the run beats the stored maximum; its CountText is what RecordEvent counts
	/// up.
	/// </summary>
	private Transform NewRecord;
	private tk2dTextMesh CountText;
	private Transform NewRecord_Meter;

	/// <summary>
	/// Panel shown when the run does not beat the maximum; it holds the Continue button.
	/// </summary>
	private GameObject Record;
	private tk2dTextMesh RecordCount;
	private Transform Record_Meter;

	private GameObject ShardFaceBook;
	private tk2dUIItem ShardFaceBookBtn;

	private GameObject Continue;

	/*새로운 recod*/
	private GameObject NEW_RECORD_EFFECT;
	/// <summary>
	/// Pops from scale zero once the effect panel has slid in.
	/// </summary>
	private GameObject NEW_RECORD_WOW;
	private tk2dUIItem NEW_RECORD_ITEM;

	/*touch*/
	private bool _bTouch = true;

	/// <summary>
	/// Returns the result screen to its state before the reveal: stops both bounce loops by name,
	/// hides the overlay, menu buttons and record panel, cancels tweens and restores rest scales
	/// and icon heights. It reads non-Prologue fields, so it is only valid outside the Prologue
	/// scene.
	/// </summary>
	private void Init() {
		StopCoroutine("_playImgAnim_RecordGame");
		StopCoroutine("_playImgAnim_ArcadeGame");
		Black.SetActive(false);
		// Local y 30 is the height that PlayButtonAction later tweens down to 0.
		transform.localPosition = transform.localPosition.sY (30.0f);

		LeanTween.cancel (StartButton_Record);
		StartButton_Record.transform.localScale = Vector3.one;
		LeanTween.cancel (StartButton_Arcade);
		StartButton_Arcade.transform.localScale = Vector3.one;

		LeanTween.cancel (Record_play);
		Record_play.transform.localPosition = Record_play.transform.localPosition.sY(6.8f);
		LeanTween.cancel (Arcade_play);
		Arcade_play.transform.localPosition = Arcade_play.transform.localPosition.sY(6.8f);

		Ranking.SetActive (false);
		Collection.SetActive (false);
		Option.SetActive (false);
		HowToPlay.SetActive (false);
		Moreapps.SetActive (false);

		Record.SetActive (false);
		Continue.SetActive (false);

		MonoSingleton<AudioManager>.inst.NewRecordAudioStop ();

		NEW_RECORD_EFFECT.SetActive (false);
		// Parks the effect at y -20, the height NewRecordEffect slides it up from and
		// NewRecordClose slides it back to.
		NEW_RECORD_EFFECT.transform.localPosition = NEW_RECORD_EFFECT.transform.localPosition.sY (-20.0f);
	}

	// Use this for initialization
	void Start () {

		/*공통*/ 
		StartButton = gameObject;
		// Common children are looked up with guards; a missing one leaves its field null, which
		// ButtonAnim tolerates by skipping it.
		if(StartButton.transform.FindChild ("Black") != null){
			Black = StartButton.transform.FindChild("Black").gameObject;
		}

		if(transform.FindChild("Ranking") != null) {
			Ranking = transform.FindChild ("Ranking").gameObject;
			RankingBtn = Ranking.GetComponent<tk2dUIItem>();
			RankingBtn.OnClick += RankingButton;
		}

		if(transform.FindChild("Collection") != null) {
			Collection = transform.FindChild ("Collection").gameObject;
			CollectionBtn = Collection.GetComponent<tk2dUIItem>();
			CollectionBtn.OnClick += AchievementButton;
		}

		if(transform.FindChild("Option") != null) {
			Option = transform.FindChild ("Option").gameObject;
			OptionBtn = Option.GetComponent<tk2dUIItem>();
			OptionBtn.OnClick += OptionButton;
		}
		
		if(transform.FindChild("HowToPlay") != null) {
			HowToPlay = transform.FindChild ("HowToPlay").gameObject;
			HowToPlayBtn = HowToPlay.GetComponent<tk2dUIItem>();
			HowToPlayBtn.OnClick += HowToPlayButton;
		}
		
		if(transform.FindChild("Moreapps") != null) {
			Moreapps = transform.FindChild ("Moreapps").gameObject;
			MoreappsBtn = Moreapps.GetComponent<tk2dUIItem>();
			MoreappsBtn.OnClick += MoreappsButton;
		}


		// The Prologue scene has a single play button; every other scene gets the record and
		// arcade layout below.
		if (Application.loadedLevelName == "Prologue" ) {
			StartItem = GetComponent<tk2dUIItem>();
			StartItem.OnClick += PlayButton;
			
			if(StartButton != null) {
				if(StartButton.transform.FindChild ("Play") != null) {
					_playImg = StartButton.transform.FindChild ("Play").gameObject;
				}
				
				if(StartButton.transform.FindChild ("Body") != null) {
					_body = StartButton.transform.FindChild ("Body").gameObject;
				}
			}
		} else {


			// These lookups have no guards, so the scene must contain every named child.
			ButtonObject = transform.FindChild("Button");

			StartButton_Record = ButtonObject.FindChild("Record_Body").gameObject;
			StartButton_Arcade = ButtonObject.FindChild("Arcade_Body").gameObject;
			StartRecordItem = StartButton_Record.GetComponent<tk2dUIItem>();
			StartRecordItem.OnClick += StartRecordClicked;
			StartArcadeItem = StartButton_Arcade.GetComponent<tk2dUIItem>();
			StartArcadeItem.OnClick += StartArcadeClickded;

			Record_play = ButtonObject.FindChild("Record_Play").gameObject;
			Arcade_play = ButtonObject.FindChild("Arcade_Play").gameObject;

			NewRecord = transform.FindChild("NEW_RECORD");
			CountText = NewRecord.transform.FindChild("CountText").GetComponent<tk2dTextMesh>();
			NewRecord_Meter = CountText.transform.FindChild("M");

			ShardFaceBook = NewRecord.FindChild("FaceBookShare").gameObject;
			ShardFaceBookBtn = ShardFaceBook.GetComponent<tk2dUIItem>();
			ShardFaceBookBtn.OnClick += ShareBtn;
 
			Record = transform.FindChild("RECORD").gameObject;
			RecordCount = Record.transform.FindChild("CountText").GetComponent<tk2dTextMesh>();
			Record_Meter = RecordCount.transform.FindChild("M");
			Continue = Record.transform.FindChild("Continue").gameObject;



			/// 새로운 리코드
			NEW_RECORD_EFFECT = transform.FindChild ("NEW_RECORD_EFFECT").gameObject;
			NEW_RECORD_WOW = NEW_RECORD_EFFECT.transform.FindChild ("WOW").gameObject;
			NEW_RECORD_ITEM = NEW_RECORD_EFFECT.GetComponent<tk2dUIItem>();
			NEW_RECORD_ITEM.OnClick += NewRecordClose;

		}



		// Sprites are localised only in the JUMP scene.
		if(Application.loadedLevelName == "JUMP"){
			LangChange();
		}
	}

	/// <summary>
	/// Swaps each localisable sprite for the one whose name is the language code from DataManager
	/// followed by a fixed key, for example the Lang value followed by record_mode for the record
	/// button.
	/// </summary>
	void LangChange(){
		string lang = DataManager.SharedInstance.Lang;

		/*버튼*/
		tk2dSprite RecordBtn = ButtonObject.FindChild ("Record_Body/TextImg").GetComponent<tk2dSprite> ();
		RecordBtn.spriteId = RecordBtn.GetSpriteIdByName(lang + "record_mode");
		tk2dSprite ArcadeBtn = ButtonObject.FindChild ("Arcade_Body/TextImg").GetComponent<tk2dSprite> ();
		ArcadeBtn.spriteId = ArcadeBtn.GetSpriteIdByName(lang + "arcade_mode");

		/*View*/
		tk2dSprite MoreBtn = Moreapps.GetComponent<tk2dSprite> ();
		MoreBtn.spriteId = MoreBtn.GetSpriteIdByName(lang + "more_apps");

		tk2dSprite MoreBtnText1 = Moreapps.transform.FindChild ("ImgText1").GetComponent<tk2dSprite> ();
		tk2dSprite MoreBtnText2 = Moreapps.transform.FindChild ("ImgText2").GetComponent<tk2dSprite> ();
		MoreBtnText1.spriteId = MoreBtnText1.GetSpriteIdByName(lang + "more_apps");
		MoreBtnText2.spriteId = MoreBtnText2.GetSpriteIdByName(lang + "more_apps");

		tk2dSprite ShareBtn = NewRecord.FindChild ("FaceBookShare/ImgText").GetComponent<tk2dSprite> ();
		ShareBtn.spriteId = ShareBtn.GetSpriteIdByName(lang + "share");

		tk2dSprite NewText1 = NewRecord.FindChild ("TEXT1").GetComponent<tk2dSprite> ();
		tk2dSprite NewText2 = NewRecord.FindChild ("TEXT2").GetComponent<tk2dSprite> ();
		NewText1.spriteId = NewText1.GetSpriteIdByName(lang + "new");
		NewText2.spriteId = NewText2.GetSpriteIdByName(lang + "record");

		tk2dSprite ContinueBtn = Record.transform.FindChild ("Continue/ImgText").GetComponent<tk2dSprite>();
		ContinueBtn.spriteId = ContinueBtn.GetSpriteIdByName(lang + "continue_to_play");
		tk2dSprite RecordText = Record.transform.FindChild ("TEXT").GetComponent<tk2dSprite>();
		RecordText.spriteId = RecordText.GetSpriteIdByName(lang + "record");
	}

	/// <summary>
	/// Sets GameType before PlayButton requests the scene change, so the mode is chosen first.
	/// </summary>
	private void StartRecordClicked() {

		if (!_bTouch)
			return;

		MonoSingleton<AudioManager>.inst.NewRecordAudioStop ();
		DataManager.SharedInstance.GameType = EGameType.eRecord;
		PlayButton ();

		// Cleared after the request, so further taps while the scene reloads are ignored.
		_bTouch = false;
	}

	private void StartArcadeClickded() {
		if (!_bTouch)
			return;

		MonoSingleton<AudioManager>.inst.NewRecordAudioStop ();
		DataManager.SharedInstance.GameType = EGameType.eArcade;
		PlayButton ();

		_bTouch = false;
	}

	/// <summary>
	/// Overshoots the play icon to 1.1 scale over 0.2 s, then shrinks it back and starts the
	/// endless bounce loop.
	/// </summary>
	private void PlayButtonAnim() {
		LTDescr lt = LeanTween.scale (_playImg, Vector3.one * 1.1f, 0.2f);

		MonoSingleton<AudioManager>.inst.AudioPlay (AudioManager.SoundEff._Jump00Clip);
		lt.setEase (LeanTweenType.easeOutBack);
		lt.onComplete = () => {
			LeanTween.scale (_playImg, Vector3.one, 0.2f);
			StartCoroutine("_playImgAnim");
		};
	}

	/// <summary>
	/// Public entry point for the reveal; the ad is reset first if AdmobManager reports it has not
	/// loaded.
	/// </summary>
	public void PlayButtonAction() {

		if(!MonoSingleton<AdmobManager>.inst.isLoad()) {
			MonoSingleton<AdmobManager>.inst.ResetAD();
		}

		LTDescr lt = LeanTween.moveLocalY(StartButton, 0, 0.5f);
		lt.setEase (LeanTweenType.easeOutBack);
		// The bounce loops, overlay and staggered buttons all wait until the 0.5 s slide has
		// finished.
		lt.onComplete = () => {

			if(Application.loadedLevelName == "Prologue") {
				PlayButtonAnim();
			} else {
				PlayButtonAnim_Game();
			}

			Black.SetActive(true);
			StartCoroutine("ButtonOn");
		};


	}

	/// <summary>
	/// Starts WOW at scale zero so it can pop. Its 0.5 s delay begins after the 0.4 s bounce slide
	/// has landed.
	/// </summary>
	private void NewRecordEffect() {
		
		NEW_RECORD_WOW.transform.localScale = Vector3.zero;
		NEW_RECORD_EFFECT.SetActive (true);

		LeanTween.moveLocalY (NEW_RECORD_EFFECT, 0, 0.4f).setEase (LeanTweenType.easeOutBounce);
		LeanTween.scale (NEW_RECORD_WOW, Vector3.one, 0.2f).setEase (LeanTweenType.easeOutBack).setDelay (0.5f);
	}

	/// 새로운 레코드 클리어
	private void NewRecordClose() {

		if (!NEW_RECORD_EFFECT.activeSelf)
			return;

		if (!LeanTween.isTweening(NEW_RECORD_EFFECT)) {
			LTDescr lt = LeanTween.moveLocalY (NEW_RECORD_EFFECT, -20f, 0.3f).setEase (LeanTweenType.easeInBack);
			lt.onComplete = () => {
				// Tweens on both objects are cancelled before the effect is hidden, including
				// WOW's scale tween if it is still running.
				LeanTween.cancel(NEW_RECORD_EFFECT);
				LeanTween.cancel(NEW_RECORD_WOW);
				NEW_RECORD_EFFECT.SetActive(false);
			};
		}
	}

	/// <summary>
	/// Compares this run's distance with the stored maximum and shows the matching panel. Both
	/// values are parsed as int from their string forms.
	/// </summary>
	private void DistanceCheck() {
		string CheckDistance = MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.RecordDistance;
		string MaxCheckDistance = DataManager.SharedInstance.MaxDistance.ToString ();
		float[] _TextSize = {1.0f, 2.0f, 3.0f, 4.0f, 5.0f, 6.0f};

		StartCoroutine ("RecordEvent");

		// The number's x offset comes from its digit count: "123" has length 3 and gives index 2,
		// so x is 3.0. Numbers longer than 6 digits keep their position, and the "M" meter labels
		// are hidden instead.
		if(_TextSize.Length >= CheckDistance.Length) {
			CountText.transform.localPosition = CountText.transform.localPosition.sX(_TextSize[CheckDistance.Length - 1]);
			RecordCount.transform.localPosition = RecordCount.transform.localPosition.sX(_TextSize[CheckDistance.Length - 1]);
		} else {
			NewRecord_Meter.gameObject.SetActive(false);
			Record_Meter.gameObject.SetActive(false);

		}

		// The comparison is strict, so a run that equals the maximum shows the ordinary Record
		// panel with Continue.
		if(int.Parse(MaxCheckDistance) < int.Parse(CheckDistance)) {
			GoogleManager.SharedInstance.RecordLeaderBoard(int.Parse(CheckDistance));
			DataManager.SharedInstance.MaxDistance = int.Parse(CheckDistance);
			DataManager.SharedInstance.SaveData();

			NewRecord.gameObject.SetActive(true);
			Record.SetActive(false);


			MonoSingleton<AudioManager>.inst.NewRecordAudioPlay();
			NewRecordEffect();
			// Closes the new-record effect after 3 s if the player has not tapped it.
			Invoke("NewRecordClose", 3.0f);
		} else {
			NewRecord.gameObject.SetActive(false);
			Record.SetActive(true);
			Continue.SetActive(true);
		}

		GoogleManager.SharedInstance.RecordLeaderBoard(int.Parse(CheckDistance));
	}

	/// <summary>
	/// Counts the shown distance up by one per wait, playing the meter sound each step. Every tenth
	/// value pulses both counters to 1.2 scale; a counter that is still pulsing is skipped. A
	/// distance of 250 takes 250 steps and triggers 25 pulse attempts.
	/// </summary>
	private IEnumerator RecordEvent() {

		string _distance = MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.RecordDistance;
		int _distanceCount = int.Parse(_distance);
		int _showDistance = 0;


		while(_showDistance < _distanceCount) {

			_showDistance++;

			if(_showDistance % 10 == 0) {
				
				if (!LeanTween.isTweening (CountText.gameObject)) {
					LeanTween.scale (CountText.gameObject, Vector3.one * 1.2f, 0.1f).setLoopPingPong ().setRepeat (2);
				}
				
				if (!LeanTween.isTweening (RecordCount.gameObject)) {
					LeanTween.scale (RecordCount.gameObject, Vector3.one * 1.2f, 0.1f).setLoopPingPong ().setRepeat (2);
				}
			}
			
			MonoSingleton<AudioManager>.inst.AudioPlay (AudioManager.SoundEff._MeterUpClip);
			CountText.text = _showDistance.ToString ();
			RecordCount.text = _showDistance.ToString ();

			// WaitForSeconds lasts at least one frame, so the count advances about one step per
			// frame.
			yield return new WaitForSeconds(0.01f);
		}
	}

	/// <summary>
	/// Outside the Prologue scene, the run is scored and the share button is shown first. The menu
	/// buttons then appear 0.2 s apart.
	/// </summary>
	private IEnumerator ButtonOn() {

		if(Application.loadedLevelName != "Prologue") {
			DistanceCheck ();
			ButtonAnim(ShardFaceBook);
			yield return new WaitForSeconds(0.2f);
		}

		_bTouch = true;
		ButtonAnim(Ranking);
		yield return new WaitForSeconds(0.2f);
		ButtonAnim(Collection);
		yield return new WaitForSeconds(0.2f);
		ButtonAnim(Option);
		yield return new WaitForSeconds(0.2f);
		ButtonAnim(HowToPlay);
		yield return new WaitForSeconds(0.2f);
		ButtonAnim(Moreapps);
		_bTouch = true;
	}
	
	/// <summary>
	/// Squashes the button wide and then tall for 0.1 s each, settles it to scale 1 with a bounce
	/// at 0.3 s, and from 0.6 s loops a slow breathe to 1.1 scale.
	/// </summary>
	private void ButtonAnim(GameObject _object) {
		
		if(_object == null)
			return;
		
		// A pulse left from an earlier reveal is stopped, so only one runs.
		LeanTween.cancel (_object);
		_object.SetActive(true);
		
		LeanTween.scale (_object, new Vector3(1.3f, 1f, 1f), 0.1f).setEase (LeanTweenType.easeOutSine);
		LeanTween.scale (_object, new Vector3 (1f, 1.3f, 1f), 0.1f).setDelay (0.1f).setEase (LeanTweenType.easeOutSine);
		LeanTween.scale (_object, Vector3.one, 0.2f).setDelay (0.3f).setEase (LeanTweenType.easeOutBounce);


		LeanTween.scale (_object, Vector3.one * 1.1f, 0.4f).setDelay (0.6f).setEase (LeanTweenType.easeOutSine).setLoopPingPong ();
	}

	/// <summary>
	/// One cycle lasts 1.5 s (0.5 + 0.3 + 0.7). The icon plays its sprite animation, rises to y
	/// 10.4 while the body squashes to 0.9, then drops to 6.4 as the body bounces back.
	/// </summary>
	private IEnumerator _playImgAnim() {

		while(true) {
			
			_playImg.GetComponent<tk2dSpriteAnimator>().Play();
			yield return new WaitForSeconds(0.5f);
			
			MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._Jump04Clip);
			LeanTween.moveLocalY (_playImg, 10.4f, 0.3f).setEase (LeanTweenType.easeOutSine);
			LeanTween.scale (_body, Vector3.one * 0.9f, 0.3f).setEase (LeanTweenType.easeOutSine);
			yield return new WaitForSeconds(0.3f);
			
			LeanTween.scale (_body, Vector3.one, 0.3f).setEase (LeanTweenType.easeOutBounce);
			LeanTween.moveLocalY (_playImg, 6.4f, 0.2f).setEase (LeanTweenType.easeOutSine);

			yield return new WaitForSeconds(0.7f);
		}
	}

	/// <summary>
	/// Same 1.5 s cycle as the Prologue loop, but the record icon rests at 6.8 and peaks at 10.0.
	/// </summary>
	private IEnumerator _playImgAnim_RecordGame() {
		while(true) {
			
			Record_play.GetComponent<tk2dSpriteAnimator>().Play();

			yield return new WaitForSeconds(0.5f);

			MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._Jump04Clip);
			LeanTween.moveLocalY (Record_play, 10.0f, 0.3f).setEase (LeanTweenType.easeOutSine);
			LeanTween.scale (StartButton_Record, Vector3.one * 0.9f, 0.3f).setEase (LeanTweenType.easeOutSine);
			yield return new WaitForSeconds(0.3f);

			LeanTween.scale (StartButton_Record, Vector3.one, 0.3f).setEase (LeanTweenType.easeOutBounce);
			LeanTween.moveLocalY (Record_play, 6.8f, 0.2f).setEase (LeanTweenType.easeOutSine);
			
			yield return new WaitForSeconds(0.7f);
		}
	}



	private IEnumerator _playImgAnim_ArcadeGame() {
		// The initial 0.5 s wait offsets the arcade cycle from the record cycle, so the two icons
		// do not jump in unison.
		yield return new WaitForSeconds(0.5f);
		while(true) {
			
			Arcade_play.GetComponent<tk2dSpriteAnimator>().Play();
			yield return new WaitForSeconds(0.5f);
			
			MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._Jump04Clip);
			LeanTween.moveLocalY (Arcade_play, 10.0f, 0.3f).setEase (LeanTweenType.easeOutSine);
			LeanTween.scale (StartButton_Arcade, Vector3.one * 0.9f, 0.3f).setEase (LeanTweenType.easeOutSine);
			yield return new WaitForSeconds(0.3f);
			
			LeanTween.scale (StartButton_Arcade, Vector3.one, 0.3f).setEase (LeanTweenType.easeOutBounce);
			LeanTween.moveLocalY (Arcade_play, 6.8f, 0.2f).setEase (LeanTweenType.easeOutSine);
			
			yield return new WaitForSeconds(0.7f);
		}
	}

	/// <summary>
	/// Both icons overshoot together. Both tweens last 0.2 s, so the loops start from lt2's
	/// completion alone.
	/// </summary>
	private void PlayButtonAnim_Game() {
		LTDescr lt = LeanTween.scale (Record_play, Vector3.one * 1.1f, 0.2f);
		
		MonoSingleton<AudioManager>.inst.AudioPlay (AudioManager.SoundEff._Jump00Clip);
		lt.setEase (LeanTweenType.easeOutBack);

		LTDescr lt2 = LeanTween.scale (Arcade_play, Vector3.one * 1.1f, 0.2f);
		MonoSingleton<AudioManager>.inst.AudioPlay (AudioManager.SoundEff._Jump00Clip);
		lt2.setEase (LeanTweenType.easeOutBack);
		lt2.onComplete = () => {
			LeanTween.scale (Record_play, Vector3.one, 0.2f);
			LeanTween.scale (Arcade_play, Vector3.one, 0.2f);
			StartCoroutine ("_playImgAnim_RecordGame");
			StartCoroutine ("_playImgAnim_ArcadeGame");
		};
	}

	/// <summary>
	/// Routes by scene: Splash goes to Prologue, Prologue goes to JUMP, and JUMP replays through
	/// Replay. In any other scene only the sounds play.
	/// </summary>
	private void PlayButton() {

		/*공통*/
		MonoSingleton<AudioManager>.inst.NewRecordAudioStop ();
		MonoSingleton<AudioManager>.inst.LoopAudioStop();
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
		

		if(Application.loadedLevelName == "Splash") {
			MonoSingleton<OptionManager>.inst.SceneChange("Prologue");

		} else if(Application.loadedLevelName == "Prologue") {

			MonoSingleton<OptionManager>.inst.SceneChange("JUMP");
		} else if(Application.loadedLevelName == "JUMP") {
			Replay();
		}
	}

	/// <summary>
	/// This and the following menu handlers do nothing while _bTouch is false, that is, between a
	/// start click and the end of ButtonOn.
	/// </summary>
	private void OptionButton() {
		
		if (!_bTouch)
			return;
		
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
		MonoSingleton<OptionManager>.inst.OptionOpen();
	}

	private void MoreappsButton() {
		
		if (!_bTouch)
			return;
		
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
		MonoSingleton<OptionManager>.inst.MoreappsOpen();
	}

	private void AchievementButton() {
		
		if (!_bTouch)
			return;
		
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
		GoogleManager.SharedInstance.ShowAchievement ();
	}

	private void RankingButton() {
		
		if (!_bTouch)
			return;
		
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
		GoogleManager.SharedInstance.ShowLeaderBoard ();
	}

	private void HowToPlayButton() {
		
		if (!_bTouch)
			return;
		
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
		MonoSingleton<OptionManager>.inst.HowToPlayOpen();
	}

	/// <summary>
	/// Restores normal time scale before reloading JUMP, so the reloaded scene does not start with
	/// a leftover scale.
	/// </summary>
	private void Replay() {
		Time.timeScale = 1.0f;
		MonoSingleton<OptionManager>.inst.SceneChange("JUMP");
	}

	/// <summary>
	/// Unlike the menu handlers, this one does not check _bTouch.
	/// </summary>
	private void ShareBtn() {
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
		MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._CameraClip);
		MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._ScreenShotManager.ShareOpen ();
	}

	/// <summary>
	/// Public switch from the new-record panel to the plain record panel.
	/// </summary>
	public void RecordBoadChange() {
		NewRecord.gameObject.SetActive (false);
		Record.SetActive (true);
	}

	/// <summary>
	/// A continue costs 100 gold; below that it opens the gold purchase screen instead. When paid,
	/// the count-up and reveal are stopped, the coins are deducted and saved, the screen is reset
	/// through Init, and ContinuePlay is invoked 2 s later.
	/// </summary>
	private void ContinueAction() {

		if (!_bTouch)
			return;

		if (DataManager.SharedInstance.Gold < 100) {
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst._BuyGoldManager.GoldOpen ();
		} else {
			StopCoroutine("RecordEvent");
			StopCoroutine("ButtonOn");
			MonoSingleton<GoogleAnalyticsManager>.inst.LogEvent ("BUY", "Continue");
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinChange (-100);
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinMoveBackEvent(MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.Player.transform.position, 0.0f, 20);
			DataManager.SharedInstance.SaveData();
			Init();
			MonoSingleton<AudioManager>.inst.AudioPlay (AudioManager.SoundEff._ClickClip);
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.Invoke("ContinuePlay", 2.0f);
		}
	}



}
