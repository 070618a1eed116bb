/*
 * Keeps three rare-enemy panels in the scene in step with the shared DataControl. Each refresh
 * writes the life and money figures, hides or shows the name and image, and sets the text, cost
 * colour and button state of the unlock and appearance-rate upgrades. Nothing is refreshed until
 * check_start is called, and after that Update repeats the refresh about once per second.
 * Check_rare_enemy_menu decides for each panel whether the enemy is known and unlocked, then
 * passes the panel to the two helper methods, whose change flag says whether they may turn a
 * button back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class RareEnemyMenu : MonoBehaviour
{
    /// <summary>
    /// Shared game state, found once in Awake. Every refresh reads the save data, money and cost
    /// tables from it, so an object named DataManager with a DataControl must exist before this
    /// component wakes.
    /// </summary>
    private DataControl dc;
    /// <summary>
    /// Stays false until check_start, so Update does nothing before the menu is opened; nothing in
    /// this class sets it back to false.
    /// </summary>
    private bool isCheck;
    /// <summary>
    /// Seconds gathered since the last timed refresh; only the surplus over checkTime is carried
    /// forward.
    /// </summary>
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
        if (isCheck)
        {
            nowTime += Time.deltaTime;
            if (nowTime >= checkTime)
            {
                // Subtracting instead of zeroing keeps the leftover time. With checkTime 1 and
                // frames of 0.3 s the sum runs 0.3, 0.6, 0.9, 1.2, then refreshes and keeps 0.2,
                // so the one-second rhythm doesn't drift. A single long frame still causes only
                // one refresh.
                nowTime -= checkTime;
                Check_rare_enemy_menu();
            }
        }
    }

    //メニューを更新する間隔を設定してメニューを更新開始
    public void check_start()
    {
        isCheck = true;
        // Refreshes at once so the panels are right on the first frame, not only after the first
        // second.
        Check_rare_enemy_menu();
    }

    //レアエネミーのメニューを更新する
    private void Check_rare_enemy_menu()
    {
        for (int i = 0; i < 3; i++)
        {
            // Panel i is found by the name its spawned clone carries, for example "RareEnemyPanel
            // 1(Clone)" for i = 1. If that panel isn't in the scene, Find returns null and the
            // next line throws.
            GameObject rare = GameObject.Find("RareEnemyPanel " + i + "(Clone)");
            // The {0:#,0} format groups thousands with the current culture's separator, so 1234567
            // becomes 1,234,567 under a comma culture.
            rare.transform.FindChild("life").gameObject.GetComponent<Text>().text = "" + string.Format("{0:#,0}", dc.rare_enemy_life[i]);
            rare.transform.FindChild("mny").gameObject.GetComponent<Text>().text = "" + string.Format("{0:#,0}", dc.rare_enemy_money[i]);
            // Slot i is tied to entry i*5+5 of the enemy flags, which is 5, 10 and 15 for slots 0,
            // 1 and 2. Until that flag is set, the panel shows its hidden name and image and both
            // upgrades stay locked.
            if (!dc.data.enemy[i * 5 + 5])
            {
                // Both buttons are switched off here and the helpers get change false, so they can
                // only disable them again while still filling in levels and costs.
                rare.transform.FindChild("enemy_open").gameObject.GetComponent<Button>().interactable = false;
                rare.transform.FindChild("enemy_apr").gameObject.GetComponent<Button>().interactable = false;
                Check_rare_enemy_menu_open(rare, i, false);
                Check_rare_enemy_menu_apr(rare, i, false);
                rare.transform.FindChild("name_hide").gameObject.GetComponent<Text>().enabled = true;
                rare.transform.FindChild("image_hide").gameObject.GetComponent<Image>().enabled = true;
                rare.transform.FindChild("name").gameObject.GetComponent<Text>().enabled = false;
                rare.transform.FindChild("image").gameObject.GetComponent<Image>().enabled = false;
            }
            else {
                rare.transform.FindChild("name_hide").gameObject.GetComponent<Text>().enabled = false;
                rare.transform.FindChild("image_hide").gameObject.GetComponent<Image>().enabled = false;
                rare.transform.FindChild("name").gameObject.GetComponent<Text>().enabled = true;
                rare.transform.FindChild("image").gameObject.GetComponent<Image>().enabled = true;
                Check_rare_enemy_menu_open(rare, i, true);
                // The appearance-rate upgrade opens only after the enemy has been unlocked; until
                // then its button stays off and the rate reads 0%.
                if (dc.data.rare_enemy[i])
                {
                    Check_rare_enemy_menu_apr(rare, i, true);
                }
                else {
                    rare.transform.FindChild("enemy_apr").gameObject.GetComponent<Button>().interactable = false;
                    Check_rare_enemy_menu_apr(rare, i, false);
                }
                
            }
        }
    }

    //レアエネミー確率アップグレードのメニューを更新する
    private void Check_rare_enemy_menu_apr(GameObject obj, int i, bool change)
    {
        // The rate is 1% plus 0.1% per level, so level 7 shows 1.7%. A panel that is locked or not
        // yet unlocked shows 0%.
        if (change && dc.data.rare_enemy[i])
        {
            obj.transform.FindChild("apr").gameObject.GetComponent<Text>().text = "" + (1f + (dc.data.rare_enemy_appear[i] * 0.1f)) + "%";
        }
        else
        {
            obj.transform.FindChild("apr").gameObject.GetComponent<Text>().text = " 0%";
        }
        // At level 20 the button is disabled and MAX shown. Below that, the next level costs
        // (level + 1) times the slot's base price, so level 4 with a base of 500 costs 2,500.
        if (dc.data.rare_enemy_appear[i] == 20)
        {
            obj.transform.FindChild("enemy_apr").gameObject.GetComponent<Button>().interactable = false;
            obj.transform.FindChild("enemy_apr").transform.FindChild("apr_lv").gameObject.GetComponent<Text>().text = "MAX";
            obj.transform.FindChild("apr_cost").gameObject.GetComponent<Text>().text = "---";
        }
        else
        {
            obj.transform.FindChild("enemy_apr").transform.FindChild("apr_lv").gameObject.GetComponent<Text>().text = "" + dc.data.rare_enemy_appear[i];
            obj.transform.FindChild("apr_cost").gameObject.GetComponent<Text>().text = "" + string.Format("{0:#,0}", (dc.data.rare_enemy_appear[i] + 1) * dc.upgrade_rare_enemy_apr[i]);
            // Affordability sets the cost colour even when change is false. A button is turned on
            // only when change allows it, but a shortfall always turns it off.
            if ((dc.data.rare_enemy_appear[i] + 1) * dc.upgrade_rare_enemy_apr[i] <= dc.data.money)
            {
                obj.transform.FindChild("apr_cost").gameObject.GetComponent<Text>().color = Color.black;
                if (change) {
                    obj.transform.FindChild("enemy_apr").gameObject.GetComponent<Button>().interactable = true;
                }
                
            }
            else
            {
                obj.transform.FindChild("apr_cost").gameObject.GetComponent<Text>().color = Color.red;
                obj.transform.FindChild("enemy_apr").gameObject.GetComponent<Button>().interactable = false;
            }
        }
    }

    //レアエネミー解放アップグレードのメニューを更新する
    private void Check_rare_enemy_menu_open(GameObject obj, int i, bool change)
    {
        // Unlocking is a single step. Once rare_enemy[i] is set, the button shows MAX and is
        // disabled whatever change says. Before that, the price is the flat
        // upgrade_rare_enemy_open[i] and isn't scaled by any level.
        if (dc.data.rare_enemy[i])
        {
            obj.transform.FindChild("enemy_open").gameObject.GetComponent<Button>().interactable = false;
            obj.transform.FindChild("enemy_open").transform.FindChild("open_lv").gameObject.GetComponent<Text>().text = "MAX";
            obj.transform.FindChild("open_cost").gameObject.GetComponent<Text>().text = "---";
        }
        else
        {
            obj.transform.FindChild("enemy_open").transform.FindChild("open_lv").gameObject.GetComponent<Text>().text = "0";
            obj.transform.FindChild("open_cost").gameObject.GetComponent<Text>().text = "" + string.Format("{0:#,0}", dc.upgrade_rare_enemy_open[i]);
            if (dc.upgrade_rare_enemy_open[i] <= dc.data.money)
            {
                obj.transform.FindChild("open_cost").gameObject.GetComponent<Text>().color = Color.black;
                if (change)
                {
                    obj.transform.FindChild("enemy_open").gameObject.GetComponent<Button>().interactable = true;
                }
            }
            else
            {
                obj.transform.FindChild("open_cost").gameObject.GetComponent<Text>().color = Color.red;
                obj.transform.FindChild("enemy_open").gameObject.GetComponent<Button>().interactable = false;
            }
        }
    }
}
