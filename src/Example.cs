/*
 * Starts Umeng analytics with logging on, then draws two buttons. One reports a level start and
 * the other a level finish, under the same level name.
 */
using UnityEngine;
using Umeng;

public class Example : MonoBehaviour {
    void Start () {
        Umeng.Analytics.StartWithAppKeyAndChannelId("app key", "App Store");
        Umeng.Analytics.SetLogEnabled(true);
    }

    private void OnGUI()
    {
        if (GUI.Button(new Rect(150, 100, 500, 100), "StartLevel"))
        {
            Umeng.GA.StartLevel("your level name");
        }
        if (GUI.Button(new Rect(150, 300, 500, 100), "FinishLevel"))
        {
            Umeng.GA.FinishLevel("your level name");
        }
    }
}
