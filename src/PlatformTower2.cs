/*
 * Builds a stacked tower whose top rides up and down on an elevator shaft and can be blasted
 * apart. Setup matches the collapsing tower but also finds an Elv child under TOWER_TOP. After
 * stacking the sections, TowerSetting starts ping-pong tweens that lift the top and stretch the
 * shaft together. ElvCancel stops those tweens; TowerDestroy does not cancel them itself.
 * TowerDestroy frees the top, connector and section bodies and blasts them apart with sound.
 */
using UnityEngine;

/// <summary>
/// 무너지고 쌓이는 플랫폼.
/// </summary>
public class PlatformTower2 : MonoBehaviour {
    public Transform TOWER_TOP;
    public Transform TOWER_TOP_CONNECT;
    public Transform TOWER_ELV;

    private int _targetFloor;

    private GameObject Gold;
    private GameObject Meet;

    private void Awake() {
        Init();
    }

    private void Start() {
    }

    private void Init() {
        if(TOWER_TOP == null && this.transform.FindChild("TOWER_TOP") != null) {
            // TOWER_ELV is only looked up in this branch, so a TOWER_TOP assigned in the inspector
            // needs TOWER_ELV assigned there too.
            TOWER_TOP = this.transform.FindChild("TOWER_TOP");
            TOWER_ELV = TOWER_TOP.FindChild("Elv");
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

        // Sections up to and including _targetFloor are placed at y = -2.9 - 3.7 i, with the
        // target section's connector hidden; higher sections are hidden.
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

                continue;
            }

            if(_middle != null) {
                _middle.gameObject.SetActive(true);
            }
        }

        // The tweens start last, from the freshly reset TOWER_TOP position.
        TowerAnim();
    }

    private void TowerAnim() {
        // One random duration from 1 to 2 s is shared, so the top and the shaft stay in step.
        float _Duration = Random.Range(1.0f, 2.0f);
        // Travel height is (6 - _targetFloor) * 3.5; floor 2 gives 14 and a shaft scale of 15, so
        // lower target floors travel farther.
        LeanTween.moveLocalY(TOWER_TOP.gameObject, (6 - _targetFloor) * 3.5f, _Duration).setLoopPingPong();

        LeanTween.scaleY(TOWER_ELV.gameObject, 1.0f + ((6 - _targetFloor) * 3.5f), _Duration).setLoopPingPong();
    }

    public void TowerSetting(int _floor, string TowerName) {
        _targetFloor = _floor;

        TOWER_TOP.name = TowerName;

        TOWER_Setting();
    }

    public void ElvCancel() {
        // Cancelling rather than pausing means these tweens cannot be resumed later.
        LeanTween.cancel(TOWER_TOP.gameObject);
        LeanTween.cancel(TOWER_ELV.gameObject);
    }

    public void TowerDestroy() {
        AudioManager.inst.AudioPlay(AudioManager.SoundEff._CrainDesClip);
        AudioManager.inst.AudioPlay(AudioManager.SoundEff._BrokenClip);

        // Unlike the collapsing tower, the top itself becomes a free falling body with its 3D
        // collider off. Every child body's collider is made solid before the blast, using the same
        // random origin per body.
        TOWER_TOP.rigidbody.useGravity = true;
        TOWER_TOP.rigidbody.constraints = RigidbodyConstraints.None;
        TOWER_TOP.collider.enabled = false;

        TOWER_TOP_CONNECT.rigidbody.constraints = RigidbodyConstraints.None;
        TOWER_TOP_CONNECT.rigidbody.isKinematic = false;
        TOWER_TOP_CONNECT.rigidbody.useGravity = true;
        TOWER_TOP_CONNECT.rigidbody.AddExplosionForce(1000.0f, TOWER_TOP.transform.position.pXY(Random.Range(-10, 10), 20.0f), 100.0f, 10.0f);

        Rigidbody[] RigidbodyList = TOWER_TOP.GetComponentsInChildren<Rigidbody>();

        foreach(Rigidbody _rigid in RigidbodyList) {
            _rigid.useGravity = true;
            _rigid.collider.isTrigger = false;
            _rigid.AddExplosionForce(1000.0f, TOWER_TOP.transform.position.pXY(Random.Range(-10, 10), 20.0f), 100.0f, 10.0f);
        }

        // This covers the same sections 0 through _targetFloor that were shown, and colliders
        // other than TOWER_MIDDLE_CONNECT become solid.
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
