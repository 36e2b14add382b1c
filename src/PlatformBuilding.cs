/*
 * Runs the police sequence for a building platform. Awake caches the Gold, Meet and Police
 * children, plus six floor children and each floor's window sprite. PoliceAction starts a
 * coroutine that sends the shared police car and officer to this building, then flashes windows
 * from index 5 - FloorHeight down to 0 with the local Police figure shown at each. When that pass
 * ends and the player is no longer mid-jump, the coroutine ends the game. PoliceStop cancels the
 * coroutine and restores the windows, so FloorHeight must be set before PoliceAction and left
 * unchanged afterwards.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 건물과 건물 주변 플랫폼.
/// </summary>
public class PlatformBuilding : MonoBehaviour {
    private int _iFloor;
    /// <summary>
    /// While true, the window loop in PolicePlay waits in 0.1 s steps before lighting the next
    /// window; PoliceStop resets it to false.
    /// </summary>
    private bool _bDelay;

    private Transform Police;
    private GameObject Gold;
    private GameObject Meet;

    /// <summary>
    /// Filled by index in Init from children Floor0 to Floor5, each of which needs a WINDOW child
    /// carrying a tk2dSprite.
    /// </summary>
    private Transform[] _tFloor = new Transform[6];
    private tk2dSprite[] _window = new tk2dSprite[6];

    public int FloorHeight {
        get { return _iFloor; }
        set { _iFloor = value; }
    }

    public bool PoliceDelay {
        get { return _bDelay; }
        set { _bDelay = value;
        }
    }

    private void Init() {
        Gold = transform.FindChild("Gold").gameObject;
        Meet = transform.FindChild("Meet").gameObject;
        Police = transform.FindChild("Police");

        for(int i = 0; i < _tFloor.Length; i++) {
            _tFloor[i] = this.transform.FindChild("Floor" + i);
            _window[i] = _tFloor[i].transform.FindChild("WINDOW").GetComponent<tk2dSprite>();
        }
    }

    private void Awake() {
        Init();
    }

    IEnumerator PolicePlay() {
        var _policeCar = MINIGAME_JUMP_MANAGER.inst.PoliceCar.gameObject;
        var _police = MINIGAME_JUMP_MANAGER.inst.Police.gameObject;

        // When the shared car is right of this building, its position is reset from the camera's x
        // minus 30 before the tween toward the building starts.
        if(_policeCar.transform.position.x > this.transform.position.x) {
            _policeCar.transform.position = _policeCar.transform.position.sX(Camera.main.transform.position.x - 30.0f);
        }

        // The car slides to this building's x over 0.4 s; the matching 0.4 s wait below holds the
        // officer back until the car arrives.
        LeanTween.moveX(_policeCar, this.transform.position.x, 0.4f).setEase(LeanTweenType.easeOutSine);

        AudioManager.inst.AudioPlay(AudioManager.SoundEff._CarBreakClip);

        yield return new WaitForSeconds(0.4f);

        AudioManager.inst.AudioPlay(AudioManager.SoundEff._Jump00Clip);

        _police.transform.position = _policeCar.transform.position.pXZ(-3.0f, 1.0f);
        _police.SetActive(true);

        // The officer moves horizontally over 0.4 s while two 0.2 s vertical tweens, the second
        // delayed by 0.2 s, raise it to 4 above the car and then bring it to 0.5 below; the 0.6 s
        // wait outlasts all three tweens.
        LeanTween.moveX(_police, this.transform.position.x, 0.4f);
        LeanTween.moveY(_police, _policeCar.transform.position.y + 4.0f, 0.2f).setEase(LeanTweenType.easeOutSine);
        LeanTween.moveY(_police, _policeCar.transform.position.y - 0.5f, 0.2f).setEase(LeanTweenType.easeInSine).setDelay(0.2f);

        yield return new WaitForSeconds(0.6f);
        
        _police.SetActive(false);

        // For example, FloorHeight 2 visits windows 3, 2, 1, 0. Each window is lit with WIN002 at
        // full alpha, shows Police for 0.1 s, then goes back to WIN001 at alpha 0.7.
        for(int i = 5 - this._iFloor; i >= 0; i--) {
            while(_bDelay) {
                yield return new WaitForSeconds(0.1f);
            }

            _window[i].spriteId = _window[i].GetSpriteIdByName("WIN002");
            _window[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

            yield return new WaitForSeconds(0.1f);
            AudioManager.inst.AudioPlay(AudioManager.SoundEff._PoliceAttackClip);

            // The branches differ only in the scale value given to Police, so even and odd windows
            // show the figure mirrored.
            if(i % 2 == 0) {
                this.Police.localScale = Vector3.one.sX(-1);
                this.Police.position = _window[i].transform.position.pY(-0.05f);
            } else {
                this.Police.localScale = Vector3.one.sX(1);
                this.Police.position = _window[i].transform.position.pY(-0.05f);
            }

            this.Police.gameObject.SetActive(true);

            yield return new WaitForSeconds(0.1f);

            this.Police.gameObject.SetActive(false);
            _window[i].spriteId = _window[i].GetSpriteIdByName("WIN001");
            _window[i].color = new Color(1.0f, 1.0f, 1.0f, 0.7f);
        }

        // PlayerState is re-read every 0.1 s, so GameOver is held back while the player is in
        // eJumping or eDoubleJumping.
        string PlayerState = MINIGAME_JUMP_MANAGER.inst.Player.GetComponent<MINIGAME_JUMP_PLAYER_SCRIPT>().PlayerState;

        while(PlayerState == "eJumping" || PlayerState == "eDoubleJumping") {
            PlayerState = MINIGAME_JUMP_MANAGER.inst.Player.GetComponent<MINIGAME_JUMP_PLAYER_SCRIPT>().PlayerState;

            yield return new WaitForSeconds(0.1f);
        }

        MINIGAME_JUMP_MANAGER.inst.GameOver();
    }

    public void PoliceAction() {
        // Starting the coroutine by its string name is what lets PoliceStop cancel it by name.
        StartCoroutine("PolicePlay");
    }

    /// <summary>
    /// This undoes the same window range as PolicePlay, so FloorHeight must not change between the
    /// two calls. It also hides the officer that PolicePlay may be moving to the building, and
    /// clears PoliceDelay.
    /// </summary>
    public void PoliceStop() {
        StopCoroutine("PolicePlay");

        this.Police.gameObject.SetActive(false);
        MINIGAME_JUMP_MANAGER.inst.Police.gameObject.SetActive(false);

        for(int i = 5 - this._iFloor; i >= 0; i--) {
            _window[i].spriteId = _window[i].GetSpriteIdByName("WIN001");
            _window[i].color = new Color(1.0f, 1.0f, 1.0f, 0.7f);
        }

        this._bDelay = false;
    }

    /// <summary>
    /// Meet is shown with a random value from -2 to 2 applied to its local position; GoldOn does
    /// the same for Gold.
    /// </summary>
    public void MeetOn() {
        Meet.SetActive(true);
        Meet.transform.localPosition = Meet.transform.localPosition.sX(UnityEngine.Random.Range(-2.0f, 2.0f));
    }

    public void GoldOn() {
        Gold.SetActive(true);
        Gold.transform.localPosition = Gold.transform.localPosition.sX(UnityEngine.Random.Range(-2.0f, 2.0f));
    }
}
