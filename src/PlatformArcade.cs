/*
 * Stores a floor height written through FloorHeight and a public open flag; the Init call made
 * from Start performs no work, and the floor array is never filled.
 */
using UnityEngine;

/// <summary>
/// 오락실 과 포켓몬 스토어 주변 플랫폼.
/// </summary>
public class PlatformArcade : MonoBehaviour {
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

    public bool _bArcadeOpen = false;

    private void Init() {
    }

    private void Start() {
        Init();
    }
}
