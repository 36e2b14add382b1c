/*
 * Runs the in-game item shop panel. Start caches the panel, localises its text sprites and finds
 * the jump gauge bar. ShopBoardOn marks the panel open and sizes the gauge bar to the player's
 * current jump gauge. Two purchase handlers spend gold through the game manager: a jump gauge
 * upgrade for 500 and a full health refill for 5. When gold is short, either handler opens the
 * gold purchase panel instead.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour
{
	GameObject MainObject;
    GameObject Mask;

    public bool IsOpen
    {
        get {
            return _ShopOpen;
        }
    }

    bool _ShopOpen = false;

	/// <summary>
	/// Clipped horizontally to show the player's jump gauge fraction.
	/// </summary>
	tk2dClippedSprite _JumpGaugeBar;

	void Start()
	{
		MainObject = transform.FindChild ("MainObject").gameObject;
		_JumpGaugeBar = MainObject.transform.FindChild ("BuyItem/JumpGauge/Main/Gauge_bar").GetComponent<tk2dClippedSprite> ();

		string lang = DataManager.SharedInstance.Lang;
		tk2dSprite Title = MainObject.transform.FindChild("BuyItem/Title/ImgText").GetComponent<tk2dSprite> ();
		// Sprite names are the language prefix plus a key, as in the other panels.
		Title.spriteId = Title.GetSpriteIdByName(lang + "buy_item");
		tk2dSprite Exit = MainObject.transform.FindChild("EXIT/TEXT").GetComponent<tk2dSprite> ();
		Exit.spriteId = Exit.GetSpriteIdByName (lang + "exit_b");		
		tk2dSprite hText1 = MainObject.transform.FindChild ("BuyItem/Health/Main/TEXT1").GetComponent<tk2dSprite> ();
		tk2dSprite hText2 = MainObject.transform.FindChild ("BuyItem/Health/Main/TEXT2").GetComponent<tk2dSprite> ();
		hText1.spriteId = hText1.GetSpriteIdByName (lang + "health");
		hText2.spriteId = hText2.GetSpriteIdByName (lang + "recover_health");
		tk2dSprite jText1 = MainObject.transform.FindChild ("BuyItem/JumpGauge/Main/TEXT1").GetComponent<tk2dSprite> ();
		tk2dSprite jText2 = MainObject.transform.FindChild ("BuyItem/JumpGauge/Main/TEXT2").GetComponent<tk2dSprite> ();
		jText1.spriteId = jText1.GetSpriteIdByName (lang + "jump_gauge");
		jText2.spriteId = jText2.GetSpriteIdByName (lang + "increase_jump_power");
	}

	public void ShopBoardOn() {
        
        _ShopOpen = true;

		float per = MonoSingleton<MINIGAME_JUMP_MANAGER> .inst.Player.GetComponent<MINIGAME_JUMP_PLAYER_SCRIPT>().JumpGaugePercent;
		// The clip rect is normalised, so a gauge fraction of 0.5 shows the left half of the bar.
		_JumpGaugeBar.ClipRect = new Rect (0f, 0f, per, 1f);
	}

	/// <summary>
	/// The upgrade is refused silently once JumpForceLimite reaches 120; no gold is spent and no
	/// sound plays.
	/// </summary>
	void JumpGaugeUp() {

		if (DataManager.SharedInstance.JumpForceLimite >= 120) {
			return;
		}

		if (DataManager.SharedInstance.Gold >= 500) {
			MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.CoinChange (-500);

			MonoSingleton<MINIGAME_JUMP_MANAGER> .inst.CoinMoveBackEvent( _JumpGaugeBar.transform.position, 0f, 30);

			// The gauge is re-read after the upgrade so the bar shows the new value at once.
			MonoSingleton<MINIGAME_JUMP_MANAGER> .inst.JumpGaugeUp ();
			float per= MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.Player.GetComponent<MINIGAME_JUMP_PLAYER_SCRIPT> ().JumpGaugePercent;
			_JumpGaugeBar.ClipRect = new Rect (0f, 0f, per, 1f);

			MonoSingleton<AudioManager> .inst.AudioPlay (AudioManager.SoundEff._ClickClip);
			MonoSingleton<GoogleAnalyticsManager> .inst.LogEvent ("BUY", "JumpGauge");
		} else {
			MonoSingleton<MINIGAME_JUMP_MANAGER> .inst._BuyGoldManager.GoldOpen ();
		}
	}

	/// <summary>
	/// Costs 5 gold, saves the data, and sets health to the manager's MaxHealth, whatever the
	/// current health is.
	/// </summary>
	private void HealthUp() {
		if (DataManager.SharedInstance.Gold >= 5) {
			MonoSingleton<GoogleAnalyticsManager> .inst.LogEvent ("BUY", "HealthUp");

			MonoSingleton<MINIGAME_JUMP_MANAGER> .inst.CoinChange (-5);

		    MonoSingleton<MINIGAME_JUMP_MANAGER> .inst.CoinMoveBackEvent( this.gameObject.transform.position.pZ(-10f), 0f, 5);

			DataManager.SharedInstance.SaveData ();
			MonoSingleton<MINIGAME_JUMP_MANAGER> .inst.HealthCount= MonoSingleton<MINIGAME_JUMP_MANAGER> .inst.MaxHealth;

			MonoSingleton<MINIGAME_JUMP_MANAGER> .inst.HealthChange ();
			MonoSingleton<AudioManager> .inst.AudioPlay (AudioManager.SoundEff._GaugeUpClip);
		} else {
			MonoSingleton<MINIGAME_JUMP_MANAGER> .inst._BuyGoldManager.GoldOpen ();
		}
	}


}
