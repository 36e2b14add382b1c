/*
 * Plays the object's AudioSource, if it has one, and tweens the local position to m_Pos each time
 * the object is enabled; on disable it cancels the tween and puts the object back. OnEnable saves
 * the starting local position in OriPos for OnDisable to restore, so every enable starts from the
 * same place. The nested branches differ only in which options they add: ping-pong looping, a
 * start delay, and real-time timing.
 */
using UnityEngine;

public class MoveTween : MonoBehaviour 
{
    public Vector3 m_Pos = Vector3.zero;
    public float m_Time = 1f;
    public LeanTweenType m_EaseType = LeanTweenType.linear;
    public float m_delay = 0f;
    public bool pingpong;
    /// <summary>
    /// Captured on every enable and restored on disable, so a tween stopped halfway leaves no
    /// offset behind.
    /// </summary>
    private Vector3 OriPos;
    /// <summary>
    /// When true, the tween runs on real time through setUseEstimatedTime, so it keeps moving while
    /// Time.timeScale is 0.
    /// </summary>
    public bool TimeStop = false;

    void OnEnable()
    {
        if (GetComponent<AudioSource>() != null)
        {
            GetComponent<AudioSource>().Play();
        }
        OriPos = transform.localPosition;
        // m_Pos is an absolute local target, not an offset. With ping-pong and m_Time 1, the
        // object goes from OriPos to m_Pos in 1 s, comes back in 1 s, and repeats.
        if (pingpong)
        {
            // A zero delay takes the branch without setDelay; any other value postpones the start
            // by m_delay seconds.
            if (m_delay != 0f)
            {
                if(!TimeStop)
                {
                    LeanTween.moveLocal(gameObject, m_Pos, m_Time).setEase(m_EaseType).setDelay(m_delay).setLoopPingPong();
                }
                else
                {
                    LeanTween.moveLocal(gameObject, m_Pos, m_Time).setEase(m_EaseType).setDelay(m_delay).setLoopPingPong().setUseEstimatedTime(true);
                }
            }
            else
            {
                if (!TimeStop)
                {
                    LeanTween.moveLocal(gameObject, m_Pos, m_Time).setEase(m_EaseType).setLoopPingPong();
                }
                else
                {
                    LeanTween.moveLocal(gameObject, m_Pos, m_Time).setEase(m_EaseType).setLoopPingPong().setUseEstimatedTime(true);
                }
            }
        }
        else
        {
            if (m_delay != 0f)
            {
                if (!TimeStop)
                {
                    LeanTween.moveLocal(gameObject, m_Pos, m_Time).setEase(m_EaseType).setDelay(m_delay);
                }
                else
                {
                    LeanTween.moveLocal(gameObject, m_Pos, m_Time).setEase(m_EaseType).setDelay(m_delay).setUseEstimatedTime(true);
                }
            }
            else
            {
                if (!TimeStop)
                {
                    LeanTween.moveLocal(gameObject, m_Pos, m_Time).setEase(m_EaseType);
                }
                else
                {
                    LeanTween.moveLocal(gameObject, m_Pos, m_Time).setEase(m_EaseType).setUseEstimatedTime(true);
                }
            }
        }
    }

    void OnDisable()
    {
        // Cancels every LeanTween on this object, not only the one started in OnEnable, before the
        // position is reset.
        LeanTween.cancel(gameObject);
        transform.localPosition = OriPos;
    }
}
