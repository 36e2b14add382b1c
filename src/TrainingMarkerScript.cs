/*
 * Drags a marker that follows the pointer while the primary button is held, turning on a trail and
 * a 2D trigger collider only during the press. Any instantiated "Fly(Clone)" object that the
 * trigger touches while it is still tweening is stopped, switched to its "Die" child, split apart
 * and destroyed. SetPlaying(false) turns the marker off.
 */
using UnityEngine;

public class TrainingMarkerScript : MonoBehaviour 
{
    TrailRenderer _trailRenderer;

    bool _playing = true;

    void Awake()
    {
        _trailRenderer = GetComponent<TrailRenderer>();
        // The trail and the trigger stay off until a press, so no fly can be hit before the player
        // touches the screen.
        _trailRenderer.enabled = false;
        collider2D.enabled = false;
    }

    void Start()
    {

    }

    public void SetPlaying(bool playing)
    {
        _playing = playing;
        // Disabling also hides the trail and the collider at once; Update then returns early, so
        // they stay off until SetPlaying(true).
        if (!_playing)
        {
            _trailRenderer.enabled = false;
            collider2D.enabled = false;
        }
    }

    void Update()
    {
        if (!_playing) { return; }
        if (Input.GetMouseButtonDown(0))
        {
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0.0f)).pZ(10.0f);
            collider2D.enabled = true;
            _trailRenderer.enabled = true;
            // A 0.2 s trail time gives a short tail while dragging. It is set to 0 on release so
            // the old trail does not streak to the next press point.
            _trailRenderer.time = 0.2f;
        }

        if (Input.GetMouseButton(0))
        {
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0.0f)).pZ(10.0f);
        }

        if (Input.GetMouseButtonUp(0))
        {
            collider2D.enabled = false;
            _trailRenderer.enabled = false;
            _trailRenderer.time = 0.0f;
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // Checking isTweening means only a fly that is still moving is hit. Cancelling below
        // clears that state, so a second overlap does nothing, since FlyDie tweens only the
        // children.
        if (collider.gameObject.name == "Fly(Clone)" && LeanTween.isTweening(collider.gameObject))
        {
            LeanTween.cancel(collider.gameObject);

            collider.transform.FindChild("Main").gameObject.SetActive(false);
            collider.transform.FindChild("Die").gameObject.SetActive(true);
            AudioManager.inst.AudioPlay(AudioManager.SoundEff._CutClip);
            FlyDie(collider);
        }
    }

    void FlyDie(Collider2D collider)
    {
        Transform _Die = collider.transform.FindChild("Die");
        GameObject _Left = _Die.transform.FindChild("LEFT").gameObject;
        GameObject _Right = _Die.transform.FindChild("RIGHT").gameObject;
        LeanTween.rotateZ(_Left, 10f, 0.2f);
        LeanTween.rotateZ(_Right, -10f, 0.2f);
        LeanTween.moveLocalX(_Left, -0.5f, 0.2f);
        // The fly is destroyed when the 0.2 s split animation of the right half ends.
        LeanTween.moveLocalX(_Right, 0.5f, 0.2f).onComplete += () =>
        {
            Destroy(collider.gameObject);
        };
    }
}
