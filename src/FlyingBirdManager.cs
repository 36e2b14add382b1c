/*
 * Each time the bird is enabled it takes a random height between 5 and 10, plays the bird sound,
 * flies 100 units left over 5 to 8 seconds, then disables itself so it can be enabled again.
 */
using UnityEngine;

public class FlyingBirdManager : MonoBehaviour 
{

    void OnEnable()
    {
        transform.position = transform.position.SetPositionY(Random.Range(5.0f, 10.0f));
        MonoSingleton<AudioManager>.inst.AudioPlay(AudioManager.SoundEff._BirdClip);
        LeanTween.moveX(this.gameObject, transform.position.x - 100.0f, Random.Range(5.0f, 8.0f)).onComplete += delegate
        {
            this.gameObject.SetActive(false);
        };
    }
}
