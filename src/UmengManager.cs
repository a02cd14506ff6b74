/*
 * Forwards app pause, resume and quit to Umeng analytics from a single object. That object is kept
 * across scene loads so reporting does not stop.
 */
using UnityEngine;
using Umeng;

public class UmengManager : MonoBehaviour {
    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }
    private void OnApplicationPause(bool isPause)
    {
        // The same callback reports both directions: true means pause and false means resume.
        if (isPause)
        {
            Umeng.Analytics.onPause();
        }
        else
        {
            Umeng.Analytics.onResume();
        }
    }
    void OnApplicationQuit()
    {
        Umeng.Analytics.onKillProcess();
    }
}
