/*
 * Holds the game's balance tables and the one saved Gamedata record that the menus read. Awake
 * loads the record under the key "MainData". If that gives null, it uses a new Gamedata with its
 * field defaults, then sets the global audio volume from the silent flag. The record is written
 * back through save on pausing, quitting and destruction, and each of those also flushes
 * PlayerPrefs. The hero and enemy menus find this component on the DataManager object and read
 * both the tables and data from it.
 */
using UnityEngine;

public class DataControl : MonoBehaviour {

    [System.NonSerialized]
    public Gamedata data;
    [System.NonSerialized]
    public int[]	hero_atk		= new  int[]{ 100, 200, 300, 500, 350, 700, 1000, 1500, 700, 2000, 3000, };
    [System.NonSerialized]
    public int[]	hero_mny		= new  int[]{ 50, 	100,	200, 300, 200, 500,	600,  700,	500,  1000,	1500, };

    [System.NonSerialized]
    public int[] enemy_life			= new 	int[]{1000, 1500, 2000, 3000, 5000, 7000, 10000, 12000, 14000, 16000, 20000, 22000, 24000, 26000, 28000, 30000, 33000, 36000, 40000, 45000, 50000, };
    [System.NonSerialized]
    public int[] enemy_money		= new 	int[]{500, 750, 1000, 1500, 3000, 4500, 7000, 9000, 11000, 13000, 17000, 20000, 23000, 26000, 30000, 33000, 37000, 42000, 50000, 60000, 70000, };

    [System.NonSerialized]
    public int[] rare_enemy_life	= new	int[]{1000, 2000, 4000};
    [System.NonSerialized]
    public int[] rare_enemy_money	= new 	int[]{10000, 30000, 70000};

    [System.NonSerialized]
    public long[] upgrade_hero_open = new long[]{ 0, 0, 3000, 5000, 10000, 50000, 100000, 500000, 1000000, 3000000, 5000000, };
    [System.NonSerialized]
    public int[] upgrade_hero_atk	= new  int[]{ 1, 2, 3, 4, 10, 40, 80, 500, 1000, 3000, 5000, };
    [System.NonSerialized]
    public int[] upgrade_hero_apr	= new  int[]{ 0, 3, 4, 5, 20, 100, 200, 1000, 2000, 5000, 10000 };
    [System.NonSerialized]
    public int[] upgrade_hero_mny	= new  int[]{ 1, 2, 3, 4, 10, 40, 80, 500, 1000, 3000, 5000, };

    [System.NonSerialized]
    public long[] upgrade_enemy_open= new long[]{ 0, 0, 1000, 2000, 5000, 10000, 20000, 30000, 40000, 50000, 75000, 100000, 200000, 300000, 400000, 500000, 750000, 1000000, 2000000, 3000000, 5000000, };
    [System.NonSerialized]
    public int[] upgrade_enemy_apr	= new  int[]{ 0, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 800, 1000, 2000, 3000, 5000 };
    [System.NonSerialized]
    public int[] upgrade_enemy_mny	= new  int[]{ 10, 15, 20, 25, 30, 35, 40, 45, 50, 60, 70, 80, 90, 100, 200, 300, 500, 800, 1000, 1500, 2000, };

    [System.NonSerialized]
    public long[] upgrade_rare_enemy_open    = new long[]{ 20000, 100000, 500000 };
    [System.NonSerialized]
    public int[] upgrade_rare_enemy_apr = new int[]{ 500, 2500, 5000 };

    [System.NonSerialized]
    public int[] upgrade_shot = new int[]{ 1000, 10000, 2000, 15000, 1000, 3000, };

    [System.NonSerialized]
    public int[] upgrade_sleep = new int[]{ 3000, 2000, 3000,};

    void Awake ()
    {
		load();

        // If load yields null, a new record with the field defaults below takes its place, so
        // later reads of data find it set.
        if (data==null)
        {
            data = new Gamedata();
        }

        if(data.silent){
            AudioListener.volume = 0;
        } else {
            AudioListener.volume = 1;
        }
    }

	void OnApplicationPause(bool pauseStatus){
		// Only the move into pause saves; resuming passes false and writes nothing.
		if (pauseStatus == true) {
			save (true);
		}
	}

	void OnApplicationQuit(){
		save (true);
	}

	void OnDestroy(){
		save (true);
	}

    // データをセーブ　isFlushは即保存
    public void save(bool isFlushPrefs)
    {
        SaveAndLoad.Save("MainData",data);
        // The flag controls only the PlayerPrefs flush; the record goes to SaveAndLoad either way.
        if(isFlushPrefs) PlayerPrefs.Save(); // PlayerPrefsの保存
    }

    // データをロード
    public void load(){
        data = SaveAndLoad.Load<Gamedata> ("MainData");
    }

	[System.Serializable]
    public class Gamedata{
        //ゲーム開始させた時間
        public long time=0;

        //敵の数
        public ushort enemy_num		= 255;
        public int enemy_life;
	    //所持金
	    public long money 			= 10000;
	    //敵を撃破した回数
	    public int[] enemy_break 	= new int[100];
        public int[] rare_enemy_break 	= new int[10];
        //主人公が弾を撃った回数
        public int[] hero_shot		= new int[100];

        public int[] atmark_hit	   = new int[100];
        public int[] mnmark_hit    = new int[100];

        //キャラクターの開放
        public bool[] chara			= new bool[100]; 
        //キャラクターの攻撃力レベル
        public ushort[] chara_power	= new ushort[100]; // 0 ~ 50
        //キャラクターの合体時の出現率レベル
        public ushort[] chara_appear = new ushort[100]; // 0 ~ 35 / + 15%
        //キャラクターの撃墜時Gレベル
        public ushort[] chara_money	 = new ushort[100]; // 0 ~ 50


        //敵の開放
        public bool[] enemy			 = new bool[100]; 
        //敵の撃破時Gレベル
        public ushort[] enemy_money	 = new ushort[100]; // 0 ~ 50
        //出現率
        public ushort[] enemy_appear = new ushort[100]; // 0 ~ 35 / + 15%


		//レア敵の開放
		public bool[] rare_enemy			 = new bool[10]; 
		//レア敵の出現率
		public ushort[] rare_enemy_appear = new ushort[10]; // 0 ~ 35 / + 15%


        //ショット強化
        public ushort[] shot = new ushort[50];
        //発射強化
        public ushort[] sleepplay = new ushort[50];

	    public bool silent = false;

        public long money_total=0;

        public int special_use=0;
        public int special_last;

        public float special_next_time;

	    public long last_time = 0; //最後に起動した時間
    }
}
