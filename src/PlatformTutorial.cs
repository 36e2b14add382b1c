/*
 * In the arcade game type only, Start finds the Meet child and makes it visible; otherwise the
 * child is left untouched.
 */
using UnityEngine;

/// <summary>
/// 튜토리얼 진행을 위한 오브젝트.
/// </summary>
public class PlatformTutorial : MonoBehaviour {
    private GameObject Meat;

    private void Start() {
        if(DataManager.SharedInstance.GameType == EGameType.eArcade) {
            Meat = transform.FindChild("Meet").gameObject;
            Meat.SetActive(true);
        }
    }
}
