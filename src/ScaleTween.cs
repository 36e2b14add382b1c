/*
 * Tweens the object's local scale toward a uniform m_Scale when it is enabled, looping back and
 * forth by default, and restores the scale saved in OriScale when it is disabled. TimeStop makes
 * the tween ignore Time.timeScale.
 */
using UnityEngine;

public class ScaleTween : MonoBehaviour
{
    public float m_Scale = 1f;
    public float m_Time = 1f;
    public LeanTweenType m_EaseType = LeanTweenType.linear;
    public bool Pingpong = true;
    public bool TimeStop =false;
    private Vector3 OriScale;

    void OnEnable()
    {
        OriScale = transform.localScale;
        if (Pingpong)
        {
            if (!TimeStop)
            {
                // The target is uniform: m_Scale 1.2 gives (1.2, 1.2, 1.2) even if the starting
                // scale was uneven, and each ping-pong cycle returns to that starting scale.
                LeanTween.scale(gameObject, Vector3.one * m_Scale, m_Time).setEase(m_EaseType).setLoopPingPong();
            }
            else
            {
                LeanTween.scale(gameObject, Vector3.one * m_Scale, m_Time).setEase(m_EaseType).setLoopPingPong().setUseEstimatedTime(true);
            }
        }
        else
        {
            if (!TimeStop)
            {
                LeanTween.scale(gameObject, Vector3.one * m_Scale, m_Time).setEase(m_EaseType);
            }
            else
            {
                LeanTween.scale(gameObject, Vector3.one * m_Scale, m_Time).setEase(m_EaseType).setUseEstimatedTime(true);
            }
        }
    }

    void OnDisable()
    {
        LeanTween.cancel(gameObject);
        transform.localScale = OriScale;
    }

}
