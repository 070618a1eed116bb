/*
 * Drives the main play screen. Start caches UI components, settles the time spent away (special
 * recharge and idle money), starts a random BGM track and may spawn the saved enemy. Each Update
 * adds play time, rotates music, recharges special stock, refills the shot gauge, fires taps or
 * auto attacks and spawns the next enemy two seconds after a kill. hero_shot launches a hero
 * object, and change_life, called from elsewhere, applies damage, records kills and drops money.
 * All progress lives in dc.data. The quit, destroy and pause handlers stamp last_time, and the
 * quit and destroy handlers save, so the next start or resume can measure the absence.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using System;

public class MainProgram : MonoBehaviour {

	/// <summary>
	/// Number appended to screenshot file names. It restarts at 0 on each run.
	/// </summary>
	int index;

	// プレハブ取得用
	public GameObject chara_effect;
	/// <summary>
	/// Indexed by the hero number that select_hero returns.
	/// </summary>
	public GameObject[] chara = new GameObject[11];
	public GameObject startarea;

	// 敵情報
	public GameObject[] enemy_text = new GameObject[5];
	/// <summary>
	/// enemy_text is indexed by enemy_num for regular enemies, and rare_enemy_text by enemy_num
	/// minus 100.
	/// </summary>
	public GameObject[] rare_enemy_text = new GameObject[3];

	/// <summary>
	/// enemy_life_max is the divisor for the life bar length, so it comes from the enemy tables
	/// before any bar update.
	/// </summary>
	int enemy_life_max; 	// 最大体力
	int enemy_life_now;		// 残り体力
	LineRenderer lifebar;	// 体力ゲージ
	public GameObject money_object;	// 資金オブジェクト

	// 攻撃情報
	Vector3 clickPosition;
	/// <summary>
	/// Seconds the shot gauge needs to refill. hero_shot resets it to 1 - shot[0]/100, so shot[0] =
	/// 30 gives 0.7 s, or to 0.1 s during a special.
	/// </summary>
	float shot_time = 0.5f;
	float shot_time_now = 0.0f;
	
	/// <summary>
	/// Auto-attack interval, 1 - shot[2]/100 seconds, timed by auto_shot_now.
	/// </summary>
	float auto_shot     = 0.5f;
	float auto_shot_now = 0.0f;
	
	LineRenderer shot_gauge;
	/// <summary>
	/// True once the gauge is full. Taps fire only then.
	/// </summary>
	bool isShot;
	
	GameObject destEnemyObject;
	GameObject targetcanvas;
	GameObject destText = null;
	int enemy_num;
	/// <summary>
	/// destEnemy is true from a kill until the next spawn, and destEnemyCount times the two-second
	/// gap. Starting true means the first enemy also appears two seconds in.
	/// </summary>
	bool destEnemy = true;
	float destEnemyCount = 0.0f;

	[NonSerialized]
	public DataControl dc;
	Text money;
	Text time;
	Text special_last;

	// special関連
	bool isSpecial = false;
	/// <summary>
	/// Set to shot[5] + 10 seconds each time a special is used.
	/// </summary>
	float specialTime = 0.0f; // 特殊攻撃継続時間
	float specialTime_now = 0.0f;
	public GameObject Special_object;
	GameObject Special_object_made;

	// BGM関連
	int nowsound;
	/// <summary>
	/// Seconds the current track has played, and the randomly chosen length after which it changes.
	/// </summary>
	float nowsoundtime;
	float soundtime;

	// Sound関連
	public AudioClip audioClip;
	AudioSource audioSource;

	/// <summary>
	/// While true, taps do not attack. It is public so other code can set it.
	/// </summary>
	public bool isButton = false;
	
	// 時間計算用
	bool isTime = false;
	/// <summary>
	/// Last whole second of realtimeSinceStartup that has been added to dc.data.time.
	/// </summary>
	int countedtime = 0;

	void Start() {
		countedtime = (int)Time.realtimeSinceStartup;
		isTime = false;

		// Get the audio component
		audioSource = GetComponent<AudioSource>();
		audioSource.clip = audioClip;

		enemy_life_max = 1000;
		enemy_life_now = 0;
		lifebar = GameObject.Find("HPBar").GetComponent<LineRenderer> ();
		targetcanvas = GameObject.Find ("Canvas");
		money = GameObject.Find ("Money").GetComponent<Text>();
		time = GameObject.Find ("Time").GetComponent<Text>();
		special_last = GameObject.Find ("special_last").GetComponent<Text>();
		shot_gauge = GameObject.Find("ShotGauge").GetComponent<LineRenderer>();
		// Gauge drawn empty. isShot starts false, so the first tap must wait for one full refill.
		shot_gauge.SetPosition(1, new Vector3(0,0,5));

		dc = GameObject.Find ("DataManager").GetComponent<DataControl>();

		// 眠ったままの時間の補正
		if( dc.data.last_time < DateTime.Now.Ticks/TimeSpan.TicksPerSecond ) {
			// last_time is stored in whole seconds (ticks divided by TicksPerSecond). Being away
			// 600 s turns a special_next_time of 900 into 300. The value may go negative, and
			// Update then adds one stock per frame until it is positive or at the maximum.
			dc.data.special_next_time -= DateTime.Now.Ticks/TimeSpan.TicksPerSecond - dc.data.last_time;
		}
		
		change_money (dc.data.money);

		// With int arguments Random.Range excludes the upper bound, so tracks are 1 to 5 and
		// durations are 60 to 179 seconds.
		nowsound = UnityEngine.Random.Range (1, 6);
		BgmManager.Instance.Play ("music" + nowsound);
		nowsoundtime = 0;
		soundtime = UnityEngine.Random.Range (60, 180);

		auto_shot_now = 0.0f;
		auto_shot = 1.0f - dc.data.shot [2] / 100f;

		// 放置清算の報酬獲得
		if ( dc.data.sleepplay[0] == 1 ) {
			int count = (int)(DateTime.Now.Ticks/TimeSpan.TicksPerSecond - dc.data.last_time);
			// Away time is capped at (60 + sleepplay[1]*4) minutes. With sleepplay[1] = 5 that is
			// 80 minutes, or 4800 s.
			if( count > (60+dc.data.sleepplay[1]*4)*60 )
				count = (60+dc.data.sleepplay[1]*4)*60;
			// Only absences over one minute pay. The reward is whole minutes times 10 times
			// sleepplay[2]: 4800 s with sleepplay[2] = 3 gives 80*10*3 = 2400.
			if( count > 60 ) {
				audioSource.PlayOneShot(audioClip);
				change_money (dc.data.money + count/60 * 10 * dc.data.sleepplay[2]);				
				string message = string.Empty;
				if( Application.systemLanguage == SystemLanguage.Japanese ) {
					message = string.Empty+count/60+"分の間に資金 "+count/60*10*dc.data.sleepplay[2]+" を獲得しました";
				} else {
					message = "You get money:"+count/60*10*dc.data.sleepplay[2]+" in "+count/60+"minits.";
				}
				DialogManager.Instance.ShowSubmitDialog(
					string.Empty+message,
					result => {
						return;
					});
			
			}
		}
		// The away time is now settled, so a resume right after the start does not count it again.
		if( dc.data.last_time < DateTime.Now.Ticks/TimeSpan.TicksPerSecond ) {
			dc.data.last_time = DateTime.Now.Ticks/TimeSpan.TicksPerSecond;
		}
		
		// クロスプロモーションのログイン設定
		AndroidJavaClass androidPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity
    = androidPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject unityPlugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
		// The current Android activity is passed to a cross-promotion plugin through the Java
		// bridge.
		unityPlugin.CallStatic("activateGF", activity, false, true, true);

	
	}

	void Update() {
		if( Input.GetKeyDown(KeyCode.Return) ) {
			// ファイルを保存
			Application.CaptureScreenshot("screenshot_"+index+".jpg");
			index++;	// 加算しておく
		}

		// 時間計算
		if( isTime == false ) {	
			// Only whole seconds are added. While paused, isTime blocks counting, and resuming
			// resets countedtime so the paused span is never added.
			if( (int)Time.realtimeSinceStartup > countedtime  ) {
				dc.data.time += (int)Time.realtimeSinceStartup - countedtime;
				if( dc.data.time > 999999999999999 ) {
					dc.data.time = 999999999999999;
				}
				countedtime = (int)Time.realtimeSinceStartup;
			}
		}

		// BGM
		nowsoundtime += Time.deltaTime;
		if( nowsoundtime >= soundtime) {
			nowsoundtime = 0;
			soundtime = UnityEngine.Random.Range (60, 180);
			int lastsound = nowsound;
			// Re-rolls until the track differs, so the same track never plays twice in a row.
			while( nowsound == lastsound ) {
				nowsound = UnityEngine.Random.Range (1, 6);
			}
			BgmManager.Instance.Play ("music" + nowsound);
		}
	
		// 必殺技取得
		if( dc.data.special_last >= dc.data.shot[3] ) {
			// At the maximum stock the countdown is held at 0. Otherwise it counts down, clamped
			// to (60 - shot[4]) minutes: shot[4] = 10 gives 3000 s.
			dc.data.special_last = dc.data.shot[3];
			dc.data.special_next_time = 0.0f;
		} else {
			dc.data.special_next_time -= Time.deltaTime;
			if( dc.data.special_next_time > (60-dc.data.shot[4])*60 ) {
				dc.data.special_next_time = (60-dc.data.shot[4])*60;
			}
			if( dc.data.special_next_time <= 0.0f ) {
				dc.data.special_last++;
				// Adding the interval instead of resetting it keeps any overshoot, which lets a
				// large negative value from offline time grant several stocks over successive
				// frames.
				dc.data.special_next_time += (60-dc.data.shot[4])*60;
			}
		}
		special_last.text = ""+dc.data.special_last;
		if( dc.data.special_last == dc.data.shot[3] ) {
			time.text = "--:--";
		} else {
			string tens1 = string.Empty;
			string tens2 = string.Empty;
			
			// Minutes are not wrapped at 60, so 3000 s shows "50:00". The float % gives the
			// seconds part.
			if( (int)(dc.data.special_next_time/60) < 10 ) {
				tens1 = "0";
			}
			if( (int)(dc.data.special_next_time%60) < 10 ) {
				tens2 = "0";
			}
			time.text = string.Empty+tens1+(int)(dc.data.special_next_time/60) + ":" + tens2+(int)(dc.data.special_next_time%60);
		}

		// Specialの管理
		if( isSpecial ) {
			specialTime_now += Time.deltaTime;
			if( specialTime_now >= specialTime ) {
				isSpecial = false;
				// Ending a special removes the effect object that special_use created.
				Destroy(Special_object_made);
			}
		}
	
		// Shotゲージ管理
		if( isShot == false ) {
			shot_time_now += Time.deltaTime;
			if(shot_time_now >= shot_time) {
				isShot = true;
				shot_time_now = shot_time;
			}
			// A full gauge is 9.57 units long, so halfway shows 4.785.
			shot_gauge.SetPosition(1, new Vector3(9.57f*shot_time_now/shot_time,0,5));
		}

		// 自動攻撃がセットされている時の処理
		if( dc.data.shot [1] == 1) {
			auto_shot_now += Time.deltaTime;
			// Auto attack ignores isShot. hero_shot resets auto_shot_now, so it fires every
			// auto_shot seconds.
			if (auto_shot <= auto_shot_now) {
				hero_shot();
			}
		}

		// 敵出現までの間
		if (destEnemy == true && destEnemyObject == null) {
			destEnemyCount += Time.deltaTime;
			if( destEnemyCount >= 2.0f ) {
				destEnemy = false;
				// 0xff in the save means no enemy is active, so a new one is drawn at full life.
				// Any other value restores the saved enemy and its remaining life. Numbers 100 and
				// above are rare enemies, with the table index being the number minus 100.
				if( dc.data.enemy_num == 0xff ) {
					enemy_num = select_enemy ();
					if (enemy_num < 100) {
						enemy_life_max = dc.enemy_life [enemy_num];
						enemy_life_now = enemy_life_max;
					} else {
						enemy_life_max = dc.rare_enemy_life [enemy_num - 100];
						enemy_life_now = enemy_life_max;
					}
					dc.data.enemy_num = (ushort)enemy_num;
					dc.data.enemy_life = enemy_life_now;
				} else {
					enemy_num = dc.data.enemy_num;
					if( enemy_num < 100 ) {
						enemy_life_max = dc.enemy_life [enemy_num];
						enemy_life_now = dc.data.enemy_life;
					} else {
						enemy_life_max = dc.rare_enemy_life [enemy_num - 100];
						enemy_life_now = dc.data.enemy_life;
					}
				}
				// Unused assets are released before the next enemy prefab is loaded.
				Resources.UnloadUnusedAssets ();
				if (enemy_num < 100) {
					destEnemyObject = Instantiate (
						Resources.Load ("Prefabs/Enemy/enemy-" + enemy_num), 
						this.transform.position, 
						this.transform.rotation) as GameObject;
					destText = Instantiate (
						enemy_text [enemy_num], 
						this.transform.position, 
						this.transform.rotation) as GameObject;
				} else {
					destEnemyObject = Instantiate (
						Resources.Load ("Prefabs/Enemy/rare-enemy-" + (enemy_num - 100))) as GameObject;
					destText = Instantiate (
						rare_enemy_text [enemy_num - 100], 
						this.transform.position, 
						this.transform.rotation) as GameObject;
				}
				destText.transform.position = new Vector3 (93, -17, 0);
				// Passing false keeps the local values, so the position set just before becomes
				// the label's position inside the canvas.
				destText.transform.SetParent (targetcanvas.transform, false);
				// The bar is 5 units at full life: 250 of 1000 gives 1.25.
				lifebar.SetPosition (1, new Vector3 (5.0f * enemy_life_now / enemy_life_max, 0, 5));
			}
		}

		// タップ時の処理
		if(Input.GetMouseButtonDown(0))//タップ（クリック）にて処理
		{
			clickPosition = Input.mousePosition;
			clickPosition.z = 10f;

			//タップ（クリック）位置を定める
			Vector3 tapPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition); //画面位置座標をワールド位置座標に変換
			Collider2D collide = Physics2D.OverlapPoint(tapPoint); //タップ位置座標から一番手前のコライダーを取得
			GameObject obj = null;
			if (collide) {
				obj = collide.transform.gameObject;
			}

			// ボタンを触った時以外は攻撃
			if ((obj == null || obj.name != "ButtonArea") && isButton == false && isShot) {
				hero_shot();
			}
		}

		//バックボタン操作を追加するのでとりあえず
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown (KeyCode.Escape)) {
			string message = string.Empty;
			if( Application.systemLanguage == SystemLanguage.Japanese ) {
				message = "タイトルに戻りますか？";
			} else {
				message = "Back to title?";
			}
			DialogManager.Instance.SetLabel ("Yes", "No", "Close");
			DialogManager.Instance.ShowSelectDialog(
				message,
				result => {
					if(result)
						CameraFade.StartAlphaFade( Color.black, false, 1.5f, 0.5f, () => {
							Application.LoadLevel("Start");
						} );
			});
			return;
		}
	}

	// 攻撃の発生
	void hero_shot() {
		isShot = false;			// isShotをfalseにして、再び攻撃不可能状態に
		shot_time_now = 0.0f;	// ゲージ用の変数を0に戻しておく。
		// 攻撃時間の取得
		if (isSpecial) {
			shot_time = 0.1f;
		} else {
			// The new refill time is chosen after the gauge reset, so a shot fired during a
			// special makes the next refill 0.1 s.
			shot_time = 1.0f - dc.data.shot [0] / 100f;
		}
		auto_shot_now = 0.0f;	// 自動攻撃用のTimeをリセット
		// 自動攻撃用のタイマーセット
		auto_shot = 1.0f - dc.data.shot[2] / 100f;
		shot_gauge.SetPosition(1, new Vector3(0,0,5));
		
		// ショット用ヒーローの抽選
		int chara_num = select_hero();
		// The shot count for that hero is capped at 99,999,999.
		dc.data.hero_shot [chara_num]++;
		if (dc.data.hero_shot [chara_num] > 99999999) {	// 最大値は99,999,999
			dc.data.hero_shot [chara_num] = 99999999;
		}

		// オブジェクトを攻撃開始位置に持ってきて落とす。
		GameObject chara_object = Instantiate (chara [chara_num], startarea.transform.position, chara[chara_num].transform.rotation) as GameObject;
		// The hero number is stored on the spawned object's chara component. The object is thrown
		// up with a random force of 900 to 1199 and a spin.
		chara_object.GetComponent<chara> ().chara_num = chara_num;
		chara_object.GetComponent<Rigidbody2D> ().AddForce (Vector2.up * UnityEngine.Random.Range (900, 1200));
		chara_object.GetComponent<Rigidbody2D> ().AddTorque (-10.0f);

		GameObject chara_effect_object = Instantiate (chara_effect, startarea.transform.position, chara[chara_num].transform.rotation) as GameObject;
		// The effect is parented to the hero so it follows the hero's flight.
		chara_effect_object.transform.parent = chara_object.transform;
	}

	// 所持金の変更
	public void change_money(long input_money) {

		// Only increases count toward money_total, so spending never lowers it: going from 500 to
		// 800 adds 300. The total is capped at 999,999,999,999,999.
		if (dc.data.money < input_money) {
			dc.data.money_total += input_money - dc.data.money;
			if( dc.data.money_total > 999999999999999 ) {
				dc.data.money_total = 999999999999999;
			}
		}

		dc.data.money = input_money;

		// The English label is written first and then replaced when the system language is
		// Japanese.
		money.text = "Money : " + string.Format ("{0:#,0}", input_money);
		if( Application.systemLanguage == SystemLanguage.Japanese ) {
			money.text = "所持金 : " + string.Format ("{0:#,0}", input_money);
		}
	}

	// Special使用時処理
	public void special_use() {
		// Ignored while a special is running or when no stock is left.
		if (isSpecial == false && dc.data.special_last > 0) {
			isSpecial = true;
			dc.data.special_last--;
			// If stock was at the maximum before this use, Update had held the countdown at 0, so
			// it restarts from a full interval here.
			if (dc.data.special_last + 1 == dc.data.shot [3]) {
				dc.data.special_next_time = (60 - dc.data.shot [4]) * 60;
			}

			Special_object_made = Instantiate (Special_object, this.transform.position, this.transform.rotation) as GameObject;

			// 使用回数をプラス
			dc.data.special_use++;
			if (dc.data.special_use > 99999999) {	// 最大値は99,999,999
				dc.data.special_use = 99999999;
			}


			specialTime_now = 0.0f;
			specialTime = dc.data.shot [5] + 10;
		}
	}

	// ヒーローの選出。確率で決める。５％単位で敵の出現率が下がる。出すと5%アップ
	int select_hero() {
		// Scans heroes from 99 down to 1. Each unlocked hero, and index 1 always, gets a (15 +
		// chara_appear)% roll, and the first success wins, so higher unlocked heroes are tried
		// first. If every roll fails, hero 0 is returned.
		for (int i = 0; i < 99; i++) {
			if (dc.data.chara [99-i] == true || i == 98) {
				if (UnityEngine.Random.Range (1, 101) <= (15 + dc.data.chara_appear [99-i])) {
					return 99-i;
				}
			}
		}
		return 0;
	}

	// 敵の選出。確率で決める。５％単位で敵の出現率が下がる。出すと5%アップ
	int select_enemy() {
		// 強敵出現判定
		for (int i = 0; i < 10; i++) {
			// Rare enemies are rolled first, from 9 down to 0, each at (1 + appear*0.1)*10 out of
			// 1000: appear 5 gives 15/1000, or 1.5%. Rare index k is returned as 100 + k.
			if (dc.data.rare_enemy [9 - i] == true && UnityEngine.Random.Range (1, 1001) <= (1.0f + dc.data.rare_enemy_appear [9 - i]*0.1f) * 10) {
				return (109-i);
			}
		}
		//雑魚敵出現判定
		for (int i = 0; i < 99; i++) {
			// Regular enemies use the same descending scan and fallback to 0 as select_hero.
			if (dc.data.enemy [99-i] == true || i == 98) {
				if (UnityEngine.Random.Range (1, 101) <= (15 + dc.data.enemy_appear [99-i])) {
					return 99-i;
				}
			}
		}
		return 0;
	}

	// 体力減少と、敵の削除判定
	public void change_life(int chara_num) {
		// Integer damage is hero_atk*(100 + chara_power)/100: attack 50 with power 20 deals 60.
		enemy_life_now -= (dc.hero_atk [chara_num] * (100 + dc.data.chara_power [chara_num]) / 100);
		if (enemy_life_now <= 0) {		//体力が0になりそうになったら。
			// The destEnemy guard lets hits that land after the kill but before the next spawn
			// record no second kill.
			if (destEnemy == false) {
				if (dc.data.enemy_num < 100) {
					dc.data.enemy_break [dc.data.enemy_num]++;
					if (dc.data.enemy_break [dc.data.enemy_num] > 99999999) {	// 最大値は99,999,999
						dc.data.enemy_break [dc.data.enemy_num] = 99999999;
					}
				} else {
					dc.data.rare_enemy_break [dc.data.enemy_num - 100]++;
					if (dc.data.rare_enemy_break [dc.data.enemy_num - 100] > 99999999) {	// 最大値は99,999,999
						dc.data.rare_enemy_break [dc.data.enemy_num - 100] = 99999999;
					}
				}			
				destEnemy = true;	// 撃破後。
				destEnemyCount = 0f;
				enemy_life_now = 0;	// 負の数にならないように修正しておく
				// The saved enemy is cleared to 0xff, so the reward below must use the enemy_num
				// field, not dc.data.enemy_num.
				dc.data.enemy_num = 0xff;
				destEnemyObject.GetComponent<deleteEffect> ().delete ();
				FadeInOut fadeInOut = destEnemyObject.GetComponent<FadeInOut> ();
				fadeInOut.fadeTime = 3;
				fadeInOut.isFadeOut = true;
				Destroy (destText);

						// 撃破SE //
						audioSource.PlayOneShot (audioClip);

				// Twenty money objects drop, but only the first is given a value: the regular base
				// boosted by enemy_money percent, or the plain rare base. A rare kill also drops
				// 10 extra objects whose money_num is not set here.
				for (int i = 0; i < 20; i++) {
					GameObject obj = Instantiate (money_object, this.transform.position, this.transform.rotation) as GameObject;
					if (i == 0) {
						if (enemy_num < 100) {
							obj.GetComponent<Money> ().money_num = (dc.enemy_money [enemy_num] * (100 + dc.data.enemy_money [enemy_num]) / 100);
						} else {
							obj.GetComponent<Money> ().money_num = (dc.rare_enemy_money [enemy_num - 100]);
						}
				}
			}
			if( enemy_num >= 100 ) {
				for( int i=0; i<10; i++){
					Instantiate (money_object, this.transform.position, this.transform.rotation);
				}
			}
			}
		}
		if (enemy_life_now < 0) {
			enemy_life_now = 0;
		}
		// Remaining life, clamped at 0, is saved so a restart resumes the same fight.
		dc.data.enemy_life = enemy_life_now;
		lifebar.SetPosition (1, new Vector3 (5.0f * enemy_life_now / enemy_life_max, 0, 5));
	}

	void OnApplicationQuit() {
		// last_time only moves forward before the save.
		if( dc.data.last_time < DateTime.Now.Ticks/TimeSpan.TicksPerSecond ) {
			dc.data.last_time = DateTime.Now.Ticks/TimeSpan.TicksPerSecond;
		}
		dc.save(true);
	}

	void OnDestroy() {
		if( dc.data.last_time < DateTime.Now.Ticks/TimeSpan.TicksPerSecond ) {
			dc.data.last_time = DateTime.Now.Ticks/TimeSpan.TicksPerSecond;
		}
		dc.save(true);
	}
	
	//アプリが終了してなくて、バックグランドや、ホームボタン押して、一時停止してる時に来る
	void OnApplicationPause (bool pauseStatus) {
		if (pauseStatus) {
			//pauseがtrueの時は、バックグランドや、ホームボタンが押されて、一時停止中
			if( dc.data.last_time < DateTime.Now.Ticks/TimeSpan.TicksPerSecond ) {
				dc.data.last_time = DateTime.Now.Ticks/TimeSpan.TicksPerSecond;
			}
			// Stamping last_time and stopping play-time counting lets a resume measure the time
			// spent in the background.
			isTime = true;
		} else {
			//pauseがfalseの時は、タスクから復帰してる時
			if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
				if( dc.data.last_time < DateTime.Now.Ticks/TimeSpan.TicksPerSecond ) {
					// On resume on mobile, away time is settled the same way as in Start.
					dc.data.special_next_time -= DateTime.Now.Ticks/TimeSpan.TicksPerSecond - dc.data.last_time;
					// 放置清算の報酬獲得
					if ( dc.data.sleepplay[0] == 1 ) {
						int count = (int)(DateTime.Now.Ticks/TimeSpan.TicksPerSecond - dc.data.last_time);
						if( count > (60+dc.data.sleepplay[1]*4)*60 )
							count = (60+dc.data.sleepplay[1]*4)*60;
						if( count > 60 ) {
							audioSource.PlayOneShot(audioClip);
							change_money (dc.data.money + count/60 * 10 * dc.data.sleepplay[2]);				
							string message = string.Empty;
							if( Application.systemLanguage == SystemLanguage.Japanese ) {
								message = string.Empty+count/60+"分の間に資金 "+count/60*10*dc.data.sleepplay[2]+" を獲得しました";
							} else {
								message = "You get money:"+count/60*10*dc.data.sleepplay[2]+" in "+count/60+"minits.";
							}
							DialogManager.Instance.ShowSubmitDialog(
								string.Empty+message,
								result => {
									return;
								});
							
						}
					}


				}
			}

			isTime = false;
			// Counting restarts from the current second, so the paused span is not added to play
			// time.
			countedtime = (int)Time.realtimeSinceStartup;
		}
	}
}
