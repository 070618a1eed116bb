/*
 * Button handlers for the game's UI: scene changes behind a fade, opening and closing the upgrade
 * menus, and buying upgrades. Every purchase reads and writes the save data held by the
 * DataControl found in Awake. It deducts money through MainProgram.change_money, then calls
 * check_start on the open menu so the menu shows the new state. Level upgrades cost (current level
 * + 1) times a per-item base price, so each purchase raises the next price; unlock upgrades cost a
 * flat price. Opening a menu disables the four main buttons and sets MainProgram.isButton, and
 * Dest_menu reverses both.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonPush : MonoBehaviour {
	[System.NonSerialized]
	DataControl dc;

	//キャラクター数
	int chara_num=11;

	//敵数
	int enemy_num=21;

	//激レア敵数
	int rare_enemy_num=3;

	/// <summary>
	/// Every handler below uses dc.data, so an object named "DataManager" with a DataControl must
	/// be active in the scene when this component wakes, because GameObject.Find skips inactive
	/// objects.
	/// </summary>
	void Awake(){
		dc = GameObject.Find ("DataManager").GetComponent<DataControl> ();
	}

	public void StartButton(){
		// The scene load is handed to CameraFade as a lambda instead of being called directly, so
		// the level change is tied to the fade. "Main" must be registered in the build settings
		// for LoadLevel to find it.
		CameraFade.StartAlphaFade(Color.black,false,1.5f,0.5f,()=>{
			//事前に『Main』というシーンを作っておく必要があります(シーンはFile＞BuildSettingで登録しておく)

			Application.LoadLevel("Main");

		});
	}

	public void GoTitle(){
		// last_time is kept in whole seconds and only ever moves forward here, so a clock set back
		// does not lower it.
		if (dc.data.last_time < System.DateTime.Now.Ticks/System.TimeSpan.TicksPerSecond) {
			// Dividing Ticks by TicksPerSecond drops the sub-second part; DateTime.Now is local
			// time, so the stored value follows the device clock.
			dc.data.last_time = System.DateTime.Now.Ticks/System.TimeSpan.TicksPerSecond;
		}
		// Saving happens before the fade is started, so last_time and the rest of dc.data are
		// written before the title scene loads.
		dc.save (true);

		CameraFade.StartAlphaFade(Color.black,false,1.5f,0.5f,()=>{
			
			Application.LoadLevel("Start");
			
		});
	}

	//メニュー画面を表示
	public void Disp_menu(){

		//メニュー画面を呼び出し、生成
		GameObject m1 = (GameObject)Instantiate(Resources.Load("Prefabs/Menu/upgrade_menu"),transform.position,transform.rotation);
		//配置指定し、親子付けをする
		m1.transform.position=new Vector3(0,30);
		// Passing false keeps the local values, so the (0,30) set above becomes an offset inside
		// the Canvas and is not read as a world point.
		m1.transform.SetParent (GameObject.Find ("Canvas").transform, false);

		//子の配置札メニューを呼び出し、生成
		GameObject m2 = (GameObject) Instantiate(Resources.Load("Prefabs/Menu/upgrade_menu_in"),transform.position,transform.rotation);
		//配置指定し、親子付けをする
		m2.transform.position=new Vector3(0,15);
		// m2 becomes a child of m1 at local (0,15), so destroying m1 also removes it.
		m2.transform.SetParent(m1.transform,false);

		//ボタンを押せないように直す
		GameObject.Find("Upgrade").GetComponent<Button>().interactable=false;
		// The buttons are looked up by name on every call, so each must exist and be active or
		// GetComponent is called on null.
		GameObject.Find("Special").GetComponent<Button>().interactable=false;
		GameObject.Find("Info").GetComponent<Button>().interactable=false;
		GameObject.Find("Title").GetComponent<Button>().interactable=false;
		// isButton is set to true together with the disabled buttons; Dest_menu is where both are
		// set back.
		GameObject.Find ("GameManager").GetComponent<MainProgram> ().isButton = true;
		// This frees the assets loaded through Resources.Load that nothing references any more; it
		// runs asynchronously.
		Resources.UnloadUnusedAssets ();
	}

	//メニュー画面を消去
	public void Dest_menu(){
		//オブジェクトの親ごと削除
		Destroy (transform.parent.gameObject);

		//ボタンを押せるように直す
		GameObject.Find("Upgrade").GetComponent<Button>().interactable=true;
		GameObject.Find("Special").GetComponent<Button>().interactable=true;
		GameObject.Find("Info").GetComponent<Button>().interactable=true;
		GameObject.Find("Title").GetComponent<Button>().interactable=true;
		GameObject.Find ("GameManager").GetComponent<MainProgram> ().isButton = false;
		Resources.UnloadUnusedAssets ();

	}

	//内側のメニュー画面を消去
	public void Dest_sub_menu(){
		// Only the sub-menu that holds this button is removed, and the top menu is built again.
		// The main buttons stay disabled, because only Dest_menu turns them back on.
		Destroy (transform.parent.gameObject);
		Disp_menu ();
		Resources.UnloadUnusedAssets ();
	}

	//基本画面を表示
	public void Disp_info_menu(){

		//ボタンを押せないように直す
		GameObject.Find("Upgrade").GetComponent<Button>().interactable=false;
		GameObject.Find("Special").GetComponent<Button>().interactable=false;
		GameObject.Find("Info").GetComponent<Button>().interactable=false;
		GameObject.Find("Title").GetComponent<Button>().interactable=false;
		GameObject.Find ("GameManager").GetComponent<MainProgram> ().isButton = true;

		GameObject.Destroy (GameObject.Find("Upgrade_menu(Clone)"));


		GameObject m1=(GameObject)Instantiate(Resources.Load("Prefabs/Menu/Info_Menu"),transform.position,transform.rotation);
		m1.transform.position=new Vector3(0,30);
		m1.transform.SetParent(GameObject.Find("Canvas").transform,false);

		// check_start runs once the menu sits under the Canvas; the purchase handlers call it
		// again after each change.
		m1.GetComponent<InfoMenu> ().check_start ();
		Resources.UnloadUnusedAssets ();
	}

	//キャラ画面を表示
	public void Disp_hero_menu(){

		GameObject.Destroy (GameObject.Find("Upgrade_menu(Clone)"));

		//キャラ画面の呼び出しとモデルデータのロード
		GameObject m1=(GameObject)Instantiate(Resources.Load("Prefabs/Menu/Hero_menu"),transform.position,transform.rotation);

		m1.transform.position=new Vector3(0,30);
		m1.transform.SetParent(GameObject.Find("Canvas").transform,false);

		//キャラモデルデータを呼び出しスライダー内に生成
		for (int i = 0; i < chara_num; i++) {
			// Panel resources are named by index: with chara_num 11 the loop loads "Hero 0"
			// through "Hero 10", and each one must exist.
			GameObject p = (GameObject)Instantiate (Resources.Load ("Prefabs/Menu/Hero_panel/Hero " + i), transform.position, transform.rotation);
			// Each panel goes under the Menu/SlideObject child of the new menu; with false it
			// keeps the prefab's local layout.
			p.transform.SetParent (m1.transform.FindChild ("Menu").gameObject.transform.FindChild ("SlideObject").gameObject.transform, false);
		}

		// check_start is called after the loop, once every panel has been parented.
		m1.GetComponent<HeroMenu> ().check_start ();
		Resources.UnloadUnusedAssets ();
	}

	//キャラ解放アップグレード
	public void upgrade_hero_open(int num){
		// Unlocking costs the flat price dc.upgrade_hero_open[num]. If money is short, nothing
		// changes and the menu is not refreshed.
		if (dc.data.money >= dc.upgrade_hero_open[num]) {
			dc.data.chara[num]=true;
			// change_money receives the new balance, not the amount spent.
			GameObject.Find ("GameManager").GetComponent<MainProgram> ().change_money (dc.data.money - dc.upgrade_hero_open[num]);
			// Found by clone name, so the Hero menu opened by Disp_hero_menu must still exist.
			GameObject.Find ("Hero_menu(Clone)").GetComponent<HeroMenu> ().check_start ();
		}
	}

	//キャラ登場確率アップグレード
	public void upgrade_hero_apr(int num){
		// Worked example: level 2 with a base of 100 costs (2+1)*100 = 300; after buying, the
		// level is 3 and the next purchase costs 400.
		if (dc.data.money >= (dc.data.chara_appear[num]+1)*dc.upgrade_hero_apr[num]) {
			// The charge uses the level from before the increment on the next line. Reversing the
			// two steps would charge the next level's price.
			GameObject.Find ("GameManager").GetComponent<MainProgram> ().change_money (dc.data.money - (dc.data.chara_appear [num] + 1) * dc.upgrade_hero_apr[num]);
			dc.data.chara_appear [num]+=1;
			GameObject.Find ("Hero_menu(Clone)").GetComponent<HeroMenu> ().check_start ();
		} 
	}

	//キャラ押したときの力アップグレード
	public void upgrade_hero_atk(int num){
		// Same pricing as the appear upgrade, based on chara_power[num].
		if (dc.data.money >= (dc.data.chara_power [num] + 1) * dc.upgrade_hero_atk[num]) {
			GameObject.Find ("GameManager").GetComponent<MainProgram> ().change_money (dc.data.money - (dc.data.chara_power [num] + 1) * dc.upgrade_hero_atk[num]);
			dc.data.chara_power [num] += 1;
			GameObject.Find ("Hero_menu(Clone)").GetComponent<HeroMenu> ().check_start ();
		} 
	}

	//キャラお金アップグレード
	public void upgrade_hero_mny(int num){
		// Same pricing, based on chara_money[num].
		if (dc.data.money >= (dc.data.chara_money [num] + 1) * dc.upgrade_hero_mny[num]) {
			GameObject.Find ("GameManager").GetComponent<MainProgram> ().change_money (dc.data.money - (dc.data.chara_money [num] + 1) * dc.upgrade_hero_mny[num]);
			dc.data.chara_money [num] += 1;
			GameObject.Find ("Hero_menu(Clone)").GetComponent<HeroMenu> ().check_start ();
		} 
	}

	//敵画面を表示
	public void Disp_enemy_menu(){

		GameObject.Destroy (GameObject.Find("Upgrade_menu(Clone)"));

		//敵画面の呼び出しとモデルデータのロード
		GameObject m1=(GameObject)Instantiate(Resources.Load("Prefabs/Menu/Enemy_menu"),transform.position,transform.rotation);

		m1.transform.position=new Vector3(0,30);
		m1.transform.SetParent(GameObject.Find("Canvas").transform,false);

		//敵モデルデータを呼び出しスライダー内に生成
		for (int i = 0; i < enemy_num; i++) {
			// With enemy_num 21 this loads "EnemyPanel 0" through "EnemyPanel 20".
			GameObject p = (GameObject)Instantiate (Resources.Load ("Prefabs/Menu/Enemy_panel/EnemyPanel " + i), transform.position,transform.rotation);
			p.transform.SetParent (m1.transform.FindChild ("Menu").gameObject.transform.FindChild ("SlideObject").gameObject.transform, false);
		}

		m1.GetComponent<EnemyMenu> ().check_start ();
		Resources.UnloadUnusedAssets ();
	}

	//敵解放アップグレード
	public void upgrade_enemy_open(int num){
		// Flat unlock price; on success the unlock flag is set, money is deducted and the enemy
		// menu is refreshed.
		if (dc.data.money >= dc.upgrade_enemy_open[num]) {
			dc.data.enemy[num]=true;
			GameObject.Find ("GameManager").GetComponent<MainProgram> ().change_money (dc.data.money - dc.upgrade_enemy_open[num]);
			GameObject.Find ("Enemy_menu(Clone)").GetComponent<EnemyMenu> ().check_start ();
		}
	}

	//敵登場確率アップグレード
	public void upgrade_enemy_apr(int num){
		// Cost is (enemy_appear[num] + 1) * base: level 0 with base 50 costs 50, and level 1 costs
		// 100.
		if (dc.data.money >= (dc.data.enemy_appear[num]+1)*dc.upgrade_enemy_apr[num]) {
			GameObject.Find ("GameManager").GetComponent<MainProgram> ().change_money (dc.data.money - (dc.data.enemy_appear [num] + 1) * dc.upgrade_enemy_apr[num]);
			dc.data.enemy_appear [num]+=1;
			GameObject.Find ("Enemy_menu(Clone)").GetComponent<EnemyMenu> ().check_start ();
		} 
	}

	//敵お金アップグレード
	public void upgrade_enemy_mny(int num){
		// Same level-scaled pricing, based on enemy_money[num].
		if (dc.data.money >= (dc.data.enemy_money[num] + 1) * dc.upgrade_enemy_mny[num]) {
			GameObject.Find ("GameManager").GetComponent<MainProgram> ().change_money (dc.data.money - (dc.data.enemy_money [num] + 1) * dc.upgrade_enemy_mny[num]);
			dc.data.enemy_money [num] += 1;
			GameObject.Find ("Enemy_menu(Clone)").GetComponent<EnemyMenu> ().check_start ();
		} 
	}

	//激レア敵画面を表示
	public void Disp_rare_enemy_menu(){

		GameObject.Destroy (GameObject.Find("Upgrade_menu(Clone)"));

		//激レア敵画面の呼び出しとモデルデータのロード
		GameObject m1=(GameObject)Instantiate(Resources.Load("Prefabs/Menu/RareEnemy_menu"),transform.position,transform.rotation);

		m1.transform.position=new Vector3(0,30);
		m1.transform.SetParent(GameObject.Find("Canvas").transform,false);

		//敵モデルデータを呼び出しスライダー内に生成
		for (int i = 0; i < rare_enemy_num; i++) {
			// With rare_enemy_num 3 this loads "RareEnemyPanel 0" through "RareEnemyPanel 2".
			GameObject p = (GameObject)Instantiate (Resources.Load ("Prefabs/Menu/RareEnemy_Panel/RareEnemyPanel " + i), transform.position,transform.rotation);
			p.transform.SetParent (m1.transform.FindChild ("Menu").gameObject.transform.FindChild ("SlideObject").gameObject.transform, false);
		}

		m1.GetComponent<RareEnemyMenu> ().check_start ();
		Resources.UnloadUnusedAssets ();
	}

	//激レア敵解放アップグレード
	public void upgrade_rare_enemy_open(int num){
		// Flat unlock price taken from dc.upgrade_rare_enemy_open.
		if (dc.data.money >= dc.upgrade_rare_enemy_open[num]) {
			dc.data.rare_enemy[num]=true;
			GameObject.Find ("GameManager").GetComponent<MainProgram> ().change_money (dc.data.money - dc.upgrade_rare_enemy_open[num]);
			GameObject.Find ("RareEnemy_menu(Clone)").GetComponent<RareEnemyMenu> ().check_start ();
		}
	}

	//激レア敵登場確率アップグレード
	public void upgrade_rare_enemy_apr(int num){
		// Level-scaled pricing, based on rare_enemy_appear[num].
		if (dc.data.money >= (dc.data.rare_enemy_appear[num]+1)*dc.upgrade_rare_enemy_apr[num]) {
			GameObject.Find ("GameManager").GetComponent<MainProgram> ().change_money (dc.data.money - (dc.data.rare_enemy_appear [num] + 1) * dc.upgrade_rare_enemy_apr[num]);
			dc.data.rare_enemy_appear [num]+=1;
			GameObject.Find ("RareEnemy_menu(Clone)").GetComponent<RareEnemyMenu> ().check_start ();
		} 
	}

	//射撃画面を表示
	public void Disp_shot_menu(){

		GameObject.Destroy (GameObject.Find("Upgrade_menu(Clone)"));

		//射撃画面の呼び出しとモデルデータのロード
		GameObject m1=(GameObject)Instantiate(Resources.Load("Prefabs/Menu/Shot_menu"),transform.position,transform.rotation);

		m1.transform.position=new Vector3(0,30);
		m1.transform.SetParent(GameObject.Find("Canvas").transform,false);

		m1.GetComponent<ShotMenu> ().check_start ();
		Resources.UnloadUnusedAssets ();
	}

	//射撃アップグレード
	public void upgrade_shot(int num){
		// Level-scaled pricing, based on shot[num]. The level goes up only after the charge is
		// applied.
		if (dc.data.money >= (dc.data.shot[num]+1)* dc.upgrade_shot[num]) {
			GameObject.Find ("GameManager").GetComponent<MainProgram> ().change_money (dc.data.money - (dc.data.shot[num]+1)* dc.upgrade_shot[num]);
			dc.data.shot[num]++;
			GameObject.Find ("Shot_menu(Clone)").GetComponent<ShotMenu> ().check_start ();
		} 
	}

	//放置画面を表示
	public void Disp_sleep_menu(){

		GameObject.Destroy (GameObject.Find("Upgrade_menu(Clone)"));

		//放置画面の呼び出しとモデルデータのロード
		GameObject m1=(GameObject)Instantiate(Resources.Load("Prefabs/Menu/Sleep_menu"),transform.position,transform.rotation);

		m1.transform.position=new Vector3(0,30);
		m1.transform.SetParent(GameObject.Find("Canvas").transform,false);


		m1.GetComponent<SleepMenu> ().check_start ();
		Resources.UnloadUnusedAssets ();
	}

	//放置アップグレード
	public void upgrade_sleep(int num){
		// Level-scaled pricing, based on sleepplay[num].
		if (dc.data.money >= (dc.data.sleepplay[num]+1)* dc.upgrade_sleep[num]) {
			GameObject.Find ("GameManager").GetComponent<MainProgram> ().change_money (dc.data.money - (dc.data.sleepplay[num]+1)* dc.upgrade_sleep[num]);
			dc.data.sleepplay[num]++;
			// The refresh looks up the sleep menu by its clone name.
			GameObject.Find ("Sleep_Menu(Clone)").GetComponent<SleepMenu> ().check_start ();
		} 
	}

	//サウンドの切り替え
	public void silent_change(){
		// The label shows the state after the toggle: "Sound:ON" when silent becomes false. Each
		// branch saves right away, so the setting persists.
		if (dc.data.silent) {
			dc.data.silent =  false;
			GameObject.Find ("sounddisp").GetComponent<Text>().text ="Sound:ON";
			dc.save (true);
			Debug.Log("Audio:" + dc.data.silent);
		} else {
			dc.data.silent =  true;
			dc.save (true);
			GameObject.Find ("sounddisp").GetComponent<Text>().text ="Sound:OFF";
			Debug.Log("Audio:" + dc.data.silent);
		}
	}

	/// <summary>
	/// Calls into Java through Unity's JNI wrappers, so this works only in an Android player.
	/// </summary>
	public void Disp_Freegame(){
		//アプリ紹介画面のクラスを登録
		AndroidJavaObject unityBannerActivityObj = new AndroidJavaObject("jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController");
		//呼び出し元のアクティビティ参照
		AndroidJavaClass unityClassObj = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// UnityPlayer.currentActivity is the running Android activity. It is passed to the Java
		// object's "show" method.
		AndroidJavaObject unityActivityObj = unityClassObj.GetStatic<AndroidJavaObject>("currentActivity");
		//引数繋げつつ呼び出し
		unityBannerActivityObj.Call ("show",unityActivityObj);
	}
}
