/*
 * On Start, hides sh002 under the floor that matches FloorHeight, then renames two sprites by
 * language. FloorHeight must be set before Start runs.
 */
using UnityEngine;

/// <summary>
/// 슬롯기와 슬롯기 주변 플랫폼.
/// </summary>
public class PlatformSlot : MonoBehaviour {
    private int _iFloor;
    private Transform[] _tFloor = new Transform[5];

    public int FloorHeight {
        get {
            return this._iFloor;
        }
        set {
            this._iFloor = value;
        }
    }

    public bool _bSlotOpen = false;

    private void Init() {
        Transform Floor = this.transform.FindChild("Floor" + _iFloor);

        if(Floor != null) {
            Floor.transform.FindChild("sh002").gameObject.SetActive(false);
        }

        // The sprite name is the current DataManager language prefix followed by free_spins. The
        // lucky_slot sprite below uses the same prefixing, so the sprite collection needs matching
        // names for each language.
        if(this.transform.FindChild("Floor1/sh002") != null) {
            tk2dSprite Spr = this.transform.FindChild("Floor1/sh002").GetComponent<tk2dSprite>();
            Spr.spriteId = Spr.GetSpriteIdByName(string.Format("{0}free_spins", DataManager.SharedInstance.Lang));
        }

        if(this.transform.FindChild("Type0/ImgText") != null) {
            tk2dSprite Spr = this.transform.FindChild("Type0/ImgText").GetComponent<tk2dSprite>();
            Spr.spriteId = Spr.GetSpriteIdByName(string.Format("{0}lucky_slot", DataManager.SharedInstance.Lang));
        }
    }

    private void Start() {
        Init();
    }
}
