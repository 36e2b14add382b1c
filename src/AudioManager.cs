/*
 * Plays the game's sound effects and background music from one object kept alive across scene
 * loads. Init sets up four AudioSources and loads every clip from Resources once; callers then
 * pick clips through the SoundEff and SoundBGM enums. One-shot and looping effects share the main
 * source. The beep, new-record and helicopter sounds each get their own source so they can be
 * stopped on their own, and music goes through BGMAudio. Effect and music volumes are stored
 * separately and applied either when changed or when playback starts.
 */
using UnityEngine;
using System.Collections;

public class AudioManager : MonoSingleton<AudioManager> {
	/// <summary>
	/// The object's first AudioSource. The legacy audio property used by AudioPlay, GasRandomPlay
	/// and the loop methods resolves to this same component, so the volume set on it here governs
	/// those effects too.
	/// </summary>
	AudioSource _MainAudio;
	/// <summary>
	/// A separate source lets BeepStop halt the beeps without cutting off other effects playing on
	/// the main source.
	/// </summary>
	AudioSource _BeepClipAudio;
	AudioSource _NewRecordAudio;
	AudioSource _HelicopterAudio;

	/// <summary>
	/// Assigned from outside this class. Every method that uses it checks it for null first, so
	/// BGMPlay does nothing while it is unset.
	/// </summary>
	public AudioSource BGMAudio;
	
	/// <summary>
	/// The setter only stores the value. Unlike BGMVolumeChange it does not touch BGMAudio, so the
	/// new level is heard from the next BGMPlay.
	/// </summary>
	public float BGMVolume{get{ return _BGMVolume; } set{ _BGMVolume = value; }}

	AudioClip _CarClip;
	AudioClip _CarBreakClip;
	AudioClip _CrainClip;
	AudioClip _CrainDesClip;
	AudioClip _EngineClip;
	AudioClip _JailDropClip;
	AudioClip _JumpClip;
	AudioClip _MachingunClip;
	AudioClip _SwitchClip;
	AudioClip _TypingClip;
	AudioClip _BrokenClip;

	AudioClip _PoliceAttackClip;
	AudioClip _PoliceJailAttackClip;

	AudioClip _ProloguePlayerClip;

	AudioClip _Jump00Clip;
	AudioClip _Jump01Clip;
	AudioClip _Jump02Clip;
	AudioClip _Jump03Clip;
	AudioClip _Jump04Clip;
	AudioClip _Jump05Clip;
	AudioClip _Jump06Clip;
	AudioClip _Jump07Clip;
	AudioClip _JailFlyingClip;

	AudioClip _RouletteClip;
	AudioClip _ArcadeBuildingClip;
	AudioClip _ShopBuildingClip;
	AudioClip _CollectionBuildingClip;
	AudioClip _GaugeUpClip;
	AudioClip _CoinClip;
	AudioClip _ClickClip;
	AudioClip _CutClip;
	AudioClip _CutCoinClip;
	AudioClip _TrainingClip;
	AudioClip _GiftClip;
	AudioClip _CubeBreakClip;
	AudioClip _BallBounceClip;
	AudioClip _BallDropClip;
	AudioClip _HealthBeepClip;
	AudioClip _BirdClip;
	AudioClip _LandClip;
	AudioClip _RouletteStopClip;
	AudioClip _RouletteRewardClip;

	AudioClip _CameraClip;
	AudioClip _MeterUpClip;
	AudioClip _NewRecordClip;

	AudioClip _Gas0Clip;
	AudioClip _Gas1Clip;
	AudioClip _Gas2Clip;
	AudioClip _Gas3Clip;

	AudioClip _FlyBuzzingClip;

	AudioClip _FireClip;
	AudioClip _JailTouchClip;
	AudioClip _JailTimerClip;

	AudioClip _BirdAttackClip;

	AudioClip _HelicopterClip;
	AudioClip _HelicopterCrashClip;

	AudioClip _JumpSceneClip;
	AudioClip _ArcadeMiniClip;

	AudioClip _GameBGMClip;
	AudioClip _GameBGM2Clip;
	/// <summary>
	/// Each value maps to the clip field of the same name in BGMPlay.
	/// </summary>
	public enum SoundBGM
	{
		_JumpSceneClip = 0,
		_ArcadeMiniClip,
		_GameBGMClip,
		_GameBGM2Clip,
	}
	/// <summary>
	/// AudioPlay handles every value except _FlyBuzzingClip, which only LoopAudioPlay plays.
	/// LoopAudioPlay accepts just thirteen of these values. The health beep, gas and helicopter
	/// loop clips have no value here and are played by their own methods.
	/// </summary>
	public enum SoundEff
	{
		_BrokenClip = 0,
		_CarClip,
		_CarBreakClip,
		_CrainClip,
		_CrainDesClip,
		_EngineClip,
		_JailDropClip,
		_JumpClip,
		_MachingunClip,
		_SwitchClip,
		_TypingClip,
		_PoliceAttackClip,
		_PoliceJailAttackClip,
		_ProloguePlayerClip,
		_Jump00Clip,
		_Jump01Clip,
		_Jump02Clip,
		_Jump03Clip,
		_Jump04Clip,
		_Jump05Clip,
		_Jump06Clip,
		_Jump07Clip,
		_JailFlyingClip,
		_RouletteClip,
		_ArcadeBuildingClip,
		_ShopBuildingClip,
		_CollectionBuildingClip,
		_GaugeUpClip,
		_CoinClip,
		_ClickClip,
		_CutClip,
		_CutCoinClip,
		_TrainingClip,
		_GiftClip,
		_CubeBreakClip,
		_BallBounceClip,
		_BallDropClip,
		_BirdClip,
		_LandClip,
		_RouletteStopClip,
		_RouletteRewardClip,
		_CameraClip,
		_MeterUpClip,
		_NewRecordClip,
		_FlyBuzzingClip,
		_FireClip,
		_JailTouchClip,
		_JailTimerClip,
		_BirdAttackClip,
		_HelicopterCrashClip,
	}

	/// <summary>
	/// Effect volume for the main and beep sources, and the base for the new-record and helicopter
	/// levels. Both volumes start at full level 1.
	/// </summary>
	float _audioVolume = 1;
	float _BGMVolume = 1;
	/// <summary>
	/// DontDestroyOnLoad keeps this object and its loaded clips through scene changes. Running Init
	/// in Awake creates the sources before any Start in the same scene can call in.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		Init();
	}

	/// <summary>
	/// Started by name because StopCoroutine(string) in BeepStop can only stop a coroutine that was
	/// started by name.
	/// </summary>
	public void BeepPlay()
	{
		StartCoroutine("BeepSecondPlay");
	}
	/// <summary>
	/// Plays the health beep twice, half a second apart. BeepStop ends this coroutine and halts the
	/// source, so no second beep follows a stop.
	/// </summary>
	IEnumerator BeepSecondPlay()
	{
		_BeepClipAudio.PlayOneShot(_HealthBeepClip);
		yield return new WaitForSeconds(0.5f);
		_BeepClipAudio.PlayOneShot(_HealthBeepClip);
	}
	public void BeepStop()
	{
		StopCoroutine("BeepSecondPlay");
		_BeepClipAudio.Stop();
	}

	/// <summary>
	/// The source was set to loop in Init, so the clip repeats until NewRecordAudioStop. Its level
	/// is 0.7 of the effect volume: 0.5 gives 0.35. The level is fixed at play time, so a later
	/// VolumeChange does not alter it.
	/// </summary>
	public void NewRecordAudioPlay()
	{
		_NewRecordAudio.volume = _audioVolume*0.7f;
		_NewRecordAudio.clip = _NewRecordClip;
		_NewRecordAudio.Play();
		Debug.Log("audioPLAY");
	}
	public void NewRecordAudioStop()
	{
		_NewRecordAudio.Stop();
	}
	/// <summary>
	/// Loops like the new-record sound until HelicopterAudioStop, at half the effect volume: 0.8
	/// gives 0.4.
	/// </summary>
	public void HelicopterAudioPlay()
	{
		_HelicopterAudio.volume = _audioVolume*0.5f;
		_HelicopterAudio.clip = _HelicopterClip;
		_HelicopterAudio.Play();
	}
	public void HelicopterAudioStop()
	{
		_HelicopterAudio.Stop();
	}
	/// <summary>
	/// While _MainAudio is null, as before Init has run, nothing is applied and the value is not
	/// even stored. The new-record and helicopter sources are not updated here; they take the
	/// stored value on their next play.
	/// </summary>
	public void VolumeChange(float _volume)
	{
		if(_MainAudio != null)
		{
			_audioVolume = _volume;
			_MainAudio.volume = _audioVolume;
			if(_BeepClipAudio != null)
			{
				_BeepClipAudio.volume = _audioVolume;
			}
		}
	}
	/// <summary>
	/// The value is stored in both branches. A level set before BGMAudio exists is therefore
	/// applied by the next BGMPlay, while a live source is updated at once.
	/// </summary>
	public void BGMVolumeChange(float _volume)
	{
		if(BGMAudio != null)
		{
			_BGMVolume = _volume;

			BGMAudio.volume = _BGMVolume;
		}
		else
		{
			_BGMVolume = _volume;
		}
	}
	/// <summary>
	/// Reuses an AudioSource already on the object as the main source, or adds one, then adds three
	/// more. The extra sources loop and don't play on awake, so they stay silent until their play
	/// methods run. Resources.Load looks up paths under a Resources folder. A missing or non-audio
	/// asset leaves its field null through the as cast.
	/// </summary>
	void Init()
	{
		if(GetComponent<AudioSource>() != null)
		{
			_MainAudio = GetComponent<AudioSource>();
		}
		else
		{
			_MainAudio = gameObject.AddComponent<AudioSource>();
		}
		_BeepClipAudio = gameObject.AddComponent<AudioSource>();
		_BeepClipAudio.loop = true;
		_BeepClipAudio.playOnAwake = false;

		_NewRecordAudio = gameObject.AddComponent<AudioSource>();
		_NewRecordAudio.loop = true;
		_NewRecordAudio.playOnAwake = false;

		_HelicopterAudio = gameObject.AddComponent<AudioSource>();
		_HelicopterAudio.loop = true;
		_HelicopterAudio.playOnAwake = false;

		_BrokenClip = Resources.Load("brokensound") as AudioClip;
		_CarClip = Resources.Load("car") as AudioClip;
		_CarBreakClip = Resources.Load("carbreak") as AudioClip;
		_CrainClip = Resources.Load("crain") as AudioClip;
		_CrainDesClip = Resources.Load("craindestroy") as AudioClip;
		_EngineClip = Resources.Load("engine") as AudioClip;
		_JailDropClip = Resources.Load("jaildrop") as AudioClip;
		_JumpClip = Resources.Load("jump") as AudioClip;
		_MachingunClip = Resources.Load("machingun") as AudioClip;
		_SwitchClip = Resources.Load("switch") as AudioClip;
		_TypingClip = Resources.Load("typing") as AudioClip;

		_PoliceAttackClip = Resources.Load("policeattack") as AudioClip;
		_PoliceJailAttackClip = Resources.Load("policejailattack") as AudioClip;

		_ProloguePlayerClip = Resources.Load("prologueplayer") as AudioClip;

		_Jump00Clip = Resources.Load("jump00") as AudioClip;
		_Jump01Clip = Resources.Load("jump01") as AudioClip;
		_Jump02Clip = Resources.Load("jump02") as AudioClip;
		_Jump03Clip = Resources.Load("jump03") as AudioClip;
		_Jump04Clip = Resources.Load("jump04") as AudioClip;
		_Jump05Clip = Resources.Load("jump05") as AudioClip;
		_Jump06Clip = Resources.Load("jump06") as AudioClip;
		_Jump07Clip = Resources.Load("jump07") as AudioClip;
		_JailFlyingClip = Resources.Load("jailflying") as AudioClip;

		_RouletteClip = Resources.Load("roulette") as AudioClip;
		_ArcadeBuildingClip = Resources.Load("arcadebuilding") as AudioClip;
		_ShopBuildingClip = Resources.Load("shopbuilding") as AudioClip;
		_CollectionBuildingClip = Resources.Load("collectionbuilding") as AudioClip;
		_GaugeUpClip = Resources.Load("gaugeup") as AudioClip;
		_CoinClip = Resources.Load("coin") as AudioClip;
		_ClickClip = Resources.Load("click") as AudioClip;
		_CutClip = Resources.Load("cut") as AudioClip;
		_CutCoinClip = Resources.Load("cutcoin") as AudioClip;
		_TrainingClip = Resources.Load("training") as AudioClip;
		_GiftClip = Resources.Load("gift") as AudioClip;
		_CubeBreakClip = Resources.Load("cubebreak") as AudioClip;
		_BallBounceClip = Resources.Load("ballbounce") as AudioClip;
		_BallDropClip = Resources.Load("balldrop") as AudioClip;
		_HealthBeepClip = Resources.Load("healthbeep") as AudioClip;
		_BirdClip = Resources.Load("bird") as AudioClip;
		_LandClip = Resources.Load("land") as AudioClip;
		_RouletteStopClip = Resources.Load("roulettestop") as AudioClip;
		_RouletteRewardClip = Resources.Load("roulettereward") as AudioClip;
		_CameraClip = Resources.Load("camera") as AudioClip;
		_MeterUpClip = Resources.Load("meterup") as AudioClip;
		_NewRecordClip = Resources.Load("newrecord") as AudioClip;

		_FlyBuzzingClip = Resources.Load("flybuzzing") as AudioClip;

		_FireClip = Resources.Load("fire") as AudioClip;
		_JailTimerClip = Resources.Load("jailtimer") as AudioClip;
		_JailTouchClip = Resources.Load("jailtouch") as AudioClip;
		_BirdAttackClip = Resources.Load("birdattack") as AudioClip;
		_HelicopterClip = Resources.Load("helicopter") as AudioClip;
		_HelicopterCrashClip = Resources.Load("helicoptercrash") as AudioClip;
		_Gas0Clip = Resources.Load("gas0") as AudioClip;
		_Gas1Clip = Resources.Load("gas1") as AudioClip;
		_Gas2Clip = Resources.Load("gas2") as AudioClip;
		_Gas3Clip = Resources.Load("gas3") as AudioClip;

		_JumpSceneClip = Resources.Load("JUMPSCENE_BGM") as AudioClip;
		_ArcadeMiniClip = Resources.Load("arcadeBGM") as AudioClip;

		_GameBGMClip = Resources.Load("GameBGM") as AudioClip;
		_GameBGM2Clip = Resources.Load("GameBGM2") as AudioClip;
	}

	/// <summary>
	/// With int bounds Random.Range excludes the upper bound, so it returns 0 to 3 and each gas
	/// clip has one chance in four.
	/// </summary>
	public void GasRandomPlay()
	{
		switch(UnityEngine.Random.Range(0,4))
		{
			case 0:
				audio.PlayOneShot(_Gas0Clip);
				break;
			case 1:
				audio.PlayOneShot(_Gas1Clip);
				break;
			case 2:
				audio.PlayOneShot(_Gas2Clip);
				break;
			case 3:
				audio.PlayOneShot(_Gas3Clip);
				break;

		}
	}

	/// <summary>
	/// One-shots play alongside the main source's own clip instead of replacing it, so they don't
	/// interrupt a loop started by LoopAudioPlay. The optional second argument scales against the
	/// source volume: at volume 0.8, the crane clip at 0.1 plays at 0.08. A value with no case,
	/// such as _FlyBuzzingClip, plays nothing.
	/// </summary>
	public void AudioPlay(SoundEff _clip)
	{
		switch(_clip)
		{
			case SoundEff._BrokenClip:
				audio.PlayOneShot(_BrokenClip);
				break;
			case SoundEff._CarClip:
				audio.PlayOneShot(_CarClip);
				break;
			case SoundEff._CarBreakClip:
				audio.PlayOneShot(_CarBreakClip);
				break;
			case SoundEff._CrainClip:
				audio.PlayOneShot(_CrainClip,0.1f);
				break;
			case SoundEff._CrainDesClip:
				audio.PlayOneShot(_CrainDesClip);
				break;
			case SoundEff._Jump00Clip:
				audio.PlayOneShot(_Jump00Clip,0.6f);
				break;
			case SoundEff._Jump01Clip:
				audio.PlayOneShot(_Jump01Clip);
				break;
			case SoundEff._Jump02Clip:
				audio.PlayOneShot(_Jump02Clip);
				break;
			case SoundEff._Jump03Clip:
				audio.PlayOneShot(_Jump03Clip);
				break;
			case SoundEff._Jump04Clip:
				audio.PlayOneShot(_Jump04Clip);
				break;
			case SoundEff._Jump05Clip:
				audio.PlayOneShot(_Jump05Clip);
				break;
			case SoundEff._Jump06Clip:
				audio.PlayOneShot(_Jump06Clip);
				break;
			case SoundEff._Jump07Clip:
				audio.PlayOneShot(_Jump07Clip);
				break;
			case SoundEff._EngineClip:
				audio.PlayOneShot(_EngineClip,0.6f);
				break;
			case SoundEff._JailDropClip:
				audio.PlayOneShot(_JailDropClip,0.5f);
				break;
			case SoundEff._JumpClip:
				audio.PlayOneShot(_JumpClip);
				break;
			case SoundEff._MachingunClip:
				audio.PlayOneShot(_MachingunClip);
				break;
			case SoundEff._SwitchClip:
				audio.PlayOneShot(_SwitchClip);
				break;
			case SoundEff._TypingClip:
				audio.PlayOneShot(_TypingClip);
				break;
			case SoundEff._PoliceAttackClip:
				audio.PlayOneShot(_PoliceAttackClip);
				break;
			case SoundEff._PoliceJailAttackClip:
				audio.PlayOneShot(_PoliceJailAttackClip);
				break;
			case SoundEff._ProloguePlayerClip:
				audio.PlayOneShot(_ProloguePlayerClip);
				break;
			case SoundEff._JailFlyingClip:
				audio.PlayOneShot(_JailFlyingClip);
				break;
			case SoundEff._RouletteClip:
				audio.PlayOneShot(_RouletteClip);
				break;
			case SoundEff._ArcadeBuildingClip:
				audio.PlayOneShot(_ArcadeBuildingClip);
				break;
			case SoundEff._ShopBuildingClip:
				audio.PlayOneShot(_ShopBuildingClip);
				break;
			case SoundEff._CollectionBuildingClip:
				audio.PlayOneShot(_CollectionBuildingClip);
				break;
			case SoundEff._GaugeUpClip:
				audio.PlayOneShot(_GaugeUpClip);
				break;
			case SoundEff._CoinClip:
				audio.PlayOneShot(_CoinClip);
				break;
			case SoundEff._ClickClip:
				audio.PlayOneShot(_ClickClip);
				break;
			case SoundEff._CutClip:
				audio.PlayOneShot(_CutClip);
				break;
			case SoundEff._CutCoinClip:
				audio.PlayOneShot(_CutCoinClip);
				break;
			case SoundEff._TrainingClip:
				audio.PlayOneShot(_TrainingClip);
				break;
			case SoundEff._GiftClip:
				audio.PlayOneShot(_GiftClip);
				break;
			case SoundEff._CubeBreakClip:
				audio.PlayOneShot(_CubeBreakClip);
				break;
			case SoundEff._BallBounceClip:
				audio.PlayOneShot(_BallBounceClip);
				break;
			case SoundEff._BallDropClip:
				audio.PlayOneShot(_BallDropClip);
				break;
			case SoundEff._BirdClip:
				audio.PlayOneShot(_BirdClip,0.2f);
				break;
			case SoundEff._LandClip:
				audio.PlayOneShot(_LandClip);
				break;
			case SoundEff._RouletteRewardClip:
				audio.PlayOneShot(_RouletteRewardClip);
				break;
			case SoundEff._RouletteStopClip:
				audio.PlayOneShot(_RouletteStopClip);
				break;
			case SoundEff._CameraClip:
				audio.PlayOneShot(_CameraClip);
				break;
			case SoundEff._MeterUpClip:
				audio.PlayOneShot(_MeterUpClip);
				break;
			case SoundEff._NewRecordClip:
				audio.PlayOneShot(_NewRecordClip);
				break;
			case SoundEff._FireClip:
				audio.PlayOneShot(_FireClip);
				break;
			case SoundEff._JailTimerClip:
				audio.PlayOneShot(_JailTimerClip);
				break;
			case SoundEff._JailTouchClip:
				audio.PlayOneShot(_JailTouchClip);
				break;
			case SoundEff._BirdAttackClip:
				audio.PlayOneShot(_BirdAttackClip);
				break;
			case SoundEff._HelicopterCrashClip:
				audio.PlayOneShot(_HelicopterCrashClip);
				break;
		}
	}

	/// <summary>
	/// Uses the main source's own clip and loop flag, so only one looping effect can be held at a
	/// time. Values without a case clear the clip and nothing starts, but loop stays true until
	/// LoopAudioStop.
	/// </summary>
	public void LoopAudioPlay(SoundEff _clip)
	{
		audio.loop = true;
		switch(_clip)
		{
			case SoundEff._BrokenClip:
				audio.clip = _BrokenClip;
				break;
			case SoundEff._CarClip:
				audio.clip = _CarClip;
				break;
			case SoundEff._CrainClip:
				audio.clip = _CrainClip;
				break;
			case SoundEff._CrainDesClip:
				audio.clip = _CrainDesClip;
				break;
			case SoundEff._EngineClip:
				audio.clip = _EngineClip;
				break;
			case SoundEff._JumpClip:
				audio.clip = _JumpClip;
				break;
			case SoundEff._MachingunClip:
				audio.clip = _MachingunClip;
				break;
			case SoundEff._SwitchClip:
				audio.clip = _SwitchClip;
				break;
			case SoundEff._TypingClip:
				audio.clip = _TypingClip;
				break;
			case SoundEff._PoliceAttackClip:
				audio.clip = _PoliceAttackClip;
				break;
			case SoundEff._Jump00Clip:
				audio.clip = _Jump00Clip;
				break;
			case SoundEff._RouletteClip:
				audio.clip = _RouletteClip;
				break;
			case SoundEff._FlyBuzzingClip:
				audio.clip = _FlyBuzzingClip;
				break;
			default:
				audio.clip = null;
			break;
		}
		if(audio.clip != null)
		{
			audio.Play();
		}
	}
	/// <summary>
	/// Clearing loop and clip returns the main source to plain one-shot use.
	/// </summary>
	public void LoopAudioStop()
	{
		audio.Stop();
		audio.loop = false;
		audio.clip = null;
	}

	/// <summary>
	/// Applies the stored music volume before every play. This is how changes made while BGMAudio
	/// was null, or through the BGMVolume setter, take effect. The default branch keeps the current
	/// clip, so an unmatched value restarts whatever clip was last set.
	/// </summary>
	public void BGMPlay(SoundBGM _bgmClip)
	{
		if(BGMAudio != null)
		{
			switch(_bgmClip)
			{
				case SoundBGM._JumpSceneClip:
					BGMAudio.clip = _JumpSceneClip;
					break;
				case SoundBGM._ArcadeMiniClip:
					BGMAudio.clip = _ArcadeMiniClip;
					break;
				case SoundBGM._GameBGMClip:
					BGMAudio.clip = _GameBGMClip;
					break;
				case SoundBGM._GameBGM2Clip:
					BGMAudio.clip = _GameBGM2Clip;
					break;
				default:
					break;

			}
			BGMAudio.volume = _BGMVolume;
			BGMAudio.Play();
		}
	}
}
