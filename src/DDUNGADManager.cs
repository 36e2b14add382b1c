/*
 * Shows and hides a promotional panel, closing the ad banner while it is open and restoring it on
 * close; the link action opens a store page and then closes the panel.
 */
using UnityEngine;
using GalsafenUtils;

public class DDUNGADManager : MonoBehaviour
{
    GameObject MainObject;

    public bool IsOpen
    {
        get {  return MainObject.activeSelf; }
    }

	void Start ()
    {
        MainObject = transform.FindChild("MainObject").gameObject;
        MainObject.SetActive(false);
    }

    public void Show()
    {
        AdmobManager.inst.BannerClose();
        MainObject.SetActive(true);
    }

    public void Close()
    {
        MainObject.SetActive(false);
        AdmobManager.inst.BannerOn();
    }

    void DDUNG_Link()
    {
        AudioManager.inst.AudioPlay(AudioManager.SoundEff._ClickClip);
        AppJumpManager.goDownloadLink("com.zenlalix.ddung");
        Close();
    }

}
