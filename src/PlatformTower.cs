/*
 * Builds and collapses a stacked tower platform. Awake fills TOWER_TOP and TOWER_TOP_CONNECT from
 * children when they are not assigned, and caches Gold and Meet under the top. TowerSetting names
 * the top and stacks up to five middle sections down to the chosen floor. TowerDestroy frees the
 * physics bodies and blasts them apart with smoke and sound; in record mode it also releases drop
 * gold when the player is charging and health remains. Destroy reports whether TowerDestroy has
 * run.
 */
using UnityEngine;

/// <summary>
/// 무너지고 쌓이는 플랫폼.
/// </summary>
public class PlatformTower : MonoBehaviour {
    public Transform TOWER_TOP;
    public Transform TOWER_TOP_CONNECT;
    public tk2dSpriteAnimator Smoke = null;

    private int _targetFloor;

    private GameObject Gold;
    private GameObject Meet;

    /// <summary>
    /// Only TowerDestroy writes this, setting it to true; nothing here clears it.
    /// </summary>
    private bool _destroy;
    public bool Destroy {
        get { return _destroy; }
    }

    /// <summary>
    /// All three entries must be assigned, because TowerDestroy activates each of them in record
    /// mode.
    /// </summary>
    public GameObject[] _dropGold = new GameObject[3];

    private void Awake() {
        Init();
    }

    private void Start() {
    }

    private void Init() {
        // Inspector references take priority, and child lookup only fills a null field. TOWER_TOP
        // must exist by the end, since Gold and Meet are found under it.
        if(TOWER_TOP == null && this.transform.FindChild("TOWER_TOP") != null) {
            TOWER_TOP = this.transform.FindChild("TOWER_TOP");
        }

        if(TOWER_TOP_CONNECT == null && this.transform.FindChild("TOWER_TOP_CONNECT") != null) {
            TOWER_TOP_CONNECT = this.transform.FindChild("TOWER_TOP_CONNECT");
        }

        Gold = TOWER_TOP.FindChild("Gold").gameObject;
        Meet = TOWER_TOP.FindChild("Meet").gameObject;
    }

    private void TOWER_Setting() {
        TOWER_TOP.localPosition = Vector3.zero;
        TOWER_TOP_CONNECT.localPosition = Vector3.zero.sY(-1.0f);

        // Sections below the target floor are positioned. The target section is positioned with
        // its TOWER_MIDDLE_CONNECT hidden, and higher sections are hidden. Section i sits at y =
        // -2.9 - 3.7 i, so i = 2 gives -10.3. Missing sections are skipped.
        for(int i = 0; i < 5; i++) {
            Transform _middle = this.transform.FindChild("TOWER_MIDDLE" + i);

            if(i < _targetFloor) {
                if(_middle != null) {
                    _middle.localPosition = Vector3.zero.sY(-2.9f + (-3.7f * i));
                }
            } else if(i == _targetFloor) {
                if(_middle != null) {
                    _middle.localPosition = Vector3.zero.sY(-2.9f + (-3.7f * i));

                    _middle.transform.Find("TOWER_MIDDLE_CONNECT").gameObject.SetActive(false);
                }
            } else {
                if(_middle != null) {
                    _middle.gameObject.SetActive(false);
                }

                // Skipping the activation below means only sections 0 through _targetFloor end up
                // shown.
                continue;
            }

            if(_middle != null) {
                _middle.gameObject.SetActive(true);
            }
        }
    }

    public void TowerSetting(int _floor, string TowerName) {
        _targetFloor = _floor;

        TOWER_TOP.name = TowerName;

        TOWER_Setting();
    }

    public void TowerDestroy() {
        Gold.SetActive(false);
        Meet.SetActive(false);

        _destroy = true;

        // Smoke must be assigned in the inspector; it is repositioned and its animation is played.
        Smoke.transform.position = Smoke.transform.position.sY(-13.5f);
        Smoke.gameObject.SetActive(true);
        Smoke.Play();

        AudioManager.inst.AudioPlay(AudioManager.SoundEff._CrainDesClip);
        AudioManager.inst.AudioPlay(AudioManager.SoundEff._BrokenClip);

        // TOWER_TOP's 2D collider is switched off, so it stops colliding while the pieces fall.
        TOWER_TOP.collider2D.enabled = false;

        // The connector is made fully dynamic before force is applied, since kinematic bodies
        // ignore forces. Each blast uses force 1000, radius 100 and upward modifier 10, centred on
        // a point derived from TOWER_TOP with a fresh random integer from -10 to 9 per body.
        TOWER_TOP_CONNECT.rigidbody.constraints = RigidbodyConstraints.None;
        TOWER_TOP_CONNECT.rigidbody.isKinematic = false;
        TOWER_TOP_CONNECT.rigidbody.useGravity = true;
        TOWER_TOP_CONNECT.rigidbody.AddExplosionForce(1000.0f, TOWER_TOP.transform.position.pXY(Random.Range(-10, 10), 20.0f), 100.0f, 10.0f);

        Rigidbody[] RigidbodyList = TOWER_TOP.GetComponentsInChildren<Rigidbody>();

        foreach(Rigidbody _rigid in RigidbodyList) {
            _rigid.useGravity = true;
            _rigid.AddExplosionForce(1000.0f, TOWER_TOP.transform.position.pXY(Random.Range(-10, 10), 20.0f), 100.0f, 10.0f);
        }

        // This covers the same sections 0 through _targetFloor that TOWER_Setting showed. Their
        // colliders stop being triggers so the pieces collide, except bodies named
        // TOWER_MIDDLE_CONNECT.
        for(int i = 0; i <= _targetFloor; i++) {
            Transform _middle = this.transform.FindChild("TOWER_MIDDLE" + i);

            Rigidbody[] RigidbodyList2 = _middle.GetComponentsInChildren<Rigidbody>();

            foreach(Rigidbody _rigid in RigidbodyList2) {
                _rigid.useGravity = true;
                _rigid.AddExplosionForce(1000.0f, TOWER_TOP.transform.position.pXY(Random.Range(-10, 10), 20.0f), 100.0f, 10.0f);

                if(_rigid.name != "TOWER_MIDDLE_CONNECT") {
                    _rigid.GetComponent<BoxCollider>().isTrigger = false;
                }
            }
        }

        if(DataManager.SharedInstance.GameType == EGameType.eRecord) {
            // Extra gold drops only in record mode, with a nonzero HealthCount and the player in
            // eCharging.
            if(MINIGAME_JUMP_MANAGER.inst.HealthCount != 0 && MINIGAME_JUMP_MANAGER.inst.Player.GetComponent<MINIGAME_JUMP_PLAYER_SCRIPT>().PlayerState == "eCharging") {
                MINIGAME_JUMP_MANAGER.inst.DestroyGoldOn(TOWER_TOP_CONNECT.position.sY(-10.0f));

                for(int i = 0; i < _dropGold.Length; i++) {
                    _dropGold[i].SetActive(true);

                    // Each drop piece falls to local y -20 over a random 0.4 to 1.0 s.
                    LeanTween.moveLocalY(_dropGold[i], -20.0f, Random.Range(0.4f, 1.0f));
                }
            }
        }
    }

    public void MeetOn() {
        Meet.SetActive(true);
        Meet.transform.localPosition = Meet.transform.localPosition.sX(Random.Range(-2.0f, 2.0f));
    }

    public void GoldOn() {
        Gold.SetActive(true);
        Gold.transform.localPosition = Gold.transform.localPosition.sX(Random.Range(-2.0f, 2.0f));
    }
}
