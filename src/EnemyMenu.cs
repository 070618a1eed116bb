/*
 * Keeps the enemy upgrade panels in step with the saved data and current money. check_start turns
 * on a refresh about once a second and runs one pass at once. Each pass walks panels 0 to 20,
 * writes the base life and passes the panel to the reward, appearance and unlock helpers. Each
 * helper shows the current level or MAX, shows the next price in red or black against money, and
 * enables or disables its button. The bool passed in decides whether a helper may enable a button;
 * with false it can only disable one.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyMenu : MonoBehaviour {

	/// <summary>
	/// Found once in Awake; every refresh reads its tables and its data record.
	/// </summary>
	DataControl dc;

	bool isCheck = false;
	/// <summary>
	/// Refresh interval in seconds; nowTime collects frame time until it reaches this.
	/// </summary>
	private float checkTime = 1.0f;
	private float nowTime = 0.0f;

	// Use this for initialization
	void Awake () {
		dc = GameObject.Find ("DataManager").GetComponent<DataControl> ();
	}


	// Update is called once per frame
	void Update () {
		if (isCheck) {
			nowTime += Time.deltaTime;
			if (nowTime >= checkTime) {
				// Subtracting instead of zeroing keeps the overshoot, so a 1.02 s total leaves
				// 0.02 s toward the next refresh.
				nowTime -= checkTime;
				Check_enemy_menu ();
			}
		}
	}

	//メニュー開始
	public void check_start(){
		// Runs one pass at once, so the panels are correct as soon as the menu opens rather than a
		// second later.
		isCheck = true;
		Check_enemy_menu ();
	}

	//メニュー処理開始
	private void Check_enemy_menu(){
		for (int i = 0; i < 21; i++) {
		    // Relies on the cloned panels being named by index and being active, since
		    // GameObject.Find skips inactive objects and returns null on a miss.
		    GameObject menu = GameObject.Find ("EnemyPanel " + i + "(Clone)");
            menu.transform.FindChild("life").gameObject.GetComponent<Text>().text= string.Empty + string.Format("{0:#,0}",dc.enemy_life[i]);
			//クランカーカル
            if (i == 0) {
				Check_enemy_menu_mny (menu, i,true);
			//キングヒヨコ
			} else if (i == 1) {
				Check_enemy_menu_mny (menu, i,true);
				Check_enemy_menu_apr (menu, i,true);
			//パラディム
			} else if (i == 2) {
                // Enemy 2 is the first that can be bought. It has no predecessor, so its unlock
                // button depends only on its own state and price.
                Check_enemy_menu_open(menu, i,true);
                // While enemy 2 is locked, its upgrade buttons are switched off first and the
                // helpers get false, so they refresh labels without turning the buttons back on.
                if (!(dc.data.enemy [i])) {
                    menu.transform.FindChild("enemy_apr").gameObject.GetComponent<Button> ().interactable = false;
                    menu.transform.FindChild("enemy_mny").gameObject.GetComponent<Button> ().interactable = false;
                    Check_enemy_menu_mny(menu, i,false);
                    Check_enemy_menu_apr(menu, i,false);
                } else {
                    Check_enemy_menu_mny(menu, i,true);
                    Check_enemy_menu_apr(menu, i,true);
                }
            //その他敵
            } else {
                // From enemy 3 on, an enemy can be unlocked only after the one before it. Until
                // then its unlock button is off and its name and image are swapped for the hidden
                // versions.
                if(!(dc.data.enemy[i-1])){
                    menu.transform.FindChild("enemy_open").gameObject.GetComponent<Button>().interactable=false;
                    Check_enemy_menu_open(menu, i,false);
                    menu.transform.FindChild("name_hide").gameObject.GetComponent<Text> ().enabled = true;
                    menu.transform.FindChild("image_hide").gameObject.GetComponent<Image> ().enabled = true;
                    menu.transform.FindChild("name").gameObject.GetComponent<Text> ().enabled = false;
                    menu.transform.FindChild("image").gameObject.GetComponent<Image> ().enabled = false;
                } else {
                    menu.transform.FindChild("name_hide").gameObject.GetComponent<Text> ().enabled = false;
                    menu.transform.FindChild("image_hide").gameObject.GetComponent<Image> ().enabled = false;
                    menu.transform.FindChild("name").gameObject.GetComponent<Text> ().enabled = true;
                    menu.transform.FindChild("image").gameObject.GetComponent<Image> ().enabled = true;
                    Check_enemy_menu_open(menu, i,true);
                }
                // Same lock rule as enemy 2, applied to the reward and appearance buttons.
                if (!(dc.data.enemy[i])) {
                    menu.transform.FindChild("enemy_apr").gameObject.GetComponent<Button>().interactable=false;
                    menu.transform.FindChild("enemy_mny").gameObject.GetComponent<Button>().interactable=false;
                    Check_enemy_menu_mny(menu, i,false);
                    Check_enemy_menu_apr(menu, i,false);
                } else {
                    Check_enemy_menu_mny(menu, i,true);
                    Check_enemy_menu_apr(menu, i,true);
                }
            }
        }
    }

	//所持金セット
	private void Check_enemy_menu_mny(GameObject obj, int i,bool change){
		// Shown reward is the base scaled by the level percent, truncated by integer division. For
		// example, enemy 3 at level 4 shows 1500 * 104 / 100 = 1560.
		obj.transform.FindChild("mny").gameObject.GetComponent<Text>().text=string.Empty+string.Format("{0:#,0}",dc.enemy_money[i]*(100+dc.data.enemy_money[i])/100);
		// Level 50 is the cap: the button is off and the cost reads ---.
		if (dc.data.enemy_money [i] == 50) {
			obj.transform.FindChild("enemy_mny").gameObject.GetComponent<Button>().interactable=false;
            obj.transform.FindChild("enemy_mny").transform.FindChild("mny_lv").gameObject.GetComponent<Text>().text=string.Empty+"MAX";
            obj.transform.FindChild ("mny_cost").gameObject.GetComponent<Text> ().text="---";
		} else {
            obj.transform.FindChild("enemy_mny").transform.FindChild("mny_lv").gameObject.GetComponent<Text>().text=string.Empty+dc.data.enemy_money[i];
			// The next level costs (level + 1) times the unit price, so enemy 3 at level 4 costs 5
			// * 25 = 125.
			obj.transform.FindChild("mny_cost").gameObject.GetComponent<Text>().text=string.Empty+string.Format("{0:#,0}",(dc.data.enemy_money[i]+1)*dc.upgrade_enemy_mny[i]);
			// An affordable price turns black but enables the button only when change is true. An
			// unaffordable price turns red and disables the button either way.
			if ((dc.data.enemy_money [i] + 1) * dc.upgrade_enemy_mny [i] <= dc.data.money) {
                obj.transform.FindChild("mny_cost").gameObject.GetComponent<Text>().color=Color.black;
				if (change) {
					obj.transform.FindChild ("enemy_mny").gameObject.GetComponent<Button> ().interactable = true;
				}
			} else {
                obj.transform.FindChild("mny_cost").gameObject.GetComponent<Text>().color=Color.red;
				obj.transform.FindChild("enemy_mny").gameObject.GetComponent<Button>().interactable=false;
			}
		}
	}

	//出現率セット
	private void Check_enemy_menu_apr(GameObject obj, int i,bool change){
		// Index 0 returns at once, leaving its appearance labels and button as they were.
		if (i >= 1) { //ペットに作ったものなので最初は出現率変更ができない
			if(change){
                // Appearance shows as 15 plus the level, so levels 0 to 35 read 15% to 50%. A
                // locked enemy shows 0% instead.
                obj.transform.FindChild("apr").gameObject.GetComponent<Text>().text=string.Empty+(15+ dc.data.enemy_appear[i]) + "%";
			} else {
                obj.transform.FindChild ("apr").gameObject.GetComponent<Text> ().text = " 0%";
			}
			// 35 is the appearance cap, handled like the reward cap of 50.
			if (dc.data.enemy_appear [i] == 35) {
				obj.transform.FindChild("enemy_apr").gameObject.GetComponent<Button>().interactable=false;
                obj.transform.FindChild("enemy_apr").transform.FindChild("apr_lv").gameObject.GetComponent<Text>().text=string.Empty+"MAX";
                obj.transform.FindChild ("apr_cost").gameObject.GetComponent<Text>().text="---";
			} else {
                obj.transform.FindChild("enemy_apr").transform.FindChild("apr_lv").gameObject.GetComponent<Text>().text=string.Empty+ dc.data.enemy_appear[i];
				obj.transform.FindChild("apr_cost").gameObject.GetComponent<Text>().text=string.Empty+string.Format("{0:#,0}",(dc.data.enemy_appear[i]+1)*dc.upgrade_enemy_apr[i]);
				if ((dc.data.enemy_appear [i] + 1) * dc.upgrade_enemy_apr [i] <= dc.data.money) {
					obj.transform.FindChild("apr_cost").gameObject.GetComponent<Text>().color=Color.black;
					if (change) {
						obj.transform.FindChild ("enemy_apr").gameObject.GetComponent<Button> ().interactable = true;
					}
				} else {
					obj.transform.FindChild("apr_cost").gameObject.GetComponent<Text>().color=Color.red;
					obj.transform.FindChild("enemy_apr").gameObject.GetComponent<Button>().interactable=false;
				}
			}
		}
    }

	//敵解放
	private void Check_enemy_menu_open(GameObject obj, int i,bool change){
		// Unlock rows start at index 2, the first nonzero price in upgrade_enemy_open.
		if (i >= 2) { //ペットに作ったものなので最初は解放できない
			// Once the enemy is unlocked the row reads MAX and its button goes off, since
			// unlocking is a single purchase.
			if (dc.data.enemy [i]) {
                obj.transform.FindChild("enemy_open").gameObject.GetComponent<Button>().interactable=false;
                obj.transform.FindChild("enemy_open").transform.FindChild("open_lv").gameObject.GetComponent<Text>().text=string.Empty+"MAX";
                obj.transform.FindChild ("open_cost").gameObject.GetComponent<Text>().text="---";
			} else {
                obj.transform.FindChild("enemy_open").transform.FindChild("open_lv").gameObject.GetComponent<Text>().text="0";
				 obj.transform.FindChild("open_cost").gameObject.GetComponent<Text>().text=string.Empty+string.Format("{0:#,0}",dc.upgrade_enemy_open [i]);
				// The long price is compared directly with money, so enemy 5 needs 10000.
				if (dc.upgrade_enemy_open [i] <= dc.data.money) {
					obj.transform.FindChild("open_cost").gameObject.GetComponent<Text>().color=Color.black;
					if (change) {
						obj.transform.FindChild ("enemy_open").gameObject.GetComponent<Button> ().interactable = true;
					}
				} else {
					obj.transform.FindChild("open_cost").gameObject.GetComponent<Text>().color=Color.red;
					obj.transform.FindChild("enemy_open").gameObject.GetComponent<Button>().interactable=false;
				}
			}
		}
	}
}
