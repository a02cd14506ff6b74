/*
 * Drives the shop and revive panels: it shows and hides them, sends purchase requests to
 * GametoAndroid.instence.buy, and applies the results when buysuccess, buyfail or buyecho is
 * called back. Item counts live in PlayerPrefs and are mirrored on CmpBall.instence; each change
 * reloads the stored count, adjusts it and writes it back. The stored int "b" records where the
 * shop was opened from, and back uses it to choose how to return. Short messages appear in two
 * Text fields and are cleared by coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Shopping : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so instance points at the last Shopping to wake.
	/// </summary>
	public static Shopping instance;
	public GameObject shoppingimage;
	public GameObject relives;
	public GameObject relivesshop;
	
	public int relivenumber ;//复活币数量
	public int guardnumber ;//防护盾数量
	public int heartnumber ;//体力数量

	public int b;
	
	public Text textbuysuccess;
	public Text tili;

	public GameObject imagenew;
	public GameObject imagetilitanchuang;
	
	private static Dictionary<string, int> fd;
	
	void Awake () {
		instance = this;
	}
	/// <summary>
	/// All panels start hidden and both message texts start empty.
	/// </summary>
	void Start () {
		imagetilitanchuang.SetActive(false);
		shoppingimage.SetActive(false);
		relives.SetActive(false);
		relivesshop.SetActive(false);

		textbuysuccess.text=" ";
		tili.text=string.Empty;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	//点击商城按钮，人物进入商店的状态，点击按钮回游戏，点击“继续”，回几之前的状态
	public void back(){
		// timeScale goes back to 1 before any branch, so leaving the shop unpauses even when b
		// matches no case.
		Time.timeScale=1;
		//...战斗中进入商店，倒计时是停止的，点击x是继续倒计时，
		if(PlayerPrefs.GetInt("b") == 1){
			shoppingimage.SetActive(false);
			GameObject.Find("Main").GetComponent<Main>().enabled = true;
			
			GameObject.Find("spr_safeguard_bkg").GetComponent<Collider>().enabled=true;
			GameObject.Find("spr_heart_bkg").GetComponent<Collider>().enabled=true;

			PlayerPrefs.SetInt("b",0);
			// With b at 1, the check uses the in-memory count, but the decrement starts from the
			// stored count before Main.instance.relive runs; with none left, the ball ends through
			// Killbool.
			if(CmpBall.instence.relivesnumber>0){
				CmpBall.instence.relivesnumber=PlayerPrefs.GetInt("relivesnumber");
				CmpBall.instence.relivesnumber--;
				PlayerPrefs.SetInt("relivesnumber",CmpBall.instence.relivesnumber);
				Umeng.GA.Use("relive",1,0);
				Main.instance.relive();
			}
			
			else{
				Time.timeScale = 1;
				CmpBall.instence.Killbool();
			}

		}
		else if(PlayerPrefs.GetInt("b") == 2){
			// With b at 2, only Main and the two colliders resume, while 3, 4 and 5 each hand the
			// return to a different Main method. Every branch resets b to 0, so a later back call
			// only unpauses.
			GameObject.Find("Main").GetComponent<Main>().enabled = true;

			GameObject.Find("spr_safeguard_bkg").GetComponent<Collider>().enabled=true;
			GameObject.Find("spr_heart_bkg").GetComponent<Collider>().enabled=true;
			
			shoppingimage.SetActive(false);
			PlayerPrefs.SetInt("b",0);
		}
		
		else if(PlayerPrefs.GetInt("b")==3){
			shoppingimage.SetActive(false);
			Main.instance.hometofanhui();
			PlayerPrefs.SetInt("b",0);
			
		}
		else if(PlayerPrefs.GetInt("b")==4){
			shoppingimage.SetActive(false);
			Main.instance.endtofanhui();
			PlayerPrefs.SetInt("b",0);
			
		}
		else if(PlayerPrefs.GetInt("b")==5){
			shoppingimage.SetActive(false);
			Main.instance.settofanhui();
			PlayerPrefs.SetInt("b",0);
			
		}
	}
	//没有下一个商品了，不需要使用了
	public void next(){
	}
	//商城界面的点击“购买”触发函数.
	public void buybutton(int prop)
	{
		Debug.Log("00000-"+prop);
		// Indexes 5, 6 and any other unlisted value request nothing. Index 2 is refused through
		// buyecho once buyhearttimes is stored as 1, which buysuccess sets after that purchase.
		switch(prop)
		{
		case 0:
			GametoAndroid.instence.buy("relive");
			break;
		//...防护盾
		case 1:
			GametoAndroid.instence.buy("safeguard");
			break;
		//...无限体力
		case 2:
			if(PlayerPrefs.GetInt("buyhearttimes") == 1){
				buyecho();
			}
			else{
				GametoAndroid.instence.buy("wuxianheart");
			}
			break;
		//...体力
		case 3:
			GametoAndroid.instence.buy("heart");
			break;
		//...体力 防护盾 复活币 套餐
		case 4:
			GametoAndroid.instence.buy("taocan1");
			break;
		//...购买复活并复活一次
		case 7:
			GametoAndroid.instence.buy("relivenow");
			break;
		}
	}
	
	//购买成功的处理函数
	public void buysuccess(string prop)
	{
		Umeng.GA.PaySource mType=default(Umeng.GA.PaySource);
		// Chooses the analytics pay source that matches GametoAndroid.umkey; a key with no match
		// keeps the enum's default value.
		if(GametoAndroid.umkey == "yxbbg"){
			mType=Umeng.GA.PaySource.yxbbg;
		}
		else if(GametoAndroid.umkey == "yxxiaomi"){
			mType=Umeng.GA.PaySource.yxxiaomi;
		}
		else if(GametoAndroid.umkey == "yxhuawei"){
			mType=Umeng.GA.PaySource.yxhuawei;
		}
		else if(GametoAndroid.umkey == "yx360"){
			mType=Umeng.GA.PaySource.yx360;
		}
		else if(GametoAndroid.umkey == "yxuc"){
			mType=Umeng.GA.PaySource.yxuc;
		}
		else if(GametoAndroid.umkey == "yxwdj"){
			mType=Umeng.GA.PaySource.yxwdj;
		}
		else if(GametoAndroid.umkey == "yxyouku"){
			mType=Umeng.GA.PaySource.yxyouku;
		}
		else if(GametoAndroid.umkey == "yxyyb1"){
			mType=Umeng.GA.PaySource.yxyyb1;
		}
		else if(GametoAndroid.umkey == "yxqqllq"){
			mType=Umeng.GA.PaySource.yxqqllq;
		}
		else if(GametoAndroid.umkey == "yxqqgj"){
			mType=Umeng.GA.PaySource.yxqqgj;
		}
		else if(GametoAndroid.umkey == "yxanzhi"){
			mType=Umeng.GA.PaySource.yxanzhi;
		}
		else if(GametoAndroid.umkey == "yxkupai"){
			mType=Umeng.GA.PaySource.yxkupai;
		}
		else if(GametoAndroid.umkey == "yxmeizu"){
			mType=Umeng.GA.PaySource.yxmeizu;
		}
		else if(GametoAndroid.umkey == "yxtaptap"){
			mType=Umeng.GA.PaySource.yxtaptap;
		}
		else if(GametoAndroid.umkey == "yxoppo"){
			mType=Umeng.GA.PaySource.yxoppo;
		}
		else if(GametoAndroid.umkey == "yxjinli"){
			mType=Umeng.GA.PaySource.yxjinli;
		}
		else if(GametoAndroid.umkey == "test1"){
			mType=Umeng.GA.PaySource.test1;
		}
		else if(GametoAndroid.umkey == "test2"){
			mType=Umeng.GA.PaySource.test2;
		}
		
		switch(prop){
		//...复活币
		case "relive":
			Umeng.GA.Pay(6,mType,"relives",10,0);
			// Every grant starts from the stored count, not the field, so a stored 3 relives
			// becomes 13 after this purchase.
			CmpBall.instence.relivesnumber=PlayerPrefs.GetInt("relivesnumber");
			CmpBall.instence.relivesnumber=CmpBall.instence.relivesnumber+10;
			PlayerPrefs.SetInt("relivesnumber",CmpBall.instence.relivesnumber);
			textbuysuccess.text="购买成功！";
			StartCoroutine(goumai());
			break;
		//...防护盾
		case "safeguard":
			Umeng.GA.Pay(6,mType,"safeguard",20,0);
			CmpBall.instence.safeguard=PlayerPrefs.GetInt("safeguard");
			CmpBall.instence.safeguard=CmpBall.instence.safeguard+20;
			PlayerPrefs.SetInt("safeguard",CmpBall.instence.safeguard);
			textbuysuccess.text="购买成功！";
			StartCoroutine(goumai());
			break;
		//...无限容量的体力
		case "wuxianheart":
			Umeng.GA.Pay(12,mType,"wuxianheart",1,0);
			Hearttimer.instence.BuyHeart();
			Hearttimer.instence.Saves ();
			// Storing buyhearttimes as 1 makes buybutton(2) answer with buyecho from then on, and
			// the heart popup closes with the fade plane's collider turned off.
			PlayerPrefs.SetInt("buyhearttimes",1);
			textbuysuccess.text = "购买成功！";
			StartCoroutine(goumai());
			imagetilitanchuang.SetActive(false);
			GameObject.Find("UI/Planefade").GetComponent<MeshCollider>().enabled=false;
			break;
		//...体力
		case "heart":
			Umeng.GA.Pay(6,mType,"heart",1,0);
			Hearttimer.instence.buyheart();
			textbuysuccess.text = "购买成功！";
			StartCoroutine(goumai());
			break;
		//...体力+防护盾15+复活币15
		case "taocan1":
			// Grants 15 relives, 15 safeguards and the same heart calls as wuxianheart, without
			// setting buyhearttimes.
			Umeng.GA.Pay(15,mType,"taocan1",1,0);
			//...复活币
			CmpBall.instence.relivesnumber=PlayerPrefs.GetInt("relivesnumber");
			CmpBall.instence.relivesnumber=CmpBall.instence.relivesnumber+15;
			PlayerPrefs.SetInt("relivesnumber",CmpBall.instence.relivesnumber);
			//...防护盾
			CmpBall.instence.safeguard=PlayerPrefs.GetInt("safeguard");
			CmpBall.instence.safeguard=CmpBall.instence.safeguard+15;
			PlayerPrefs.SetInt("safeguard",CmpBall.instence.safeguard);
			//...体力
			Hearttimer.instence.BuyHeart();
			Hearttimer.instence.Saves ();
			textbuysuccess.text="购买成功！";
			StartCoroutine(goumai());
			break;
		//...点击复活币里的购买，直接复活
		case "relivenow":
			Umeng.GA.Pay(2,mType,"relivenow",1,0);
			// One revive is added and spent at once, so the stored count ends where it began (0 →
			// 1 → 0). The revive shop then closes, Main and the colliders resume, b is cleared and
			// the ball revives.
			CmpBall.instence.relivesnumber=PlayerPrefs.GetInt("relivesnumber");
			CmpBall.instence.relivesnumber=CmpBall.instence.relivesnumber+1;
			PlayerPrefs.SetInt("relivesnumber",CmpBall.instence.relivesnumber);

			textbuysuccess.text="购买成功！";
			StartCoroutine(goumai());
			
			relivesshop.SetActive(false);
			GameObject.Find("Main").GetComponent<Main>().enabled = true;
			
			GameObject.Find("spr_safeguard_bkg").GetComponent<Collider>().enabled=true;
			GameObject.Find("spr_heart_bkg").GetComponent<Collider>().enabled=true;
			
			PlayerPrefs.SetInt("b",0);
			CmpBall.instence.relivesnumber=PlayerPrefs.GetInt("relivesnumber");
			CmpBall.instence.relivesnumber--;
			PlayerPrefs.SetInt("relivesnumber",CmpBall.instence.relivesnumber);
			Umeng.GA.Use("relive",1,0);
			Main.instance.relive();
			break;
		}
	}
	
	public void buyfail(){
		textbuysuccess.text="购买失败！";
		StartCoroutine(goumai());
	}
	
	public void buyecho(){
		textbuysuccess.text="该商品不可重复购买！";
		StartCoroutine(goumai());
	}
	
	/// <summary>
	/// WaitForSeconds follows scaled time, so while Time.timeScale is 0 the message stays until the
	/// game resumes, and otherwise clears after 0.5 s.
	/// </summary>
	IEnumerator goumai()
	{
		yield return new WaitForSeconds(.5f);
		textbuysuccess.text=string.Empty;
		tili.text=string.Empty;
		print("xiaoshi ");
	}

	public void huodetilihome(){
		tili.text="已获得4体力！";
		StartCoroutine(goumai());
	}
	public void huodetiliend(){
		// The leading newlines push this text lower in the shared field than the huodetilihome
		// text.
		tili.text="\n\n已获得4体力！";
		StartCoroutine(goumai());
	}
	
	public void dianjiADS(){
		tili.text="\n\n\n\n\n\n\n\n\n点击广告获得3游戏币\n（每日最多获得6游戏币）";
		StartCoroutine(guanggaoxiaoshi());
	}
	public void dianjiADSxiaoshi(){
		tili.text=string.Empty;
	}
	/// <summary>
	/// Shows the hint, asks GametoAndroid for the coin ad after 0.3 s, then clears the hint 1 s
	/// later.
	/// </summary>
	IEnumerator guanggaoxiaoshi()
	{
		yield return new WaitForSeconds(.3f);
		GametoAndroid.instence.showcoinsads();
		yield return new WaitForSeconds(1);
		tili.text=string.Empty;
		print("xiaoshi ");
	}
	public void huodejinbi(){
		tili.text="\n\n\n\n\n\n\n\n\n获得3游戏币！";
		StartCoroutine(goumai());
	}
	
	public void backshopping(){
	}
	
	//点击yes复活页的yes时，触发此函数
	public void yesrelive(){
		// The in-memory count decides. Above 0, one revive is spent from the stored count and
		// Main.instance.relive runs; otherwise the revive shop replaces the prompt.
		if(CmpBall.instence.relivesnumber>0){
			relives.SetActive(false);
			CmpBall.instence.relivesnumber=PlayerPrefs.GetInt("relivesnumber");
			CmpBall.instence.relivesnumber--;
			PlayerPrefs.SetInt("relivesnumber",CmpBall.instence.relivesnumber);
			Umeng.GA.Use("relive",1,0);
			Main.instance.relive();
		}
		else if(CmpBall.instence.relivesnumber<=0){
			relivesshop.SetActive(true);
			relives.SetActive(false);
		}
	}
	//点击no复活页的no时
	public void dontrelive(){
		// Closes both revive panels, unpauses, resumes Main and the colliders, then ends the ball
		// through Killbool.
		relives.SetActive(false);
		relivesshop.SetActive(false);
		Time.timeScale=1;
		GameObject.Find("Main").GetComponent<Main>().enabled = true;
		GameObject.Find("spr_safeguard_bkg").GetComponent<Collider>().enabled=true;
		GameObject.Find("spr_heart_bkg").GetComponent<Collider>().enabled=true;
		print("不复活");
		CmpBall.instence.Killbool();
	}
	
	
	public void buyrelive(){
		shoppingimage.SetActive(true);
		relivesshop.SetActive(false);
		// Setting b to 1 makes a later back call spend a revive or end the ball.
		PlayerPrefs.SetInt("b",1);
	}
	
	public void guide(){
		// Stores first as 2 and hides the guide image before resuming Main.
		PlayerPrefs.SetInt("first",2);
		imagenew.SetActive(false);
		GameObject.Find("Main").GetComponent<Main>().enabled = true;
	}
	
	public void tilitanhcuangback(){
		imagetilitanchuang.SetActive(false);
		GameObject.Find("UI/Planefade").GetComponent<MeshCollider>().enabled=false;
	}
}
