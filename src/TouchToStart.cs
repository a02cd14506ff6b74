/*
 * Prints a message on click only after the splash has finished and server progress is exactly 100.
 */
using UnityEngine;

public class TouchToStart : MonoBehaviour {



	private AsyncOperation async;
	public static int adcont=0;


	void Start () {
	}
	
	void Update () {
	}

	public void ShowAdPNG(){
	}
	public  void OnMouseDown(){
		if(SplashScreenManager.issplashfinished&&Server_Miririo.ServerProgress==100){
			print("OnMouseDown");
		}
	}
}
