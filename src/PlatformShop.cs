/*
 * On Start, hides the sh002 child of the floor named after FloorHeight; for example, FloorHeight 3
 * hides Floor3/sh002. Nothing changes if no such floor exists. FloorHeight must therefore be set
 * before Start.
 */
using UnityEngine;

/// <summary>
/// 상점과 상점 주변 플랫폼.
/// </summary>
public class PlatformShop : MonoBehaviour {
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

    public bool _bShopOpen = false;

    private void Init() {
        Transform Floor = this.transform.FindChild("Floor" + _iFloor);

        if(Floor != null) {
            Floor.transform.FindChild("sh002").gameObject.SetActive(false);
        }
    }

    private void Start() {
        Init();
    }
}
