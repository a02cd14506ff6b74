/*
 * On click, fires the "a2" trigger on the assigned Animator and swallows any exception. Also
 * offers a FindObjectOfType-cached Instance and ReShow, which starts a web-download coroutine.
 */
using UnityEngine;
using System.Collections;

public class close : MonoBehaviour {

	public GameObject png;
	public Animator a;
	private static close sInstance;
	
	public static bool isShowInsert = false;
	public static int adcont;
	
	void Start () {
	}
	public static close Instance {
		get {
			if (sInstance == null) {
				sInstance = FindObjectOfType<close> ();
			}
			return sInstance;
		}
	}
	void Update () {
	
	}
	public void ShowAdPNG(){
	}
	public void OnMouseDown(){

		try{
			a.SetTrigger("a2");
		}catch{}
	}

	public void ReShow(string url){
		StartCoroutine (ShowAd(url));
	}

	IEnumerator ShowAd(string url){
		url="http://creative-img.ymcdn.cn/1603/3b/84/1620fa984bbbb362-600x500.jpg";
		WWW www = new WWW(url);
		yield return www;
		yield return null;
	}
}
