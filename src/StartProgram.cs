/*
 * Drives the title scene: it preloads the Main scene without activating it, starts the GameFeat
 * Android plugin, picks the title art by system language and runs a tap-through help guide.
 * goStartFanc fades to black and activates Main only after both the fade has finished and loading
 * has reached 0.9. On Android, Escape opens a quit confirmation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Nend;

public class StartProgram : MonoBehaviour {

	AsyncOperation async;
	bool isHelp = false;
	int helpnum;
	GameObject help;
	GameObject nendAd;
	// Use this for initialization
	void Start () {
		async = Application.LoadLevelAsync("Main");
		// This holds the loaded scene back, and Unity then reports progress 0.9 until activation
		// is allowed, which goStart waits on.
		async.allowSceneActivation = false;

		//ADJを起動します。
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		
		//ADJ(GameFeat)をActivityから初期化
		AndroidJavaObject unityPlugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
		unityPlugin.CallStatic("activateGF", currentActivity, false, true, true);
		
		if(Application.systemLanguage == SystemLanguage.Japanese){
			GameObject.Find("title-eng").GetComponent<Renderer>().enabled = false;
			GameObject.Find("title-jp").GetComponent<Renderer>().enabled = true;
		}else{
			GameObject.Find("title-eng").GetComponent<Renderer>().enabled = true;
			GameObject.Find("title-jp").GetComponent<Renderer>().enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		if(isHelp){
			if(Input.GetMouseButtonDown(0)){
				// Page 8 is the last, so this tap closes the guide and re-enables the four menu
				// buttons that HelpStart disabled.
				if(helpnum == 8){
					Destroy(help);
					isHelp = false;
					GameObject.Find("GameStart").gameObject.GetComponent<Button>().interactable=true;
					GameObject.Find("Sound").gameObject.GetComponent<Button>().interactable=true;
					GameObject.Find("FreeGame").gameObject.GetComponent<Button>().interactable=true;
					GameObject.Find("HowToPlay").gameObject.GetComponent<Button>().interactable=true;
				}else{
					// Each tap replaces the current page with the next prefab, named by page
					// number and a jp or en suffix, for example help-3-en.
					Destroy(help);
					helpnum++;
					if(Application.systemLanguage == SystemLanguage.Japanese){
						help = (GameObject)Instantiate(Resources.Load("Prefabs/help/help-" + helpnum + "-jp"));
					}else{	
						 help = (GameObject)Instantiate(Resources.Load("Prefabs/help/help-" + helpnum + "-en"));
					}
				}
			}
		}

		if(Application.platform == RuntimePlatform.Android){
			if (Input.GetKeyDown(KeyCode.Escape)) {
				string message = string.Empty;
				if(Application.systemLanguage == SystemLanguage.Japanese){
					message = "終了しますか？";
				}else{
					message = "Quit Game?";
				}				
				DialogManager.Instance.SetLabel("Yes","No","Close");
				// The callback quits only when the result is true.
				DialogManager.Instance.ShowSelectDialog(message,(result)=>{
					if(result){
						Application.Quit();
					}
				});
				return;
			}
		}
	}

	public void HelpStart(){
		// Find does not see the ad once it is hidden, so it is kept for the next time the guide opens.
		if(nendAd == null){
			nendAd = GameObject.Find("NendAd");
		}
		nendAd.SetActive(false);
		isHelp = true;
		// The guide always restarts at page 1.
		helpnum = 1;
		GameObject.Find("GameStart").gameObject.GetComponent<Button>().interactable=false;
		GameObject.Find("Sound").gameObject.GetComponent<Button>().interactable=false;
		GameObject.Find("FreeGame").gameObject.GetComponent<Button>().interactable=false;
		GameObject.Find("HowToPlay").gameObject.GetComponent<Button>().interactable=false;
		if(Application.systemLanguage == SystemLanguage.Japanese){
			help = (GameObject)Instantiate(Resources.Load("Prefabs/help/help-" + helpnum + "-jp"));
		}else{	
			 help = (GameObject)Instantiate(Resources.Load("Prefabs/help/help-" + helpnum + "-en"));
		}
	}

	public void goStartFanc(){
		StartCoroutine(goStart());
	}

	IEnumerator goStart(){
		// フェードが完了したらロード可能にする
		bool isCallBack = false; 
		CameraFade.StartAlphaFade( Color.black, false, 1.5f, 0.5f, ()=>{
			isCallBack = true;
		});

		// Both conditions must hold, loading at 0.9 and the fade callback fired, and the loop
		// rechecks once per frame.
		while( async.progress < 0.9f || !isCallBack){
			yield return new WaitForEndOfFrame();
		}
		
		// Allowing activation lets the preloaded Main scene replace the title scene.
		async.allowSceneActivation = true;

	}
}
