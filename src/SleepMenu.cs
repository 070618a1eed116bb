/*
 * Refreshes the upgrade panel under SleepMain from the shared DataControl data, covering an unlock
 * entry (sleepplay[0]), a time level (sleepplay[1]) and a money level (sleepplay[2]). check_start
 * draws the panel at once and starts a once-per-second refresh in Update, so costs and buttons
 * follow the money total as it changes. Each refresh looks up the panel and its children by name,
 * so those child names must stay as written.
 */
using UnityEngine;
using UnityEngine.UI;

public class SleepMenu : MonoBehaviour
{
	DataControl dc;
	/// <summary>
	/// No code here clears this flag, so refreshing continues for good once started.
	/// </summary>
	bool isCheck = false;
	float nowTime = 0;
	float checkTime = 1f;

	// Use this for initialization
	void Awake ()
	{
		// dc is fetched in Awake so it is ready even if check_start is called before this object's
		// Start would run.
		dc = GameObject.Find ("DataManager").GetComponent<DataControl> ();

	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isCheck) {
			nowTime += Time.deltaTime;
			if(nowTime >= checkTime){
				// Subtracting the period instead of zeroing it keeps leftover time, so refreshes
				// average one per second even with uneven frames.
				nowTime = nowTime - checkTime;
				Check_sleep_menu ();
			}
		}
	}

	public void check_start(){
		isCheck = true;
		// The immediate refresh makes the panel correct without waiting for the first second.
		Check_sleep_menu ();
	}

	void Check_sleep_menu ()
	{
		GameObject sleepMain = GameObject.Find ("SleepMain");

		// A value of 1 means unlocked, so the unlock button is retired and the two level rows
		// become live.
		if (dc.data.sleepplay [0] == 1) {
			sleepMain.transform.FindChild ("open_button").transform.FindChild ("open_lv").gameObject.GetComponent<Text> ().text = "MAX";
			sleepMain.transform.FindChild ("open_button").gameObject.GetComponent<Button> ().interactable = false;
			sleepMain.transform.FindChild ("open_cost").gameObject.GetComponent<Text> ().text = "---";
			sleepMain.transform.FindChild ("open_cost").gameObject.GetComponent<Text> ().color = Color.black;

			// Level 30 is the cap for time, so the row shows MAX and its button is disabled.
			if (dc.data.sleepplay [1] == 30) {
				// The displayed time is 60 plus 4 per level, so level 30 shows 180.
				sleepMain.transform.FindChild ("time").gameObject.GetComponent<Text> ().text = "" + (60 + 4 * dc.data.sleepplay [1]) ;
				sleepMain.transform.FindChild ("time_button").transform.FindChild ("time_lv").gameObject.GetComponent<Text> ().text = "MAX";
				sleepMain.transform.FindChild ("time_cost").gameObject.GetComponent<Text> ().text = "---";
				sleepMain.transform.FindChild ("time_cost").gameObject.GetComponent<Text> ().color = Color.black;
				sleepMain.transform.FindChild ("time_button").gameObject.GetComponent<Button> ().interactable = false;
			} else {
				sleepMain.transform.FindChild ("time").gameObject.GetComponent<Text> ().text = "" + (60 + 4 * dc.data.sleepplay [1]) ;
				sleepMain.transform.FindChild ("time_button").transform.FindChild ("time_lv").gameObject.GetComponent<Text> ().text = "" + dc.data.sleepplay [1];
				// The next level costs (level+1) times upgrade_sleep[1], shown with group
				// separators, so level 4 with a base of 500 costs 2,500.
				sleepMain.transform.FindChild ("time_cost").gameObject.GetComponent<Text> ().text = "" + string.Format ("{0:#,0}", (dc.data.sleepplay [1] + 1) * dc.upgrade_sleep[1]);
				// The button is enabled and the cost shown in black only when money covers the
				// cost; otherwise the cost turns red and the button is disabled.
				if (dc.data.money >= ((dc.data.sleepplay [1] + 1) * dc.upgrade_sleep[1])) {
					sleepMain.transform.FindChild ("time_cost").gameObject.GetComponent<Text> ().color = Color.black;
					sleepMain.transform.FindChild ("time_button").gameObject.GetComponent<Button> ().interactable = true;
				} else {
					sleepMain.transform.FindChild ("time_cost").gameObject.GetComponent<Text> ().color = Color.red;
					sleepMain.transform.FindChild ("time_button").gameObject.GetComponent<Button> ().interactable = false;
				}
			}

			// The money row caps at level 50 and displays 10 per level, so it shows 500 at the
			// cap.
			if (dc.data.sleepplay [2] == 50) {
				sleepMain.transform.FindChild ("money").gameObject.GetComponent<Text> ().text = "" + 10 * dc.data.sleepplay [2];
				sleepMain.transform.FindChild ("money_button").transform.FindChild ("money_lv").gameObject.GetComponent<Text> ().text = "MAX";
				sleepMain.transform.FindChild ("money_cost").gameObject.GetComponent<Text> ().text = "---";
				sleepMain.transform.FindChild ("money_cost").gameObject.GetComponent<Text> ().color = Color.black;
				sleepMain.transform.FindChild ("money_button").gameObject.GetComponent<Button> ().interactable = false;
			} else {
				sleepMain.transform.FindChild ("money").gameObject.GetComponent<Text> ().text = "" + 10 * dc.data.sleepplay [2];
				sleepMain.transform.FindChild ("money_button").transform.FindChild ("money_lv").gameObject.GetComponent<Text> ().text = "" + dc.data.sleepplay [2];
				// This uses the same cost rule as the time row, with upgrade_sleep[2] as the base.
				sleepMain.transform.FindChild ("money_cost").gameObject.GetComponent<Text> ().text = "" + string.Format ("{0:#,0}", (dc.data.sleepplay [2] + 1) * dc.upgrade_sleep[2]);
				if (dc.data.money >= ((dc.data.sleepplay [2] + 1) * dc.upgrade_sleep[2])) {
					sleepMain.transform.FindChild ("money_cost").gameObject.GetComponent<Text> ().color = Color.black;
					sleepMain.transform.FindChild ("money_button").gameObject.GetComponent<Button> ().interactable = true;
				} else {
					sleepMain.transform.FindChild ("money_cost").gameObject.GetComponent<Text> ().color = Color.red;
					sleepMain.transform.FindChild ("money_button").gameObject.GetComponent<Button> ().interactable = false;
				}
			}
		}
		else{
			// While locked, the unlock cost is the flat upgrade_sleep[0], with the same
			// affordability colouring and button rule.
			sleepMain.transform.FindChild ("open_button").transform.FindChild ("open_lv").gameObject.GetComponent<Text> ().text = "0";
			sleepMain.transform.FindChild ("open_cost").gameObject.GetComponent<Text> ().text = "" + string.Format ("{0:#,0}", dc.upgrade_sleep[0]);
			if (dc.data.money >= dc.upgrade_sleep[0]) {
				sleepMain.transform.FindChild ("open_cost").gameObject.GetComponent<Text> ().color = Color.black;
				sleepMain.transform.FindChild ("open_button").gameObject.GetComponent<Button> ().interactable = true;
			} else {
				sleepMain.transform.FindChild ("open_cost").gameObject.GetComponent<Text> ().color = Color.red;
				sleepMain.transform.FindChild ("open_button").gameObject.GetComponent<Button> ().interactable = false;
			}

			// While locked, both level buttons stay disabled and their values show ---, yet their
			// costs are still coloured by affordability.
			sleepMain.transform.FindChild ("time_button").gameObject.GetComponent<Button> ().interactable = false;
			sleepMain.transform.FindChild ("time").gameObject.GetComponent<Text> ().text = "---";
			sleepMain.transform.FindChild ("time_button").transform.FindChild ("time_lv").gameObject.GetComponent<Text> ().text = "" + dc.data.sleepplay [1];
			sleepMain.transform.FindChild ("time_cost").gameObject.GetComponent<Text> ().text = "" + string.Format ("{0:#,0}", (dc.data.sleepplay [1] + 1) * dc.upgrade_sleep[1]);
			if (dc.data.money >= ((dc.data.sleepplay [1] + 1) * dc.upgrade_sleep[1])) {
				sleepMain.transform.FindChild ("time_cost").gameObject.GetComponent<Text> ().color = Color.black;
			} else {
				sleepMain.transform.FindChild ("time_cost").gameObject.GetComponent<Text> ().color = Color.red;
			}

			sleepMain.transform.FindChild ("money_button").gameObject.GetComponent<Button> ().interactable = false;
			sleepMain.transform.FindChild ("money").gameObject.GetComponent<Text> ().text = "---";
			// Levels show as plain numbers here even at the cap, because the MAX check exists only
			// in the unlocked branch.
			sleepMain.transform.FindChild ("money_button").transform.FindChild ("money_lv").gameObject.GetComponent<Text> ().text = "" + dc.data.sleepplay [2];
			sleepMain.transform.FindChild ("money_cost").gameObject.GetComponent<Text> ().text = "" + string.Format ("{0:#,0}", (dc.data.sleepplay [2] + 1) * dc.upgrade_sleep[2]);
			if (dc.data.money >= ((dc.data.sleepplay [2] + 1) * dc.upgrade_sleep[2])) {
				sleepMain.transform.FindChild ("money_cost").gameObject.GetComponent<Text> ().color = Color.black;
			} else {
				sleepMain.transform.FindChild ("money_cost").gameObject.GetComponent<Text> ().color = Color.red;
			}
		}
	}
}
