/*
 * Scatters cloned cloud sprites across the background and drifts them. CloudManager.Start first
 * gives each of the three template children a sprite chosen by the game manager's BGColor. It then
 * clones each template once, plus a number of random picks: 10 in the Splash scene and 7
 * elsewhere. Outside Splash the clones spawn around the camera and are recorded, so CloudHide can
 * later slide them off screen. Cloud gives any object carrying it an endless side-to-side drift
 * when enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cloud : MonoBehaviour
{
    void OnEnable()
    {
        // Integer Range(-10,10) picks a target local x from -10 to 9. The ping-pong loop then
        // moves between the start and that target, each leg taking 15–20 s, until cancelled.
        LeanTween.moveLocalX(this.gameObject, Random.Range(-10, 10), Random.Range(15.0f,20.0f)).setLoopPingPong();   
    }    
}

public class CloudManager : MonoSingleton<CloudManager>
{
    /// <summary>
    /// Starts at the manager's z and grows by 0.01 per clone, giving every cloud its own depth.
    /// With at most 13 clones the growth stays below the 0.2 gap between layer bases (0.1, 0.3,
    /// 0.5), so layers never interleave.
    /// </summary>
    float _cloudPosZ;
    float _cloudPosBase;

    GameObject[] Cloud = new GameObject[3];

    int _cloudCount = 7;
    
    int[] posXd = new int[]{-1,1};       
    
    /// <summary>
    /// Only clones made outside the Splash scene are added, so CloudHide affects only those.
    /// </summary>
    List<GameObject> _CloudList = new List<GameObject>();

    void Init()
    {
        this._cloudPosZ = this.transform.position.z;       
        for(int i=0;i<this.Cloud.Length;i++)
        {
            Cloud[i] = this.transform.FindChild(i.ToString()).gameObject;
            // The sprite name combines BGColor, padded to two digits, with the template index:
            // BGColor 3 and i = 0 give "bg03-01".
            Cloud[i].GetComponent<tk2dSprite>().spriteId = Cloud[i].GetComponent<tk2dSprite>().GetSpriteIdByName(string.Format("bg{0:00}-{1}", MINIGAME_JUMP_MANAGER.inst.BGColor,(string.Format("0{0}", i+1))));
        }        
    }   
    
    public void Start()
    {
        Init();

        // Splash raises the random clone count from 7 to 10 and spreads clones over a wide fixed
        // area instead of around the camera.
        if(Application.loadedLevelName == "Splash")
        {
            _cloudCount = 10;
            for(int i=0 ;i<3;i++)
            {   
                if(i == 0)
                {
                    _cloudPosBase = 0.1f;
                }
                else if(i==1)
                {
                    _cloudPosBase = 0.3f;
                }
                else if(i==2)
                {
                    _cloudPosBase = 0.5f;
                }
                
                this._cloudPosZ += 0.01f;
                            
                // Each template is cloned once at a random x in -10..10 and y in -6..18
                // (Range(-2,6) × 3). Setting the parent after Instantiate keeps that world
                // position.
                GameObject cloud= Instantiate(this.Cloud[i], new Vector3(Random.Range(-1.0f, 1.0f) * 10f,  Random.Range(-2f, 6f) * 3f, _cloudPosBase + this._cloudPosZ), Quaternion.identity) as GameObject;
                cloud.transform.localScale = Vector3.one * Random.Range(0.6f, 1.4f);
                cloud.SetActive(true);
                cloud.transform.parent = this.transform;
            }
       
            for(int i=0;i<_cloudCount;i++)
            {
                // Picks one of the three templates at random. Its index sets the base depth the
                // same way as the first loop: 0.1, 0.3 or 0.5.
                int kBg = Random.Range(0,3);
                if(kBg == 0)
                {
                    _cloudPosBase = 0.1f;
                }
                else if(kBg==1)
                {
                    _cloudPosBase = 0.3f;
                }
                else if(kBg==2)
                {
                    _cloudPosBase = 0.5f;
                }
              
                this._cloudPosZ += 0.01f;
                        
                GameObject cloud= Instantiate(this.Cloud[kBg], new Vector3(Random.Range(-3f, 3f) * 3f, Random.Range(-2f, 6f) * 3f, _cloudPosBase + this._cloudPosZ), Quaternion.identity) as GameObject;
                cloud.transform.localScale = Vector3.one * Random.Range(0.6f, 1.4f);
                cloud.SetActive(true);
                cloud.transform.parent = this.transform;
            }
           
        }
        else
        {
            for(int i=0 ;i<3;i++)
            {   
                if(i == 0)
                {
                    _cloudPosBase = 0.1f;
                }
                else if(i==1)
                {
                    _cloudPosBase = 0.3f;
                }
                else if(i==2)
                {
                    _cloudPosBase = 0.5f;
                }
                
                this._cloudPosZ += 0.01f;
                
                // x lands 3 to 10 units left or right of the camera, with posXd choosing the side.
                // For example, camera x 5, offset 4 and side -1 give x = 1.
                float x = Camera.main.transform.position.x +  Random.Range(3f, 10f) * posXd[Random.Range(0,2)];
                        
                GameObject cloud= Instantiate(this.Cloud[i], new Vector3(x, Random.Range(3f, 4.5f) * 3f, _cloudPosBase + this._cloudPosZ), Quaternion.identity) as GameObject;
                cloud.transform.localScale = Vector3.one * Random.Range(0.6f, 1.4f);
                cloud.SetActive(true);
                cloud.transform.parent = this.transform;
                
                this._CloudList.Add(cloud);
            }
       
            for(int i=0;i<_cloudCount;i++)
            {
                int kBg = Random.Range(0,3);
                if(kBg == 0)
                {
                    _cloudPosBase = 0.1f;
                }
                else if(kBg==1)
                {
                    _cloudPosBase = 0.3f;
                }
                else if(kBg==2)
                {
                    _cloudPosBase = 0.5f;
                }
              
                this._cloudPosZ += 0.01f;
                
                float x = Camera.main.transform.position.x +  Random.Range(3f, 10f) * posXd[Random.Range(0,2)];
                        
                // These random clones sit lower (y 2 to 12) and smaller (scale 0.6–1) than the
                // template clones, which sit at y 9 to 13.5.
                GameObject cloud= Instantiate(this.Cloud[kBg], new Vector3(x, Random.Range(0.5f, 3f) * 4f, _cloudPosBase + this._cloudPosZ), Quaternion.identity) as GameObject;
                cloud.transform.localScale = Vector3.one * Random.Range(0.6f, 1f);
                cloud.SetActive(true);
                cloud.transform.parent = this.transform;
                
                this._CloudList.Add(cloud);
            }
        }
    }
    
    /// <summary>
    /// Cancels every tween on each listed cloud, including any drift started by Cloud. It then
    /// slides the cloud to local x -40 or 40 over 2 s with an ease-in-back. Clearing the list makes
    /// a second call do nothing.
    /// </summary>
    public void CloudHide()
    {
        int[] kx = new int[]{-40, 40};

        foreach(GameObject cloud in _CloudList)
        {
            LeanTween.cancel(cloud);
            LeanTween.moveLocalX(cloud, kx[Random.Range(0,2)]  , Random.Range(2.0f,2.0f)).setEase(LeanTweenType.easeInBack);
        }       
        this._CloudList.Clear();
    }
}
