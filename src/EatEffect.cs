/*
 * Plays a short two-part effect: the first two child animators are shown and restarted together,
 * then hidden after 0.3 seconds of scaled time. Calling AnimPlay again stops the running coroutine
 * first, so an earlier timer can't hide a newer play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GalsafenUtils;

public class EatEffect : MonoBehaviour
{
  tk2dSpriteAnimator[] _anim = new tk2dSpriteAnimator[2]; // 마스크 보다 작을 경우 역참조 오류  mask // body

    void Start()
    {
        Init();
    }

    void Init()
    {
        for (int i = 0; i < _anim.Length; i++)
        {
            _anim[i] = transform.GetChild(i).GetComponent<tk2dSpriteAnimator>();
        }
    }

    public void AnimPlay()
    {
        StopCoroutine("AnimAction");
        StartCoroutine("AnimAction");
    }

    IEnumerator AnimAction()
    {
        for (int i = 0; i < _anim.Length; i++)
        {
            _anim[i].gameObject.SetActive(true);
            _anim[i].PlayFromFrame(0);
        }
        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < _anim.Length; i++)
        {
            _anim[i].gameObject.SetActive(false);
        }
    }
}
