/*
 * Fetches remote JSON settings for the running Version, caches them in PlayerPrefs and static
 * fields, saves downloaded images to persistent storage, and reports progress through the static
 * ServerProgress, which other screens poll until it equals 100. Update starts LoadXml, and LoadXml
 * awaits each loader in a fixed order. IsReloadNeed fills the access flags that LoadXml branches
 * on. LoadLocalAccess fills GameLocalSetting and ReloadresouceNeed, which the image, SDK, channel
 * and preference loaders all read. Failures are reported through LoadFailed, LoadFailedNumber (1,
 * 2 or 4) and LoadFailedWord.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using System.Xml.Serialization;
using System;
using System.Security.Cryptography;
using SimpleJSON;


public class Server_Miririo : MonoBehaviour {
  private static Server_Miririo sInstance;
  public bool OffLineMode;
	/// <summary>
	/// LoadLocalAccess sets this to true when the served UpdateCode differs from the saved one or
	/// nothing is cached. Nothing here sets it back to false, and setting it true in the Inspector
	/// forces a full reload.
	/// </summary>
	public bool ReloadresouceNeed;
  public bool LogShow;
   public JFSocket mJFsocket;

	public string serverlocal = "http://203.0.113.15/setting/giveitup2";
	public string time="http://203.0.113.15/datetime.php";
	public string exchange = "http://203.0.113.15//op/index.php/Api/Excode/verify";
	public string accesstoken=string.Empty;
	public string UpLoadSocreWeb="http://192.168.1.8/demo.cgi?";
	public string Version=string.Empty;
	public string CurrentChannel=string.Empty;

	string isWebAccess=string.Empty;
	string isLocalAccess=string.Empty;
	string MyMac=string.Empty;
	public static ArrayList Pid_List= new ArrayList();
	public static ArrayList Pricefloat_List= new ArrayList();
	public static ArrayList Des_List= new ArrayList();
	public static string isUpdataNotice=string.Empty;
	public static string isLogControl=string.Empty;
	static string GameLocalSetting=string.Empty;
	public static string Security=string.Empty;
	public static string Md5Swtich=string.Empty;
	public static string GameAccessName=string.Empty;
	public static string GameAccessID=string.Empty;
	public static string isSDKNeed=string.Empty;
	public static string SDKKey=string.Empty;
	public static string SDKValue=string.Empty;
	public static string SDKPay=string.Empty;
	public static string LoadFailedWord=string.Empty;
	/// <summary>
	/// A full successful run reaches exactly 100. The failure paths in LoadLocalAccess,
	/// LoadSDKSetting and LoadChannelSetting subtract 10, so after one of them progress stops short
	/// of 100.
	/// </summary>
	public static int ServerProgress=0;
	/// <summary>
	/// Stays at -1 until a failure. It is 1 for the version index or missing cached data, 2 for the
	/// local settings, and 4 for the SDK or channel settings.
	/// </summary>
	public static int LoadFailedNumber=-1;
	public static bool LoadFailed=false;
	public static bool IsOnline=false;
	public static bool IsServerGoing = false;
	public static string Ad_platform=string.Empty;
	public static bool IsOnlineUpdate=false;
	public static string reward_type="-1";
	public static string reward_num="-1";
	public static bool isOnlineTime=false;
	public static bool istoday=false;
	public static bool isNewDay=false;
	public static string ADPlatform = string.Empty;
	public static string isUpDate=string.Empty;

	void Start () {

	}
	void Update () {

    // The load waits for the plugin values and a channel, because the SDK and channel URLs are
    // built from CurrentChannel. Clearing IsServerGoing makes each start a one-shot.
    if (IsServerGoing && Plugin_Miririo.SaveAppMD5 != string.Empty && CurrentChannel != string.Empty && Plugin_Miririo.SimKey != string.Empty) {
			ServerProgress = 0;
			IsServerGoing = false;
			StartCoroutine (LoadXml ());
		}
	}
	/// <summary>
	/// Looks up the scene instance on first access and caches it; returns null if no
	/// Server_Miririo exists in the scene.
	/// </summary>
	public static Server_Miririo Instance {
		get {
			if (sInstance == null) {
				sInstance = FindObjectOfType<Server_Miririo> ();
			}
			return sInstance;
		}
	}
	/// <summary>
	/// With both access flags "1" and no failures, progress is 10 (index) +10 (web) +10 (local) +30
	/// (inside LoadAllPNG) +10 +10 (SDK) +10 (channel) +10 (prefs) = 100. Without local access but
	/// with a saved UpdateCode, it is 20 + 80 = 100.
	/// </summary>
	IEnumerator LoadXml(){
		if(OffLineMode==false){
			IsOnline=true;
			LoadFailed=false;
			yield return StartCoroutine (IsReloadNeed ());
			ServerProgress+=10;
			// After a failed index request isWebAccess is empty, so this falls to the cached
			// check. A device that has loaded before continues, and a first run fails with code 1.
			if (isWebAccess == "1") {
				yield return StartCoroutine (LoadWebAccess ());
				ServerProgress+=10;
			} else {
				if (PlayerPrefs.GetString ("UpdateCode") != string.Empty) {
					ServerProgress+=10;
				} else {
					IsOnline=false;
					LoadFailed=true;
					LoadFailedNumber=1;
					LoadFailedWord="1:Never Load Data,Load Failed";
					PrintLocal("[LoadXml:Failed]"+LoadFailedWord);
				}
			}

			if (isLocalAccess == "1") {
				yield return StartCoroutine (LoadLocalAccess ());
				ServerProgress+=10;
				yield return StartCoroutine (LoadAllPNG());
				ServerProgress+=10;
				yield return StartCoroutine (LoadSDKSetting ());
				ServerProgress+=10;
				yield return StartCoroutine (LoadChannelSetting ());
				ServerProgress+=10;
				yield return StartCoroutine (LoadAllPlayerPrefs ());
				ServerProgress+=10;
				// Progress already reached 100 at the previous step, so other screens may proceed
				// while the time check is still running.
				yield return StartCoroutine (LoadTime ());
				// UpdateCode is saved only after every local step has run and the SDK and channel
				// settings loaded (no failure 4), so an interrupted or failed run is retried on the
				// next launch.
				if(LoadFailedNumber!=4){
					PlayerPrefs.SetString("UpdateCode",isUpDate);
				}
			} else {
				if (PlayerPrefs.GetString ("UpdateCode") != string.Empty) {
					ServerProgress+=80;
				} else {
					IsOnline=false;
					LoadFailed=true;
					LoadFailedNumber=1;
					LoadFailedWord="1:Never Load Data,Load Failed";
					PrintLocal("[LoadXml:Failed]"+LoadFailedWord);
				}
			}
		}else{
			IsOnline=false;
		}
	}

  
		/// <summary>
		/// Top-level keys are versions, and each version's Android node supplies four strings. A
		/// missing version or a request error sets code 1 and leaves the access flags empty.
		/// </summary>
		IEnumerator IsReloadNeed(){
			string web = serverlocal+"/GameDataLoad.json";
			WWW w = new WWW(web);

		yield return w;

		if(w.isDone && w.error==null){
				var N = JSON.Parse(w.text);
				if (N [Version].Count != 0) {
						IsOnline=true;
						isWebAccess=N[Version]["Android"]["WebAccess"].Value;
						isLocalAccess=N[Version]["Android"]["LocalAccess"].Value;
						isUpdataNotice=N[Version]["Android"]["UpdataNotice"].Value;
						isLogControl=N[Version]["Android"]["LogControl"].Value;
						PrintLocal("[IsReloadNeed:Success]");
				} else {
					IsOnline=false;
					LoadFailed=true;
					LoadFailedNumber=1;
					LoadFailedWord="1:Don't Have The Setting Of Version:"+Version;
					PrintLocal("[IsReloadNeed:Failed]"+LoadFailedWord);
					isWebAccess=string.Empty;
					isLocalAccess=string.Empty;
				}
			} else{
				IsOnline=false;
				LoadFailed=true;
				LoadFailedNumber=1;
			LoadFailedWord = "1:"+web+" error "
				+"\n2:StateAccess:"+w.isDone.ToString()
					+"\n3:Error"+w.error;
				PrintLocal("[IsReloadNeed:Failed]"+LoadFailedWord);
			}
				// Runs on every outcome; after a failure isLogControl keeps its previous value,
				// which is empty on a first run.
				Plugin_Miririo._plugin.Call("FunctionL",new object[]
				                        {
					isLogControl,
			});
		}

	/// <summary>
	/// The whole parsed document is kept in GameLocalSetting for LoadAllPNG and LoadAllPlayerPrefs
	/// to reparse, so this must run first. The "...Buff" keys record whether settings were ever
	/// cached.
	/// </summary>
	IEnumerator LoadLocalAccess(){
		string web = serverlocal+"/GameLocalSetting.json";
		WWW w = new WWW(web);
		yield return w;
		if(w.isDone && w.error==null){
				var N = JSON.Parse(w.text);
				GameLocalSetting=N.ToString();
				if (N [Version].Count !=0) {
				isUpDate=N[Version]["UpdateCode"].Value;
				// For example, a saved "3" against a served "4" reloads everything.
				if(PlayerPrefs.GetString("UpdateCode")!=isUpDate||ReloadresouceNeed){
					ReloadresouceNeed=true;
					GameAccessName=N[Version]["GameAccessName"].Value;
					PlayerPrefs.SetString("GameAccessNameBuff",GameAccessName);
					GameAccessID=N[Version]["GameAccessID"].Value;
					PlayerPrefs.SetString("GameAccessIDBuff",GameAccessID);
					Security=N["Security"].Value;
					PlayerPrefs.SetString("SecurityBuff",Security);
					Md5Swtich=N[Version]["GameSetting"]["Channel"]["Md5Swtich"].Value;
					PlayerPrefs.SetString("Md5SwtichBuff",Md5Swtich);
						PrintLocal("[LoadLocalAccess:Success]");
				}else{
					// Same code but nothing cached: the settings are fetched anyway, and
					// UpdateCode is saved here rather than by LoadXml.
					if(PlayerPrefs.GetString("GameAccessNameBuff")==string.Empty&&PlayerPrefs.GetString("SecurityBuff")==string.Empty){
						ReloadresouceNeed=true;
						PlayerPrefs.SetString("UpdateCode",isUpDate);
						ReloadresouceNeed=true;
						GameAccessName=N[Version]["GameAccessName"].Value;
						PlayerPrefs.SetString("GameAccessNameBuff",GameAccessName);
						GameAccessID=N[Version]["GameAccessID"].Value;
						PlayerPrefs.SetString("GameAccessIDBuff",GameAccessID);
						Security=N["Security"].Value;
						PlayerPrefs.SetString("SecurityBuff",Security);
						Md5Swtich=N[Version]["GameSetting"]["Channel"]["Md5Swtich"].Value;
						PlayerPrefs.SetString("Md5SwtichBuff",Md5Swtich);
						PrintLocal("[LoadLocalAccess:Reload->Success]");
					}
					else{
						PrintLocal("[LoadLocalAccess]:Using Defalt,Courrent Verison "+isUpDate);
					}
				}
				} else{
				// No entry for this version: a device with cached settings keeps them, while one
				// without gets code 2 and loses the 10 points LoadXml adds next.
				if (PlayerPrefs.GetString("GameAccessNameBuff") == string.Empty&&PlayerPrefs.GetString("SecurityBuff")==string.Empty) {
					IsOnlineUpdate=true;
					LoadFailed=true;
					LoadFailedNumber=2;
					ServerProgress-=10;
					PrintLocal(LoadFailedNumber+":[LoadLocalAccessError]:No Data Setting,And You Hadn't Any Data With Version "+Version);
				} else {
					PrintLocal("[LoadLocalAccess]:No Data Setting,Keep Defalt");
				}
				}
		} else{
			IsOnline=false;
			LoadFailed=true;
			LoadFailedNumber=2;
			LoadFailedWord = "1:"+web+" error "
				+"\n2:StateAccess:"+w.isDone.ToString()
					+"\n3:Error"+w.error;
			PrintLocal("[LoadLocalAccess:Failed]"+LoadFailedWord);
		}
	}
	/// <summary>
	/// Without a reload the previous PlayerPrefs values stay. The file is chosen by channel:
	/// serverlocal + "/SDKSetting/" + CurrentChannel + ".json".
	/// </summary>
	IEnumerator LoadSDKSetting(){
		if(ReloadresouceNeed){
				string web = serverlocal+"/SDKSetting/"+CurrentChannel+".json";
				WWW w = new WWW(web);
			PrintLocal("[LoadSDKSetting]:web="+web);
				yield return w;
				if(w.isDone && w.error==null){
					var N = JSON.Parse(w.text);
					if(N[Version].Count!=0){
						PlayerPrefs.SetString("IsSDKChannel","1");
					isSDKNeed=N[Version]["SDKNeed"].Value;
						yield return StartCoroutine(SavePlayerPrefs("isSDKNeed",isSDKNeed));
						if(isSDKNeed=="1"){
							SDKKey=N[Version]["SDKKey"].Value;
							SDKValue=N[Version]["SDKValue"].Value;
							SDKPay=N[Version]["SDKPay"].Value;
							
							yield return StartCoroutine(SavePlayerPrefs("SDKKey",SDKKey));
							yield return StartCoroutine(SavePlayerPrefs("SDKValue",SDKValue));
							yield return StartCoroutine(SavePlayerPrefs("SDKPay",SDKPay));
							int countPID=1;
							// Reads PID1, PID2, ... until a paycode is empty. With PID1 and PID2
							// present, six keys are saved and the loop stops at PID3, so entries
							// after a gap are never read.
							do{
								string paycode = N[Version]["PID"+countPID]["paycode"].Value;
								if(paycode==string.Empty){
									break;
								}
								string pricefloat = N[Version]["PID"+countPID]["pricefloat"].Value;
								string des = N[Version]["PID"+countPID]["des"].Value;

								yield return StartCoroutine(SavePlayerPrefs("PID"+countPID+"paycode",paycode));
								yield return StartCoroutine(SavePlayerPrefs("PID"+countPID+"pricefloat",pricefloat));
								yield return StartCoroutine(SavePlayerPrefs("PID"+countPID+"des",des));
								countPID++;
							}while(true);
						PrintLocal("[LoadSDKSetting:Success]");
						}
					}else{
					// This is a failure only if a previous run stored isSDKNeed "1". Code 4 also
					// keeps LoadXml from saving the new UpdateCode.
					if( PlayerPrefs.GetString("isSDKNeed")=="1"){
						LoadFailedNumber=4;
						ServerProgress-=10;
						IsOnlineUpdate=true;
						PrintLocal("[LoadSDKSettingError:Never Have Data Setting Of Version "+Version+"]");
					}else{
						PrintLocal("[LoadSDKSetting:No Data Setting Of Version "+Version+",Keep Defalt]");
					}
					}
				}
				else{
				LoadFailedNumber=4;
				PrintLocal("[LoadSDKSetting:Failed]->Don't have such SDK channel->"+CurrentChannel);
				}
			}
		}
	IEnumerator LoadWebAccess(){
		yield return null;
	}
	/// <summary>
	/// The old file is deleted first. The texture is then re-encoded as PNG to
	/// persistentDataPath/keyword.qinsorce and its path is stored under "LoadPNG"+keyword, so a
	/// failed download leaves no file.
	/// </summary>
	IEnumerator LoadPNG(string url,string keyword){
		if (ReloadresouceNeed && url != string.Empty) {
				if(File.Exists( Application.persistentDataPath + "/"+keyword+".qinsorce")){
					File.Delete( Application.persistentDataPath + "/"+keyword+".qinsorce");
				}

			WWW  pngwww = new WWW(url);
				yield return pngwww;
				if( pngwww.isDone && pngwww.error==null && pngwww.texture != null){
					File.WriteAllBytes( Application.persistentDataPath +  "/"+keyword+".qinsorce",pngwww.texture.EncodeToPNG());
					PlayerPrefs.SetString("LoadPNG"+keyword,Application.persistentDataPath +  "/"+keyword+".qinsorce");
					PrintLocal("[LoadPNG]->LoadPNG"+keyword);
				}
			}
		}
		/// <summary>
		/// Each call writes one key and waits one frame, so a caller advances one frame per saved
		/// value.
		/// </summary>
		IEnumerator SavePlayerPrefs(string keyword,string keyvalue){
			PlayerPrefs.SetString(keyword,keyvalue);
			yield return null;
		}
/// <summary>
/// Compares only the day of the month: a server date on the 5th and a device date on the 5th give
/// ts 0. On a match, a missing "TodayTime" or one that differs from the device's day marks a new
/// day and sets Signed and DailyPopShow.
/// </summary>
IEnumerator LoadTime() {
				WWW	w = new WWW(time);
				yield return w;
			if( w.isDone && w.error==null){
					var serverDT = Convert.ToDateTime (w.text);  
					
		        	int ts = serverDT.Date.Day- DateTime.Now.Day; 
					if(ts==0){
						istoday=true;
					}else{
						istoday=false;
					}
					if(istoday){
						if(PlayerPrefs.GetString("TodayTime")==string.Empty){
									PlayerPrefs.SetString("TodayTime",serverDT.Date.Day.ToString());
									isNewDay=true;
						}else{
							if(System.DateTime.Now.Day.ToString()!=PlayerPrefs.GetString("TodayTime")){
							PlayerPrefs.SetString("TodayTime",serverDT.Date.Day.ToString());
							isNewDay=true;
							}else{
								isNewDay=false;
							}
						}
						if(isNewDay){
							PlayerPrefs.SetString("Signed","1");
							PlayerPrefs.SetInt("DailyPopShow",1);
						}
					}
					isOnlineTime=true;
					IsOnline=true;
			}else{
				isOnlineTime=false;   
				IsOnline=false;
			}
				
		}

		/// <summary>
		/// Posts appid, accesstoken and code to the exchange URL. Only an errorcode of "0" updates
		/// reward_type and reward_num; otherwise they keep their earlier values, "-1" before any
		/// success.
		/// </summary>
		public  IEnumerator Gift_GetPid(string code)
		{	

		string url=exchange;


		WWWForm form = new WWWForm();

					form.AddField("appid", GameAccessName);
					form.AddField("accesstoken",accesstoken);
					form.AddField("code",code);
	


		WWW getData = new WWW(url,form);
		yield return getData;

		if (getData.error != null)
		{
	
			yield return null;
		}
		else
		{
			var N = JSON.Parse(getData.text);
			string errorcodeString = N["errorcode"].Value;
			if(errorcodeString == "0")
			{

				reward_type = N["reward_type"].Value;
				reward_num = N["reward_num"].Value;

				print("valueString="+reward_type+"errmsgString="+reward_num);

			}
			else{
				yield return null;
			}

		}

		yield return null;
		}
	public void PrintLocal(string msg){
		if(LogShow){
			print(msg);
		}
	}

	/// <summary>
	/// Each of the five images adds 6 points whether or not its URL is set, 30 in all. The else
	/// branch adds the same 30, so both paths reach the same total.
	/// </summary>
	IEnumerator LoadAllPNG(){
		if(ReloadresouceNeed){
			int progressPerImage = 6;
			var N = JSON.Parse(GameLocalSetting);
			string url = N[Version]["GameSetting"]["Announcement"].Value;
			if(url!=string.Empty){
				yield return StartCoroutine(LoadPNG(url,"Announcement"));
			}
			ServerProgress+=progressPerImage;
			url=N[Version]["GameSetting"]["BackGround"].Value;
			if(url!=string.Empty){
				yield return StartCoroutine(LoadPNG(url,"BackGround"));
			}
			ServerProgress+=progressPerImage;
			url=N[Version]["GameSetting"]["SuperSell"]["BackGround"].Value;
			if(url!=string.Empty){
				yield return StartCoroutine(LoadPNG(url,"SuperSellBackGround"));
			}
			ServerProgress+=progressPerImage;
			url=N[Version]["GameSetting"]["SuperSell"]["Button"].Value;
			if(url!=string.Empty){
				yield return StartCoroutine(LoadPNG(url,"SuperSellButton"));
			}
			ServerProgress+=progressPerImage;
			url=N[Version]["GameSetting"]["DailyPop"].Value;
			if(url!=string.Empty){
				yield return StartCoroutine(LoadPNG(url,"DailyPop"));
			}
			ServerProgress+=progressPerImage;
		}else{
			ServerProgress+=10;
			ServerProgress+=10;
			ServerProgress+=10;
		}
	}

	IEnumerator LoadAllPlayerPrefs(){
		if(ReloadresouceNeed){
			var N = JSON.Parse(GameLocalSetting);
			string keyword =N[Version]["GameSetting"]["RoleList"]["Min"].Value;
			yield return StartCoroutine(SavePlayerPrefs("Min",keyword));
			keyword =N[Version]["GameSetting"]["RoleList"]["Max"].Value;
			yield return StartCoroutine(SavePlayerPrefs("Max",keyword));
			keyword =N[Version]["GameSetting"]["Channel"]["Md5Swtich"].Value;
			yield return StartCoroutine(SavePlayerPrefs("Md5Swtich",keyword));
			keyword =N[Version]["GameSetting"]["Channel"]["WechatShareSwitch"].Value;
			yield return StartCoroutine(SavePlayerPrefs("WechatShareSwitch",keyword));
		}
	}


	/// <summary>
	/// Values are stored under keys prefixed with CurrentChannel, so each channel keeps its own
	/// entries.
	/// </summary>
	IEnumerator LoadChannelSetting(){
		if(ReloadresouceNeed){
				string web = serverlocal+"/ChannelSetting/"+CurrentChannel+".json";
				WWW w = new WWW(web);
				yield return w;
				if(w.isDone&&w.error==null){
					var N = JSON.Parse(w.text);
					if(N[Version].Count!=0){
						string ADPlatform = N[Version]["ADPlatform"].Value;
						string CMd5Swtich = N[Version]["Md5Swtich"].Value;
						string WechatShareSwitch = N[Version]["WechatShareSwitch"].Value;
						string WechatLogo = N[Version]["WechatLogo"].Value;
						string UpdatePNG = N[Version]["UpdatePNG"].Value;
						string UpdatePNGLink = N[Version]["UpdatePNGLink"].Value;

						if(UpdatePNG!=string.Empty){
							yield return StartCoroutine(LoadPNG(UpdatePNG,"UpdatePNG"));
						}

						yield return StartCoroutine(SavePlayerPrefs(CurrentChannel+"ADPlatform",ADPlatform));
						yield return StartCoroutine(SavePlayerPrefs(CurrentChannel+"Md5Swtich",CMd5Swtich));

						yield return StartCoroutine(SavePlayerPrefs(CurrentChannel+"WechatShareSwitch",WechatShareSwitch));

						yield return StartCoroutine(SavePlayerPrefs(CurrentChannel+"WechatLogo",WechatLogo));

						yield return StartCoroutine(SavePlayerPrefs(CurrentChannel+"UpdatePNG",UpdatePNG));
						yield return StartCoroutine(SavePlayerPrefs(CurrentChannel+"UpdatePNGLink",UpdatePNGLink));
						PrintLocal("[LoadChannelSetting:Success]");
					}else{
						// LoadAllPlayerPrefs writes "Md5Swtich" only after this step, so on a
						// device's first run it is still empty here and a missing version entry
						// sets code 4.
						if(PlayerPrefs.GetString("Md5Swtich")!=string.Empty){
							PrintLocal("[LoadChannelSetting:No Data Setting Of Version "+Version+",Keep Defalt]");
						}else{
							ServerProgress-=10;
							IsOnline=false;
							LoadFailedNumber=4;
							PrintLocal("[LoadChannelSettingError:Never Have Data Setting Of Version "+Version+"]");
							IsOnlineUpdate=true;
						}
					}
				}else{
					ServerProgress-=10;
					IsOnline=false;
					LoadFailedNumber=4;
					LoadFailedWord = "LoadChannelSetting:"+web+" error "
						+"\n2:StateAccess:"+w.isDone.ToString()
							+"\n3:Error"+w.error;
					PrintLocal("[LoadChannelSetting:Failed]"+LoadFailedWord);
				}
		}
	}
}
