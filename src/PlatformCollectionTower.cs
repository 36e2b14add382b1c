/*
 * Caches a GIFT child in Awake only when one exists, and GIFT_On and GIFT_OFF toggle its
 * visibility. Both calls need that child to be present; _bCollectionOpen is a public flag.
 */
using UnityEngine;

/// <summary>
/// 캐릭터 뽑기나 아이템 뽑기 타워.
/// </summary>
public class PlatformCollectionTower : MonoBehaviour {
    private GameObject GetReward;
    private GameObject GiftObject;
    private GameObject GiftBG;
    private GameObject GiftBox;
    public bool _bCollectionOpen = false;

    private void Awake() {
        if(this.transform.FindChild("GIFT") != null) {
            GiftBox = this.transform.FindChild("GIFT").gameObject;
        }
    }

    public void GIFT_On() {
        GiftBox.SetActive(true);
    }

    public void GIFT_OFF() {
        GiftBox.SetActive(false);
    }

    private void Start() {
    }
}
