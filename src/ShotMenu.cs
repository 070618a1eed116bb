/*
 * Refreshes the shot upgrade menu from the shared DataControl in the same way as the rare-enemy
 * menu: check_start turns on a refresh about once per second and also runs one at once.
 * Check_shot_menu fills the MainShot, AutoShot and SpecialShot panels, found by name, from the six
 * counters in dc.data.shot. Each upgrade shows its level or MAX, and a cost of (level + 1) times
 * its upgrade_shot price, drawn red when dc.data.money falls short. Its button is enabled only
 * when the upgrade is affordable and below its cap. AutoShot's interval upgrade and SpecialShot's
 * charge and time upgrades stay disabled until their unlock or count upgrade has been bought.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShotMenu : MonoBehaviour
{
    /// <summary>
    /// Found once in Awake; supplies the shot levels, money and the upgrade_shot base prices.
    /// </summary>
    private DataControl dc;
    /// <summary>
    /// Set only by check_start; while false, Update never refreshes.
    /// </summary>
    private bool isCheck;
    private float nowTime = 0;
    private float checkTime = 1f;

    //オブジェクトのアタッチ時に初めに処理を行う
    private void Awake()
    {
        //変数の初期化
        dc = GameObject.Find("DataManager").GetComponent<DataControl>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isCheck) {
            nowTime += Time.deltaTime;
            if (nowTime >= checkTime)
            {
                // Keeps the leftover time instead of zeroing it, so refreshes stay on a one-second
                // rhythm rather than drifting later each time.
                nowTime -= checkTime;
                Check_shot_menu();
            }
        }
    }

    //メニューを更新する間隔を設定してメニューを更新開始
    public void check_start() {
        isCheck = true;
        // Immediate refresh so the menu is correct the moment it opens.
        Check_shot_menu();
    }

    //射撃メニューを更新する
    private void Check_shot_menu() {

        // One variable is reused for all three panels in turn, so each section must finish its own
        // child lookups before the next Find replaces it.
        GameObject shot;
        shot = GameObject.Find("MainShot");
        // The shown interval is 1000 minus 10 per level of shot[0], so level 0 shows 1000, level
        // 25 shows 750 and the level-50 cap shows 500.
        shot.transform.FindChild("time").gameObject.GetComponent<Text>().text = "" + (1000 - (dc.data.shot[0] * 10));
        // At level 50 the button is disabled and MAX shown. The cost text is reset to black so
        // that red from an earlier refresh doesn't linger.
        if (dc.data.shot[0] == 50)
        {
            shot.transform.FindChild("shottime").gameObject.GetComponent<Button>().interactable = false;
            shot.transform.FindChild("shottime").transform.FindChild("shot_lv").gameObject.GetComponent<Text>().text = "MAX";
            shot.transform.FindChild("time_cost").gameObject.GetComponent<Text>().text = "---";
            shot.transform.FindChild("time_cost").gameObject.GetComponent<Text>().color = Color.black;
        }
        else {
            shot.transform.FindChild("shottime").transform.FindChild("shot_lv").gameObject.GetComponent<Text>().text = "" + dc.data.shot[0];
            // The next level costs (level + 1) × upgrade_shot[0], so level 9 with a base price of
            // 100 shows 1,000. The button is enabled when money is at least that amount, and the
            // equality counts as affordable.
            shot.transform.FindChild("time_cost").gameObject.GetComponent<Text>().text = "" + string.Format("{0:#,0}", (dc.data.shot[0] + 1) * dc.upgrade_shot[0]);
            if (dc.data.money >= ((dc.data.shot[0] + 1) * dc.upgrade_shot[0]))
            {
                shot.transform.FindChild("time_cost").gameObject.GetComponent<Text>().color = Color.black;
                shot.transform.FindChild("shottime").gameObject.GetComponent<Button>().interactable = true;
            }
            else {
                shot.transform.FindChild("time_cost").gameObject.GetComponent<Text>().color = Color.red;
                shot.transform.FindChild("shottime").gameObject.GetComponent<Button>().interactable = false;
            }
        }

        shot = GameObject.Find("AutoShot");
        // shot[1] works as the auto-shot unlock. At 1 the unlock shows MAX and the interval
        // upgrade in shot[2] becomes usable; otherwise only the unlock can be bought.
        if (dc.data.shot[1] == 1)
        {
            shot.transform.FindChild("open").transform.FindChild("open_lv").gameObject.GetComponent<Text>().text = "MAX";
            shot.transform.FindChild("open").gameObject.GetComponent<Button>().interactable = false;
            shot.transform.FindChild("open_cost").gameObject.GetComponent<Text>().text = "---";
            shot.transform.FindChild("open_cost").gameObject.GetComponent<Text>().color = Color.black;
            // Uses the same 1000 minus 10-per-level readout as the main shot, but reads shot[2]
            // and caps at 30, so the lowest value shown is 700.
            shot.transform.FindChild("time").gameObject.GetComponent<Text>().text = "" + (1000 - (dc.data.shot[2] * 10));
            if (dc.data.shot[2] == 30)
            {
                shot.transform.FindChild("shottime").transform.FindChild("shot_lv").gameObject.GetComponent<Text>().text = "MAX";
                shot.transform.FindChild("shottime").gameObject.GetComponent<Button>().interactable = false;
                shot.transform.FindChild("time_cost").gameObject.GetComponent<Text>().text = "---";
                shot.transform.FindChild("time_cost").gameObject.GetComponent<Text>().color = Color.black;
            }
            else {
                shot.transform.FindChild("shottime").transform.FindChild("shot_lv").gameObject.GetComponent<Text>().text = "" + dc.data.shot[2];
                shot.transform.FindChild("time_cost").gameObject.GetComponent<Text>().text = "" + string.Format("{0:#,0}", (dc.data.shot[2] + 1) * dc.upgrade_shot[2]);
                if (dc.data.money >= ((dc.data.shot[2] + 1) * dc.upgrade_shot[2]))
                {
                    shot.transform.FindChild("time_cost").gameObject.GetComponent<Text>().color = Color.black;
                    shot.transform.FindChild("shottime").gameObject.GetComponent<Button>().interactable = true;
                }
                else
                {
                    shot.transform.FindChild("time_cost").gameObject.GetComponent<Text>().color = Color.red;
                    shot.transform.FindChild("shottime").gameObject.GetComponent<Button>().interactable = false;
                }
            }
        }
        else {
            shot.transform.FindChild("open").transform.FindChild("open_lv").gameObject.GetComponent<Text>().text = "0";
            // While shot[1] is 0, this is 1 × upgrade_shot[1], the flat unlock price.
            shot.transform.FindChild("open_cost").gameObject.GetComponent<Text>().text = "" + string.Format("{0:#,0}", (dc.data.shot[1] + 1) * dc.upgrade_shot[1]);
            if (dc.data.money >= ((dc.data.shot[1] + 1) * dc.upgrade_shot[1]))
            {
                shot.transform.FindChild("open_cost").gameObject.GetComponent<Text>().color = Color.black;
                shot.transform.FindChild("open").gameObject.GetComponent<Button>().interactable = true;
            }
            else
            {
                shot.transform.FindChild("open_cost").gameObject.GetComponent<Text>().color = Color.red;
                shot.transform.FindChild("open").gameObject.GetComponent<Button>().interactable = false;
            }
            // Before the unlock, the interval button is always disabled, but its level and cost
            // are still filled in and coloured by affordability. This branch doesn't rewrite the
            // interval readout.
            shot.transform.FindChild("shottime").gameObject.GetComponent<Button>().interactable = false;
            shot.transform.FindChild("shottime").transform.FindChild("shot_lv").gameObject.GetComponent<Text>().text = "" + dc.data.shot[2];
            shot.transform.FindChild("time_cost").gameObject.GetComponent<Text>().text = "" + string.Format("{0:#,0}", (dc.data.shot[2] + 1) * dc.upgrade_shot[2]);
            if (dc.data.money >= ((dc.data.shot[2] + 1) * dc.upgrade_shot[2]))
            {
                shot.transform.FindChild("time_cost").gameObject.GetComponent<Text>().color = Color.black;
            }
            else
            {
                shot.transform.FindChild("time_cost").gameObject.GetComponent<Text>().color = Color.red;
            }
        }

        shot = GameObject.Find("SpecialShot");
        // shot[3] is the special-shot count, and at 3 its button shows MAX. The count label shows
        // the raw value in both branches.
        if (dc.data.shot[3] == 3)
        {
            shot.transform.FindChild("count").gameObject.GetComponent<Text>().text = "" + dc.data.shot[3];
            shot.transform.FindChild("count_button").transform.FindChild("count_lv").gameObject.GetComponent<Text>().text = "MAX";
            shot.transform.FindChild("count_button").gameObject.GetComponent<Button>().interactable = false;
            shot.transform.FindChild("count_cost").gameObject.GetComponent<Text>().text = "---";
            shot.transform.FindChild("count_cost").gameObject.GetComponent<Text>().color = Color.black;
        }
        else {
            shot.transform.FindChild("count").gameObject.GetComponent<Text>().text = "" + dc.data.shot[3];
            shot.transform.FindChild("count_button").transform.FindChild("count_lv").gameObject.GetComponent<Text>().text = "" + dc.data.shot[3];
            shot.transform.FindChild("count_cost").gameObject.GetComponent<Text>().text = "" + string.Format("{0:#,0}", (dc.data.shot[3] + 1) * dc.upgrade_shot[3]);
            if (dc.data.money >= ((dc.data.shot[3] + 1) * dc.upgrade_shot[3]))
            {
                shot.transform.FindChild("count_cost").gameObject.GetComponent<Text>().color = Color.black;
                shot.transform.FindChild("count_button").gameObject.GetComponent<Button>().interactable = true;
            }
            else
            {
                shot.transform.FindChild("count_cost").gameObject.GetComponent<Text>().color = Color.red;
                shot.transform.FindChild("count_button").gameObject.GetComponent<Button>().interactable = false;
            }
        }
        // The charge and time upgrades become usable only after at least one special shot has been
        // bought, meaning shot[3] is above 0.
        if (dc.data.shot[3] > 0) {
            if (dc.data.shot[4] == 30)
            {
                // The charge readout is 60 minus the shot[4] level, so level 0 shows 60 and the
                // level-30 cap shows 30.
                shot.transform.FindChild("charge").gameObject.GetComponent<Text>().text = "" + (60 - dc.data.shot[4]);
                shot.transform.FindChild("charge_button").transform.FindChild("charge_lv").gameObject.GetComponent<Text>().text = "MAX";
                shot.transform.FindChild("charge_cost").gameObject.GetComponent<Text>().text = "---";
                shot.transform.FindChild("charge_cost").gameObject.GetComponent<Text>().color = Color.black;
                shot.transform.FindChild("charge_button").gameObject.GetComponent<Button>().interactable = false;
            }
            else {
                shot.transform.FindChild("charge").gameObject.GetComponent<Text>().text = "" + (60 - dc.data.shot[4]);
                shot.transform.FindChild("charge_button").transform.FindChild("charge_lv").gameObject.GetComponent<Text>().text = "" + dc.data.shot[4];
                shot.transform.FindChild("charge_cost").gameObject.GetComponent<Text>().text = "" + string.Format("{0:#,0}", (dc.data.shot[4] + 1) * dc.upgrade_shot[4]);
                if (dc.data.money >= ((dc.data.shot[4] + 1) * dc.upgrade_shot[4]))
                {
                    shot.transform.FindChild("charge_cost").gameObject.GetComponent<Text>().color = Color.black;
                    shot.transform.FindChild("charge_button").gameObject.GetComponent<Button>().interactable = true;
                }
                else
                {
                    shot.transform.FindChild("charge_cost").gameObject.GetComponent<Text>().color = Color.red;
                    shot.transform.FindChild("charge_button").gameObject.GetComponent<Button>().interactable = false;
                }
            }

            if (dc.data.shot[5] == 20)
            {
                shot.transform.FindChild("time_button").gameObject.GetComponent<Button>().interactable = false;
                // The time readout is 10 plus the shot[5] level, so it runs from 10 up to 30 at
                // the level-20 cap.
                shot.transform.FindChild("time").gameObject.GetComponent<Text>().text = "" + (10 + dc.data.shot[5]);
                shot.transform.FindChild("time_button").transform.FindChild("time_lv").gameObject.GetComponent<Text>().text = "MAX";
                shot.transform.FindChild("time_cost").gameObject.GetComponent<Text>().text = "---";
                shot.transform.FindChild("time_cost").gameObject.GetComponent<Text>().color = Color.black;
            }
            else
            {
                shot.transform.FindChild("time").gameObject.GetComponent<Text>().text = "" + (10 + dc.data.shot[5]);
                shot.transform.FindChild("time_button").transform.FindChild("time_lv").gameObject.GetComponent<Text>().text = "" + dc.data.shot[5];
                shot.transform.FindChild("time_cost").gameObject.GetComponent<Text>().text = "" + string.Format("{0:#,0}", (dc.data.shot[5] + 1) * dc.upgrade_shot[5]);
                if (dc.data.money >= ((dc.data.shot[5] + 1) * dc.upgrade_shot[5]))
                {
                    shot.transform.FindChild("time_cost").gameObject.GetComponent<Text>().color = Color.black;
                    shot.transform.FindChild("time_button").gameObject.GetComponent<Button>().interactable = true;
                }
                else
                {
                    shot.transform.FindChild("time_cost").gameObject.GetComponent<Text>().color = Color.red;
                    shot.transform.FindChild("time_button").gameObject.GetComponent<Button>().interactable = false;
                }
            }
        }
        else
        {
            // With no special shots, both buttons are disabled and their readouts show ---. Their
            // levels, costs and cost colours still follow the same formulas as in the unlocked
            // branch.
            shot.transform.FindChild("charge_button").gameObject.GetComponent<Button>().interactable = false;
            shot.transform.FindChild("time_button").gameObject.GetComponent<Button>().interactable = false;
            shot.transform.FindChild("charge").gameObject.GetComponent<Text>().text = "---";
            shot.transform.FindChild("time").gameObject.GetComponent<Text>().text = "---";
            shot.transform.FindChild("charge_button").transform.FindChild("charge_lv").gameObject.GetComponent<Text>().text = "" + dc.data.shot[4];
            shot.transform.FindChild("time_button").transform.FindChild("time_lv").gameObject.GetComponent<Text>().text = "" + dc.data.shot[5];
            shot.transform.FindChild("charge_cost").gameObject.GetComponent<Text>().text = "" + string.Format("{0:#,0}", (dc.data.shot[4] + 1) * dc.upgrade_shot[4]);
            shot.transform.FindChild("time_cost").gameObject.GetComponent<Text>().text = "" + string.Format("{0:#,0}", (dc.data.shot[5] + 1) * dc.upgrade_shot[5]);
            if (dc.data.money >= ((dc.data.shot[4] + 1) * dc.upgrade_shot[4]))
            {
                shot.transform.FindChild("charge_cost").gameObject.GetComponent<Text>().color = Color.black;
            }
            else
            {
                shot.transform.FindChild("charge_cost").gameObject.GetComponent<Text>().color = Color.red;
            }
            if (dc.data.money >= ((dc.data.shot[5] + 1) * dc.upgrade_shot[5]))
            {
                shot.transform.FindChild("time_cost").gameObject.GetComponent<Text>().color = Color.black;
            }
            else
            {
                shot.transform.FindChild("time_cost").gameObject.GetComponent<Text>().color = Color.red;
            }
        }

    }
}
