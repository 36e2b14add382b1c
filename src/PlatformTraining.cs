/*
 * Stores a floor height written through FloorHeight and a public open flag; the Init call made
 * from Start performs no work.
 */
using UnityEngine;

/// <summary>
/// 트레이너의 방 과 방 주변 플랫폼.
/// </summary>
public class PlatformTraining : MonoBehaviour {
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

    public bool _bTrainingOpen = false;

    private void Init() {
    }

    private void Start() {
        Init();
    }
}
