/*
 * Keeps the hero upgrade rows in step with the saved data and current money, in the same way as
 * the enemy menu. check_start turns on a refresh about once a second and runs one pass at once.
 * Each pass walks hero rows 0 to 10 and passes each row to the attack, reward, appearance and
 * unlock helpers. Each helper writes the level or MAX, prices the next step in red or black
 * against money, and sets its button. The change flag lets a helper enable a button only when the
 * hero is owned; with false it can only disable one.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroMenu : MonoBehaviour {

	/// <summary>
	/// Looked up once in Awake from the DataManager object; all tables and the saved record are
	/// read through it.
	/// </summary>
	DataControl dc;
	bool isCheck = false;
	/// <summary>
	/// Seconds between refreshes once checking has started.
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
				// Keeping the remainder rather than resetting to zero holds the refresh near one
				// per second even when frame times vary.
				nowTime -= checkTime;
				Check_hero_menu ();
			}
		}
	}

	//メニュー開始
	public void check_start(){
		// An immediate pass fills the rows when the menu opens instead of one interval later.
		isCheck = true;
		Check_hero_menu ();
	}

	//メニュー処理開始
	private void Check_hero_menu(){
		for (int i = 0; i < 11; i++) {
		    // Each row must exist and be active under the name "Hero i(Clone)", because
		    // GameObject.Find returns null for anything else.
		    GameObject menu = GameObject.Find ("Hero " + i + "(Clone)");

		    // Heroes 0 and 1 have no unlock row, so their upgrade buttons depend only on price.
		    // Hero 0 also skips the appearance helper.
		    if (i == 0) {
		        Check_hero_menu_atk(menu,i,true);
		        Check_hero_menu_mny(menu,i,true);
		    } else if (i == 1) {
		        Check_hero_menu_atk(menu,i,true);
		        Check_hero_menu_mny(menu,i,true);
		        Check_hero_menu_apr(menu,i,true);
		    } else if (i == 2) {
		        // Hero 2 is the first purchasable hero; with no predecessor, its unlock button
		        // follows only its own state and price.
		        Check_hero_menu_open(menu,i,true);
        
                // A locked hero 2 has its three upgrade buttons forced off, and the helpers get
                // false so the buttons stay off while the labels still update.
                if (!(dc.data.chara[i])) {
                    menu.transform.FindChild("hero_atk").gameObject.GetComponent<Button>().interactable=false;
                    menu.transform.FindChild("hero_apr").gameObject.GetComponent<Button>().interactable=false;
                    menu.transform.FindChild("hero_mny").gameObject.GetComponent<Button>().interactable=false;
                    Check_hero_menu_atk(menu,i,false);
                    Check_hero_menu_mny(menu,i,false);
                    Check_hero_menu_apr(menu,i,false);
                } else {
                    Check_hero_menu_atk(menu,i,true);
                    Check_hero_menu_mny(menu,i,true);
                    Check_hero_menu_apr(menu,i,true);
                }
            } else if (i >= 3) {
                // From hero 3 on, a hero can be unlocked only after the previous one. Until then
                // its unlock button is off and the hidden name and image replace the real ones.
                if(!(dc.data.chara[i-1])){
                    menu.transform.FindChild("hero_open").gameObject.GetComponent<Button>().interactable=false;
                    Check_hero_menu_open(menu,i,false);
                    menu.transform.FindChild("name_hide").gameObject.GetComponent<Text> ().enabled = true;
                    menu.transform.FindChild("image_hide").gameObject.GetComponent<Image> ().enabled = true;
                    menu.transform.FindChild("name").gameObject.GetComponent<Text> ().enabled = false;
                    menu.transform.FindChild("image").gameObject.GetComponent<Image> ().enabled = false;
                } else {
                    menu.transform.FindChild("name_hide").gameObject.GetComponent<Text> ().enabled = false;
                    menu.transform.FindChild("image_hide").gameObject.GetComponent<Image> ().enabled = false;
                    menu.transform.FindChild("name").gameObject.GetComponent<Text> ().enabled = true;
                    menu.transform.FindChild("image").gameObject.GetComponent<Image> ().enabled = true;
                    Check_hero_menu_open(menu,i,true);
                }
                // Same rule as hero 2: upgrades stay disabled until this hero itself is unlocked.
                if (!(dc.data.chara[i])) {
                    menu.transform.FindChild("hero_atk").gameObject.GetComponent<Button>().interactable=false;
                    menu.transform.FindChild("hero_apr").gameObject.GetComponent<Button>().interactable=false;
                    menu.transform.FindChild("hero_mny").gameObject.GetComponent<Button>().interactable=false;
                    Check_hero_menu_atk(menu,i,false);
                    Check_hero_menu_mny(menu,i,false);
                    Check_hero_menu_apr(menu,i,false);
                } else {
                    Check_hero_menu_atk(menu,i,true);
                    Check_hero_menu_mny(menu,i,true);
                    Check_hero_menu_apr(menu,i,true);
                }
            }
        }
    }

	//攻撃力強化セット
	private void Check_hero_menu_atk(GameObject obj, int i,bool change){
		// Shown attack is the base scaled by the power percent, so hero 2 at level 10 shows 300 *
		// 110 / 100 = 330.
		obj.transform.FindChild("pwr").gameObject.GetComponent<Text>().text=string.Empty+string.Format("{0:#,0}",dc.hero_atk[i]*(100+dc.data.chara_power[i])/100);
		// Power level 50 is the cap: the button goes off and the cost reads ---.
		if (dc.data.chara_power [i] == 50) {
			obj.transform.FindChild("hero_atk").gameObject.GetComponent<Button>().interactable=false;
            obj.transform.FindChild("hero_atk").transform.FindChild("atk_lv").gameObject.GetComponent<Text>().text=string.Empty+"MAX";
            obj.transform.FindChild ("atk_cost").gameObject.GetComponent<Text> ().text="---";
		} else {
            obj.transform.FindChild("hero_atk").transform.FindChild("atk_lv").gameObject.GetComponent<Text>().text=string.Empty+dc.data.chara_power[i];
			// The next power level costs (level + 1) times the unit price; hero 2 at level 10
			// costs 11 * 3 = 33.
			obj.transform.FindChild("atk_cost").gameObject.GetComponent<Text>().text=string.Empty+string.Format("{0:#,0}",(dc.data.chara_power[i]+1)*dc.upgrade_hero_atk[i]);
			// The cost turns black when affordable, but the button is enabled only when change is
			// true. Red means unaffordable, and the button is disabled regardless.
			if ((dc.data.chara_power [i] + 1) * dc.upgrade_hero_atk [i] <= dc.data.money) {
                obj.transform.FindChild("atk_cost").gameObject.GetComponent<Text>().color=Color.black;
				if (change) {
					obj.transform.FindChild ("hero_atk").gameObject.GetComponent<Button> ().interactable = true;
				}
			} else {
                obj.transform.FindChild("atk_cost").gameObject.GetComponent<Text>().color=Color.red;
				obj.transform.FindChild("hero_atk").gameObject.GetComponent<Button>().interactable=false;
			}
		}
	}

	//取得ゴールド強化セット
	private void Check_hero_menu_mny(GameObject obj, int i,bool change){
		// Integer division truncates the shown reward, so hero 0 at level 1 shows 50 * 101 / 100 =
		// 50, not 50.5.
		obj.transform.FindChild("mny").gameObject.GetComponent<Text>().text=string.Empty+string.Format("{0:#,0}",dc.hero_mny[i]*(100+dc.data.chara_money[i])/100);
		if (dc.data.chara_money [i] == 50) {
			obj.transform.FindChild("hero_mny").gameObject.GetComponent<Button>().interactable=false;
            obj.transform.FindChild("hero_mny").transform.FindChild("mny_lv").gameObject.GetComponent<Text>().text=string.Empty+"MAX";
            obj.transform.FindChild ("mny_cost").gameObject.GetComponent<Text>().text="---";
		} else {
            obj.transform.FindChild("hero_mny").transform.FindChild("mny_lv").gameObject.GetComponent<Text>().text=string.Empty+dc.data.chara_money[i];
			// Same cost rule as attack, using upgrade_hero_mny as the unit price.
			obj.transform.FindChild("mny_cost").gameObject.GetComponent<Text>().text=string.Empty+string.Format("{0:#,0}",(dc.data.chara_money[i]+1)*dc.upgrade_hero_mny[i]);
			if ((dc.data.chara_money [i] + 1) * dc.upgrade_hero_mny [i] <= dc.data.money) {
                obj.transform.FindChild("mny_cost").gameObject.GetComponent<Text>().color=Color.black;
				if (change) {
					obj.transform.FindChild ("hero_mny").gameObject.GetComponent<Button> ().interactable = true;
				}
			} else {
                obj.transform.FindChild("mny_cost").gameObject.GetComponent<Text>().color=Color.red;
				obj.transform.FindChild("hero_mny").gameObject.GetComponent<Button>().interactable=false;
			}
		}
	}

	//出現率
	private void Check_hero_menu_apr(GameObject obj, int i,bool change){
		// Index 0 returns at once and its appearance labels are left as they were.
		if (i >= 1) { //ペットに作ったものなので最初は出現率変更ができない
			if(change){
                // Shows 15 plus the level as a percent, so levels 0 to 35 read 15% to 50%; a
                // locked hero shows 0%.
                obj.transform.FindChild("apr").gameObject.GetComponent<Text>().text=string.Empty+(15+ dc.data.chara_appear[i]) + "%";
			} else {
                obj.transform.FindChild ("apr").gameObject.GetComponent<Text> ().text = " 0%";
			}
			// 35 is the appearance cap.
			if (dc.data.chara_appear [i] == 35) {
				obj.transform.FindChild("hero_apr").gameObject.GetComponent<Button>().interactable=false;
                obj.transform.FindChild("hero_apr").transform.FindChild("apr_lv").gameObject.GetComponent<Text>().text=string.Empty+"MAX";
                obj.transform.FindChild ("apr_cost").gameObject.GetComponent<Text>().text="---";
			} else {
                obj.transform.FindChild("hero_apr").transform.FindChild("apr_lv").gameObject.GetComponent<Text>().text=string.Empty+ dc.data.chara_appear[i];
				// Hero 3 at appearance level 2 shows 17% and costs (2 + 1) * 5 = 15 for the next
				// level.
				obj.transform.FindChild("apr_cost").gameObject.GetComponent<Text>().text=string.Empty+string.Format("{0:#,0}",(dc.data.chara_appear[i]+1)*dc.upgrade_hero_apr[i]);
				if ((dc.data.chara_appear [i] + 1) * dc.upgrade_hero_apr [i] <= dc.data.money) {
					obj.transform.FindChild("apr_cost").gameObject.GetComponent<Text>().color=Color.black;
					if (change) {
						obj.transform.FindChild ("hero_apr").gameObject.GetComponent<Button> ().interactable = true;
					}
				} else {
					obj.transform.FindChild("apr_cost").gameObject.GetComponent<Text>().color=Color.red;
					obj.transform.FindChild("hero_apr").gameObject.GetComponent<Button>().interactable=false;
				}
			}
		}
    }

	//キャラクター解放
	private void Check_hero_menu_open(GameObject obj,int i,bool change){
		// Unlock rows exist only from index 2, where upgrade_hero_open first becomes nonzero.
		if (i >= 2) { //ペットに作ったものなので最初は解放できない
			// Unlocking is a single purchase, so an owned hero's row shows MAX with its button
			// off.
			if (dc.data.chara [i] == true) {
                obj.transform.FindChild("hero_open").gameObject.GetComponent<Button>().interactable=false;
                obj.transform.FindChild("hero_open").transform.FindChild("open_lv").gameObject.GetComponent<Text>().text=string.Empty+"MAX";
                obj.transform.FindChild ("open_cost").gameObject.GetComponent<Text>().text="---";
			} else {
                obj.transform.FindChild("hero_open").transform.FindChild("open_lv").gameObject.GetComponent<Text>().text="0";
				 obj.transform.FindChild("open_cost").gameObject.GetComponent<Text>().text=string.Empty+string.Format("{0:#,0}",dc.upgrade_hero_open [i]);
				// The flat unlock price is compared with money, so hero 3 needs 5000.
				if (dc.upgrade_hero_open [i] <= dc.data.money) {
					obj.transform.FindChild("open_cost").gameObject.GetComponent<Text>().color=Color.black;
					if (change) {
						obj.transform.FindChild ("hero_open").gameObject.GetComponent<Button> ().interactable = true;
					}
				} else {
					obj.transform.FindChild("open_cost").gameObject.GetComponent<Text>().color=Color.red;
					obj.transform.FindChild("hero_open").gameObject.GetComponent<Button>().interactable=false;
				}
			}
		}
	}
}
