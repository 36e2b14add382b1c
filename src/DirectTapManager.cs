/*
 * On an Android device outside the editor, attaches the current thread to the JVM and starts the
 * DirectTap plugin with its icon size, corner position and full-screen orientation setting.
 */
using UnityEngine;
using GalsafenUtils;

public class DirectTapManager : MonoBehaviour {
    

    void Awake()
    {
        if (Application.platform == RuntimePlatform.Android && Application.isEditor == false)
        {
            //필수
            AndroidJNI.AttachCurrentThread();

            var directtap = new DirectTapPluginAndroid.Starter("YOUR_DIRECTTAP_APP_KEY");
            directtap.SetIconSize(100); // dp
            directtap.SetIconPosition("'top-left'"); //String , 'top-right'(더우) or 'top-left'
            directtap.SetFullScreenOrientation(2);
            directtap.Start();
        }
    }
}
