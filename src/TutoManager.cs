/*
 * Runs a scripted jump tutorial that drives the player through TutoTouchDown and TutoTouchUp while
 * a hand sprite shows the presses. TutorialPlay steps through a short jump, a long jump and a
 * double jump, and before each step it waits for Next to set _Next, polling every 0.1 s.
 * DoubleJump freezes time in mid-air; the next Next goes through _SecondJump to
 * TutorialSecondJump, which resumes time, finishes the jump and shows the continue prompt. A Next
 * while that prompt is visible ends the tutorial.
 */
using UnityEngine;
using System.Collections;

public class TutoManager : MonoBehaviour 
{
    private GameObject _MainObject;

    private tk2dSprite _Hand;

    private GameObject _BoxObject;

    private MINIGAME_JUMP_PLAYER_SCRIPT _player;

    /// <summary>
    /// Set by Next and consumed by TutorialPlay, which clears it before starting each jump.
    /// </summary>
    private bool _Next;

    /// <summary>
    /// Once set, Next routes to TutorialSecondJump instead of only releasing TutorialPlay.
    /// </summary>
    private bool _SecondJump;

    /// <summary>
    /// Gates Next; stays false until TutoShow first runs.
    /// </summary>
    private bool _TutoPlaying;

    private GameObject _NextObject;

    private tk2dSprite _Continue;

    public bool _tutorial = false;

    void Start()
    {
        _tutorial = false;
        _player = MINIGAME_JUMP_MANAGER.inst.Player.GetComponent<MINIGAME_JUMP_PLAYER_SCRIPT>();
        _MainObject = transform.FindChild("MainObject").gameObject;
        _Hand = _MainObject.transform.FindChild("Hand").GetComponent<tk2dSprite>();
        _BoxObject = _MainObject.transform.FindChild("Box").gameObject;
        _NextObject = _MainObject.transform.FindChild("NEXT").gameObject;
        _Continue = _NextObject.transform.FindChild("Continue").GetComponent<tk2dSprite>();
        string lang = DataManager.SharedInstance.Lang;
        _Continue.spriteId = _Continue.GetSpriteIdByName(string.Format("{0}continue_to_play", lang));
        _Continue.gameObject.SetActive(false);
        _MainObject.SetActive(false);
    }

    void Update()
    {
        if (_MainObject.activeSelf)
        {
            // Keeps the box 3 units above the player while the overlay is shown.
            _BoxObject.transform.position = _BoxObject.transform.position.sXY(_player.transform.position.x, _player.transform.position.y + 3f);
        }
    }

    public void TutorialStart()
    {
        _tutorial = true;
        StartCoroutine("TutorialPlay");
    }

    public void TutoShow()
    {
        _TutoPlaying = true;

        _Hand.gameObject.SetActive(false);
        LeanTween.cancel(_NextObject);
        _NextObject.transform.localScale = Vector3.one;
        _NextObject.SetActive(true);
        // The NEXT pulse runs on real time so it still animates while DoubleJump has
        // Time.timeScale at 0.
        LeanTween.scale(_NextObject, Vector3.one * 1.2f, 0.3f).setEase(LeanTweenType.easeOutSine).setLoopPingPong().setUseEstimatedTime(true);
        // Places the box before activating the overlay, so it never appears at a stale position
        // for one frame.
        _BoxObject.transform.position = _BoxObject.transform.position.sXY(_player.transform.position.x, _player.transform.position.y + 3f);
        _MainObject.SetActive(true);
    }

    void TutoClose()
    {
        _MainObject.SetActive(false);
    }

    void Next()
    {
        if (!_TutoPlaying) { return; }

        AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);

        // The visible continue prompt marks the last step; a press then ends the tutorial instead
        // of advancing it.
        if (_Continue.gameObject.activeSelf)
        {
            _tutorial = false;
            TutoClose();
            return;
        }
        _Hand.gameObject.SetActive(true);
        _Next = true;
        if (_SecondJump)
        {
            TutorialSecondJump();
        }
    }    

    IEnumerator TutorialPlay()
    {
        yield return new WaitForSeconds(0.5f);
        TutoShow();

        while (!_Next)
        {
            yield return new WaitForSeconds(0.1f);
        }

        _Next = false;

        TutorialShortJump();
        // The touch goes down 0.1 s into the short jump; the check starts after it.
        yield return new WaitForSeconds(0.2f);

        // Polls until the player's state returns to "eNone", meaning the jump has finished.
        while (_player.PlayerState != "eNone")
        {
            yield return new WaitForSeconds(0.5f);
        }

        yield return new WaitForSeconds(1f);

        TutoShow();

        while (!_Next)
        {
            yield return new WaitForSeconds(0.1f);
        }

        _Next = false;

        TutorialLongJump();
        yield return new WaitForSeconds(0.1f);

        while (_player.PlayerState != "eNone")
        {
            yield return new WaitForSeconds(0.2f);
        }

        // A longer 3 s pause follows the long jump before the next prompt.
        yield return new WaitForSeconds(3f);

        TutoShow();

        while (!_Next)
        {
            yield return new WaitForSeconds(0.1f);
        }

        _Next = false;

        TutorialDoubleJump();
    }

    public void TutorialShortJump()
    {
        StartCoroutine("ShortJump");
    }

    IEnumerator ShortJump()
    {
        _NextObject.SetActive(false);
        _Hand.gameObject.SetActive(true);
        // The touch goes down at 0.1 s and up at 0.3 s, a 0.2 s hold.
        yield return new WaitForSeconds(0.1f);
        HandDown();
        _player.TutoTouchDown();
        yield return new WaitForSeconds(0.1f);
        HandUp();
        yield return new WaitForSeconds(0.1f);
        _player.TutoTouchUp();
        TutoClose();
    }

    public void TutorialLongJump()
    {
        StartCoroutine("LongJump");
    }

    IEnumerator LongJump()
    {
        _NextObject.SetActive(false);
        _Hand.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        HandUp();
        yield return new WaitForSeconds(0.2f);
        HandDown();
        _player.TutoTouchDown();
        // The touch goes down at 0.3 s and up at 1.5 s, a 1.2 s hold that is longer than the short
        // jump's.
        yield return new WaitForSeconds(1f);
        HandUp();
        yield return new WaitForSeconds(0.2f);
        _player.TutoTouchUp();
        TutoClose();
    }

    public void TutorialDoubleJump()
    {
        StartCoroutine("DoubleJump");
    }

    IEnumerator DoubleJump()
    {
        _NextObject.SetActive(false);
        _Hand.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        HandUp();
        yield return new WaitForSeconds(0.2f);
        HandDown();
        _player.TutoTouchDown();
        // A 0.6 s hold; 0.3 s after the release, time is frozen with the player in mid-air,
        // waiting for the second tap.
        yield return new WaitForSeconds(0.6f);
        _player.TutoTouchUp();
        HandUp();
        TutoClose();
        yield return new WaitForSeconds(0.3f);
        _SecondJump = true;
        TutoShow();
        Time.timeScale = 0f;
    }

    public void TutorialSecondJump()
    {
        // Time must resume first, because every WaitForSeconds in SecondJump uses scaled time and
        // would never finish at a time scale of 0.
        Time.timeScale = 1f;
        StartCoroutine("SecondJump");
    }

    IEnumerator SecondJump()
    {
        _NextObject.SetActive(false);
        _Hand.gameObject.SetActive(true);
        HandUp();
        yield return new WaitForSeconds(0.1f);
        HandDown();
        yield return new WaitForSeconds(0.1f);
        // The second tap holds for 0.1 s; once the player returns to "eNone", the continue prompt
        // is shown.
        _player.TutoTouchDown();
        HandUp();
        yield return new WaitForSeconds(0.1f);
        _player.TutoTouchUp();
        TutoClose();
        while (_player.PlayerState != "eNone")
        {
            yield return new WaitForSeconds(0.5f);
        }
        TutoShow();
        _Continue.gameObject.SetActive(true);
    }

    void HandDown()
    {
        // Swaps between two sprites in the hand's collection to show the finger down or up.
        _Hand.spriteId = _Hand.GetSpriteIdByName("son002");
    }

    void HandUp()
    {
        _Hand.spriteId = _Hand.GetSpriteIdByName("son001");
    }
}
