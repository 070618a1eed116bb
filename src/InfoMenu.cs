/*
 * Keeps an info screen of play statistics up to date while it is open. Awake looks up the shared
 * DataControl. Once check_start has been called, Update re-renders every panel about once a second
 * from dc.data. Check_info_menu fills in total play time, money earned and special uses, then
 * shows or masks each hero, regular-enemy and rare-enemy panel depending on its unlock flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoMenu : MonoBehaviour {
	
	DataControl dc;

	bool isCheck = false;	// Infoメニューが表示されているかどうかをチェックする

	/// <summary>
	/// nowTime collects frame time between refreshes, and checkTime is the refresh period in
	/// seconds.
	/// </summary>
	float nowTime = 0.0f;
	float checkTime   = 1.0f;

	void Awake() {
		dc = GameObject.Find ("DataManager").GetComponent<DataControl>();
	}
	
	// Infoメニュー画面を表示している時は定期的に取得データを更新する
	void Update () {
		if (isCheck) {
			nowTime += Time.deltaTime;
			if( nowTime >= checkTime) {
				// Subtracting the period instead of zeroing keeps any overshoot, so refreshes stay
				// about one second apart even with uneven frame times.
				nowTime -= checkTime;
				Check_info_menu();
			}
		}
	}

	// checkをスタートする
	public void check_start() {
		isCheck = true;
		// The first refresh runs at once, so the panel is filled as soon as it opens rather than
		// one second later.
		Check_info_menu ();
	}

	// Infoメニューの文字を更新する
	private void Check_info_menu() {
		// 基本データの更新
		GameObject basePan = GameObject.Find ("Base");

		// dc.data.time is in seconds. Only the minute and second parts are zero-padded: 3725 gives
		// "1h 02m 05s".
		string tens_time = string.Empty;
		string tens_second = string.Empty;

		if (dc.data.time%3600/60 < 10 ) {
			tens_time="0";
		}
		if (dc.data.time%60 < 10 ) {
			tens_second="0";
		}

		// Hours are not padded and take a thousands separator from "{0:#,0}", so 4000000 seconds
		// shows as "1,111h 06m 40s".
		basePan.transform.FindChild ("time").gameObject.GetComponent<Text>().text = string.Empty + string.Format ("{0:#,0}", dc.data.time/(3600)) + "h "+tens_time + string.Format ("{0:#,0}", dc.data.time%3600/60) + "m "+tens_second+ string.Format ("{0:#,0}", dc.data.time%60)+"s";
		basePan.transform.FindChild ("money").gameObject.GetComponent<Text>().text = string.Empty + string.Format ("{0:#,0}", dc.data.money_total);
		basePan.transform.FindChild ("special").gameObject.GetComponent<Text>().text = string.Empty + string.Format ("{0:#,0}", dc.data.special_use);

		// ヒーローデータの更新
		for (int i = 0; i < 11; i++) {
			GameObject panel = GameObject.Find ("Hero " + i);
			// Panels 0 to 2 are always revealed. From index 3 on, a panel is masked only when
			// neither it nor the previous entry is unlocked, so the first locked hero after an
			// unlocked one is still shown. For example, with chara[4] true and chara[5] and
			// chara[6] false, Hero 5 is shown and Hero 6 is masked.
			if (i > 2 && dc.data.chara [i] == false && dc.data.chara [i - 1] == false) {
				panel.transform.FindChild ("name_hide").gameObject.GetComponent<Text>().enabled = true;
				panel.transform.FindChild ("image_hide").gameObject.GetComponent<Image>().enabled = true;
				panel.transform.FindChild ("name").gameObject.GetComponent<Text>().enabled = false;
				panel.transform.FindChild ("image").gameObject.GetComponent<Image>().enabled = false;
			} else {
				panel.transform.FindChild ("name_hide").gameObject.GetComponent<Text>().enabled = false;
				panel.transform.FindChild ("image_hide").gameObject.GetComponent<Image>().enabled = false;
				panel.transform.FindChild ("name").gameObject.GetComponent<Text>().enabled = true;
				panel.transform.FindChild ("image").gameObject.GetComponent<Image>().enabled = true;
				// Counters are written only for revealed panels, so a masked panel keeps whatever
				// text it already had.
				panel.transform.FindChild ("shot").gameObject.GetComponent<Text>().text = string.Empty + string.Format ("{0:#,0}", dc.data.hero_shot [i]);
				panel.transform.FindChild ("hit_atk").gameObject.GetComponent<Text>().text = string.Empty + string.Format ("{0:#,0}", dc.data.atmark_hit [i]);
				panel.transform.FindChild ("hit_mny").gameObject.GetComponent<Text>().text = string.Empty + string.Format ("{0:#,0}", dc.data.mnmark_hit [i]);
			}
		}

		// 雑魚敵データの更新
		for (int i = 0; i < 21; i++) {
			GameObject panel = GameObject.Find ("EnemyInfo " + i);
			// Same reveal rule as the hero panels, applied to the 21 regular-enemy panels.
			if (i > 2 && dc.data.enemy [i] == false && dc.data.enemy [i - 1] == false) {
				panel.transform.FindChild ("name_hide").gameObject.GetComponent<Text>().enabled = true;
				panel.transform.FindChild ("image_hide").gameObject.GetComponent<Image>().enabled = true;
				panel.transform.FindChild ("name").gameObject.GetComponent<Text>().enabled = false;
				panel.transform.FindChild ("image").gameObject.GetComponent<Image>().enabled = false;
			} else {
				panel.transform.FindChild ("name_hide").gameObject.GetComponent<Text>().enabled = false;
				panel.transform.FindChild ("image_hide").gameObject.GetComponent<Image>().enabled = false;
				panel.transform.FindChild ("name").gameObject.GetComponent<Text>().enabled = true;
				panel.transform.FindChild ("image").gameObject.GetComponent<Image>().enabled = true;
				panel.transform.FindChild ("break").gameObject.GetComponent<Text>().text = string.Empty + string.Format ("{0:#,0}", dc.data.enemy_break [i]);
			}
		}

		// 強敵データの更新
		for (int i = 0; i < 3; i++) {
			GameObject panel = GameObject.Find ("RareEnemyInfo " + i);
			// A rare panel is tied to a regular enemy flag, not a rare one: panel 0 uses enemy[5],
			// panel 1 uses enemy[10] and panel 2 uses enemy[15].
			if (dc.data.enemy [i*5+5] == false) {
				panel.transform.FindChild ("name_hide").gameObject.GetComponent<Text>().enabled = true;
				panel.transform.FindChild ("image_hide").gameObject.GetComponent<Image>().enabled = true;
				panel.transform.FindChild ("name").gameObject.GetComponent<Text>().enabled = false;
				panel.transform.FindChild ("image").gameObject.GetComponent<Image>().enabled = false;
			} else {
				panel.transform.FindChild ("name_hide").gameObject.GetComponent<Text>().enabled = false;
				panel.transform.FindChild ("image_hide").gameObject.GetComponent<Image>().enabled = false;
				panel.transform.FindChild ("name").gameObject.GetComponent<Text>().enabled = true;
				panel.transform.FindChild ("image").gameObject.GetComponent<Image>().enabled = true;
				panel.transform.FindChild ("break").gameObject.GetComponent<Text>().text = string.Empty + string.Format ("{0:#,0}", dc.data.rare_enemy_break [i]);
			}
		}

	}
}
