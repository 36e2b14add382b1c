/*
 * Builds and animates a rotating platform. PlatformSetting picks four or two arms at random and
 * parents a Gold pickup to one of them. It then places the hub at one of four fixed heights or,
 * for a moving platform, ping-pongs the hub between heights with a matching connector scale.
 * Update rotates the hub by a SpinSpeed-based amount each frame while the game is playing and
 * resets every arm's rotation. StopTween and ContinueTween pause and resume both the rotation and
 * the tweens.
 */
using UnityEngine;

/// <summary>
/// 회전하는 플랫폼
/// </summary>
public class PlatformSpin : MonoBehaviour {
    private GameObject[] MainPlatform = new GameObject[4];

    private GameObject SpinObject;
    private Transform CONNECT;
    private GameObject Gold;

    /// <summary>
    /// bSpin gates the per-frame rotation; StopTween clears it and ContinueTween sets it.
    /// </summary>
    private bool bSpin = true;
    private bool bMove = false;

    /// <summary>
    /// Start replaces this with a random value from -1 to -0.4, so every hub turns the same way at
    /// a varying rate.
    /// </summary>
    private float SpinSpeed = -1.0f;

    private void Start() {
        SpinSpeed = Random.Range(-1.0f, -0.4f);
    }

    private void Update() {
        if(SpinObject != null) {
            if(bSpin && MINIGAME_JUMP_MANAGER.inst.IsPlaying) {
                SpinObject.transform.Rotate(Vector3.zero.pZ(SpinSpeed));
            }

            // The arms are children of the hub, so their world rotation is zeroed after the hub
            // turns, keeping each arm level.
            for(int i = 0; i < MainPlatform.Length; i++) {
                MainPlatform[i].transform.rotation = Quaternion.Euler(Vector3.zero);
            }
        }

        // While play is stopped, both tweens are paused again every frame; ContinueTween resumes
        // them.
        if(!MINIGAME_JUMP_MANAGER.inst.IsPlaying) {
            LeanTween.pause(SpinObject);
            LeanTween.pause(CONNECT.gameObject);
        }
    }

    private void Init() {
        Gold = transform.FindChild("Gold").gameObject;
        SpinObject = transform.FindChild("MAIN_SPIN").gameObject;
        CONNECT = this.transform.FindChild("CONNECT");

        // Random.Range(0, 10) < 5 is true for 0 through 4, giving even odds. Otherwise
        // MainPlatform becomes two arms, 0 and 2, and arms 1 and 3 are hidden, which is why later
        // loops use MainPlatform.Length.
        if(Random.Range(0, 10) < 5) {
            for(int i = 0; i < MainPlatform.Length; i++) {
                MainPlatform[i] = SpinObject.transform.FindChild(string.Format("Platform{0}", i)).gameObject;
            }
        } else {
            MainPlatform = new GameObject[2];
            MainPlatform[0] = SpinObject.transform.FindChild(string.Format("Platform{0}", 0)).gameObject;
            MainPlatform[1] = SpinObject.transform.FindChild(string.Format("Platform{0}", 2)).gameObject;

            SpinObject.transform.FindChild(string.Format("Platform{0}", 1)).gameObject.SetActive(false);
            SpinObject.transform.FindChild(string.Format("Platform{0}", 3)).gameObject.SetActive(false);
        }

        // Gold is reparented to a random active arm so that it turns with the hub.
        Gold.transform.parent = MainPlatform[Random.Range(0, MainPlatform.Length)].transform;
        Gold.transform.localPosition = Vector3.zero.sYZ(0.8f, -0.1f);
        Gold.SetActive(true);

        if(!bMove) {
            // Hub height and connector y-scale come in pairs: 6 with 1.65, 4 with 1.45, 2 with
            // 1.2, and 0 with 1.0.
            switch(Random.Range(0, 4)) {
                case 0: {
                        SpinObject.transform.localPosition = SpinObject.transform.localPosition.sY(6.0f);
                        CONNECT.localScale = CONNECT.localScale.sY(1.65f);
                    }
                    break;

                case 1: {
                        SpinObject.transform.localPosition = SpinObject.transform.localPosition.sY(4.0f);
                        CONNECT.localScale = CONNECT.localScale.sY(1.45f);
                    }
                    break;

                case 2: {
                        SpinObject.transform.localPosition = SpinObject.transform.localPosition.sY(2.0f);
                        CONNECT.localScale = CONNECT.localScale.sY(1.2f);
                    }
                    break;

                case 3: {
                        SpinObject.transform.localPosition = SpinObject.transform.localPosition.sY(0);
                        CONNECT.localScale = CONNECT.localScale.sY(1.0f);
                    }
                    break;
            }
        } else {
            SpinObject.transform.localPosition = SpinObject.transform.localPosition.sY(0);
            CONNECT.localScale = CONNECT.localScale.sY(1.0f);

            // The moving variant starts at the lowest pairing and tweens to the highest over 3 s
            // each way, looping back and forth.
            LeanTween.moveLocalY(SpinObject, 6.0f, 3.0f)
               .setEase(LeanTweenType.linear)
               .setLoopPingPong()
               .setUseEstimatedTime(true);

            LeanTween.scaleY(CONNECT.gameObject, 1.65f, 3.0f)
                .setEase(LeanTweenType.linear)
                .setLoopPingPong()
                .setUseEstimatedTime(true);
        }
    }

    /// <summary>
    /// Init runs here rather than in Awake or Start, so the arms, Gold and hub exist only after
    /// this call; each active arm is then renamed to _towername.
    /// </summary>
    public void PlatformSetting(string _towername, bool _bMove = false) {
        this.bMove = _bMove;
        Init();

        for(int i = 0; i < MainPlatform.Length; i++) {
            MainPlatform[i].name = _towername;
        }
    }

    public float ContinuePosition() {
        // Picks a random active arm, so repeated calls can return different x positions.
        return MainPlatform[Random.Range(0, MainPlatform.Length)].transform.position.x;
    }

    public void StopTween() {
        bSpin = false;

        LeanTween.pause(SpinObject);
        LeanTween.pause(CONNECT.gameObject);
    }

    public void ContinueTween() {
        bSpin = true;

        LeanTween.resume(SpinObject);
        LeanTween.resume(CONNECT.gameObject);
    }
}
