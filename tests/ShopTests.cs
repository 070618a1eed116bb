/*
 * Each test plays a fresh save, opens the upgrade menu and a shop, and clicks buttons by path. It
 * then checks texts, cost colors, whether a panel's name or name_hide text shows, and which
 * buttons are locked. Run and Play fail on any printed exception. Prices follow one rule, checked
 * against DataControl's tables: the next level times the table's base, so a level-0 price is the
 * base itself. Levels() sums every flag and level, so Refuse can tell that nothing was bought.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests {
	// A script's exception is printed, not thrown: every command must run clean.
	static void Run(params string[] commands) {
		Assert.DoesNotContain("Exception", Game.Run(commands));
	}

	static void Play(Action<DataControl.Gamedata> setup, params string[] commands) {
		Assert.DoesNotContain("Exception", Game.Play(setup));
		Run(commands);
	}

	/// <summary>
	/// Opens the upgrade menu, then the shop whose button path is the given name.
	/// </summary>
	static void Shop(string shop, Action<DataControl.Gamedata> setup = null) { Play(setup, "click Upgrade", "click " + shop); }

	static void Reads(string path, string text) { Assert.Equal(text, Game.Text(path)); }
	static void Red(string path, bool red) { Assert.Equal(red ? "red" : "black", Game.Get<Text>(path).color.ToString()); }
	// A hidden "panel/" shows "???" in place of its name.
	static void Hidden(bool hidden, params string[] panels) {
		foreach (string p in panels) {
			Assert.Equal(hidden, Game.Get<Text>(p + "name_hide").enabled);
			Assert.Equal(!hidden, Game.Get<Text>(p + "name").enabled);
		}
	}

	static void Locked(bool locked, params string[] paths) {
		foreach (string path in paths) Assert.Equal(locked, Game.Locked(path));
	}

	/// <summary>
	/// Upgrade, Special, Info and Title are locked together while a menu is open.
	/// </summary>
	static void MainLocked(bool locked) { Locked(locked, "Upgrade", "Special", "Info", "Title"); }

	// "panel/button/level" reads MAX, the panel's cost "---", the button is locked.
	static void Maxed(string level, string cost) {
		Reads(level, "MAX");
		// The cost sits directly under the panel. For Hero 2(Clone)/hero_open/open_lv the cost is
		// Hero 2(Clone)/open_cost, and the locked button is Hero 2(Clone)/hero_open.
		Reads(level.Substring(0, level.IndexOf('/') + 1) + cost, "---");
		Locked(true, level.Substring(0, level.LastIndexOf('/')));
	}

	static void Panels(string menu, string panel, int count) {
		// A shop's panels are the SlideObject's children, named panel i(Clone) in order, and the
		// upgrade menu is gone while the shop shows.
		Transform slide = Game.Find(menu + "/Menu/SlideObject").transform;
		Assert.Equal(count, slide.childCount);
		for (int i = 0; i < count; i++) Assert.Equal(panel + " " + i + "(Clone)", slide.GetChild(i).gameObject.name);
		Assert.Null(Game.Find("Upgrade_menu(Clone)"));
	}

	static void BackToUpgrade(string menu) {
		Run("click " + menu + "/close");
		Assert.Null(Game.Find(menu));
		Assert.NotNull(Game.Find("Upgrade_menu(Clone)"));
		MainLocked(true);
	}

	[Fact]
	public void UpgradeMenuLocksTheMainScreenUntilClosed() {
		Play(null, "wait 1", "click Upgrade");
		Assert.Equal("Canvas", Game.Find("Upgrade_menu(Clone)").transform.parent.gameObject.name);
		Assert.NotNull(Game.Find("Upgrade_menu(Clone)/upgrade_menu_in(Clone)"));
		MainLocked(true);
		// While the menu is open a tap throws no hero; after it is closed, the next tap throws
		// one.
		Run("tap");
		Assert.Equal(0, Game.Count("chara-0(Clone)") + Game.Count("chara-1(Clone)"));
		Assert.Equal(0, Game.Data.hero_shot[0] + Game.Data.hero_shot[1]);

		Run("click Upgrade_menu(Clone)/close", "tap");
		Assert.Null(Game.Find("Upgrade_menu(Clone)"));
		MainLocked(false);
		Assert.Equal(1, Game.Data.hero_shot[0] + Game.Data.hero_shot[1]);
	}

	[Fact]
	public void HeroShopSellsHeroesInOrder() {
		// Starting from 10,000, opening hero 2 costs 3,000 and reveals and unlocks hero 3. Hero
		// 0's first attack level costs 1 and raises power from 100 to 101, and the next level
		// reads 2 × 1 = 2.
		Shop("Hero");
		Panels("Hero_menu(Clone)", "Hero", 11);
		string h0 = "Hero 0(Clone)/", h2 = "Hero 2(Clone)/", h3 = "Hero 3(Clone)/";
		Reads(h0 + "pwr", "100");
		Reads(h0 + "atk_cost", "1");
		Reads("Hero 1(Clone)/apr", "15%");
		Hidden(true, h3);
		Locked(true, h2 + "hero_atk", h3 + "hero_open");

		Run("click " + h2 + "hero_open");
		Reads("Money", "Money : 7,000");
		Maxed(h2 + "hero_open/open_lv", "open_cost");
		Hidden(false, h3);
		Locked(false, h2 + "hero_atk", h3 + "hero_open");

		Run("click " + h0 + "hero_atk");
		Reads(h0 + "hero_atk/atk_lv", "1");
		Reads(h0 + "atk_cost", "2");
		Reads(h0 + "pwr", "101");
		Reads("Money", "Money : 6,999");

		Game.Data.money = 4000;
		// The wait lets the panel refresh with money 4,000, which shows hero 3's opening price in
		// red.
		Run("wait 1");
		Red(h3 + "open_cost", true);
		Locked(true, h3 + "hero_open");
		BackToUpgrade("Hero_menu(Clone)");
	}

	[Fact]
	public void EnemyShopSellsEnemiesInOrder() {
		Shop("Enemy");
		Panels("Enemy_menu(Clone)", "EnemyPanel", 21);
		string e2 = "EnemyPanel 2(Clone)/", e3 = "EnemyPanel 3(Clone)/";
		Reads("EnemyPanel 0(Clone)/life", "1,000");
		Reads("EnemyPanel 0(Clone)/mny", "500");
		Reads("EnemyPanel 1(Clone)/apr", "15%");
		Hidden(true, e3);
		Locked(true, e2 + "enemy_apr", e3 + "enemy_open");

		// Opening enemy 2 costs 1,000 and reveals enemy 3 at 2,000. One level each of appear and
		// money raises 15% to 16% and 1,000 to 1,010, for 40 in all.
		Run("click " + e2 + "enemy_open");
		Reads("Money", "Money : 9,000");
		Maxed(e2 + "enemy_open/open_lv", "open_cost");
		Hidden(false, e3);
		Reads(e3 + "open_cost", "2,000");
		Locked(false, e2 + "enemy_apr", e3 + "enemy_open");

		Run("click " + e2 + "enemy_apr", "click " + e2 + "enemy_mny");
		Reads(e2 + "apr", "16%");
		Reads(e2 + "mny", "1,010");
		Reads(e2 + "enemy_mny/mny_lv", "1");
		Reads("Money", "Money : 8,960");

		Game.Data.money = 1000;
		Run("wait 1");
		Red(e3 + "open_cost", true);
		Locked(true, e3 + "enemy_open");
		BackToUpgrade("Enemy_menu(Clone)");
	}

	[Fact]
	public void RareEnemyShopOpensWithEveryFifthEnemy() {
		// Enemy 5 being open reveals rare panel 0, and opening that panel costs 20,000. Its first
		// appear level costs 500 for 1% to 1.1%, and the next level reads 2 × 500 = 1,000.
		Shop("RareEnemy", d => { d.money = 30000; d.enemy[5] = true; });
		Panels("RareEnemy_menu(Clone)", "RareEnemyPanel", 3);
		string r0 = "RareEnemyPanel 0(Clone)/";
		Hidden(false, r0);
		Hidden(true, "RareEnemyPanel 1(Clone)/");
		Locked(true, "RareEnemyPanel 1(Clone)/enemy_open", r0 + "enemy_apr");
		Reads(r0 + "mny", "10,000");

		Run("click " + r0 + "enemy_open");
		Reads("Money", "Money : 10,000");
		Maxed(r0 + "enemy_open/open_lv", "open_cost");
		Reads(r0 + "apr", "1%");

		Run("click " + r0 + "enemy_apr");
		Reads(r0 + "apr", "1.1%");
		Reads(r0 + "apr_cost", "1,000");
		Reads("Money", "Money : 9,500");

		// Enemy 10 reveals rare panel 1, and appear level 20 shows as the cap.
		Game.Data.enemy[10] = true;
		Game.Data.rare_enemy_appear[0] = 20;
		Run("wait 1");
		Hidden(false, "RareEnemyPanel 1(Clone)/");
		Hidden(true, "RareEnemyPanel 2(Clone)/");
		Maxed(r0 + "enemy_apr/apr_lv", "apr_cost");
		BackToUpgrade("RareEnemy_menu(Clone)");
	}

	[Fact]
	public void ShotShopUnlocksAutoAndSpecialUpgrades() {
		Shop("Shot", d => d.money = 100000);
		string sp = "SpecialShot/";
		Locked(true, "AutoShot/shottime", sp + "charge_button", sp + "time_button");
		Reads(sp + "charge", "---");
		Reads(sp + "time", "---");

		// These three level-1 buys cost 13,000: main and auto shot both read 990, and the next
		// main level costs 2,000.
		Run("click MainShot/shottime", "click AutoShot/open", "click AutoShot/shottime");
		Reads("MainShot/time", "990");
		Reads("MainShot/time_cost", "2,000");
		Maxed("AutoShot/open/open_lv", "open_cost");
		Reads("AutoShot/time", "990");
		Reads("Money", "Money : 87,000");

		// Count, charge and time cost 19,000 together; the count's next level reads 2 × 15,000 =
		// 30,000.
		Run("click SpecialShot/count_button", "click SpecialShot/charge_button", "click SpecialShot/time_button");
		Reads(sp + "count", "1");
		Reads(sp + "count_cost", "30,000");
		Reads(sp + "charge", "59");
		Reads(sp + "time", "11");
		Reads("Money", "Money : 68,000");
		Assert.Equal(new ushort[] { 1, 1, 1, 1, 1, 1 }, Game.Data.shot.Take(6));
		BackToUpgrade("Shot_menu(Clone)");
	}

	[Fact]
	public void SleepShopUnlocksTimeAndMoney() {
		Shop("Sleep");
		string s = "SleepMain/";
		Locked(true, s + "time_button", s + "money_button");
		Reads(s + "time", "---");

		// Opening away play shows 60 minutes and 0 money a minute. One level each makes 64 and 10
		// and leaves 2,000 of the 10,000, short of the next money level.
		Run("click SleepMain/open_button");
		Maxed(s + "open_button/open_lv", "open_cost");
		Reads(s + "time", "60");
		Reads(s + "money", "0");

		Run("click SleepMain/time_button", "click SleepMain/money_button");
		Reads(s + "time", "64");
		Reads(s + "money", "10");
		Reads("Money", "Money : 2,000");
		Red(s + "money_cost", true);
		Locked(true, s + "money_button");
		Assert.Equal(new ushort[] { 1, 1, 1 }, Game.Data.sleepplay.Take(3));
		BackToUpgrade("Sleep_Menu(Clone)");
	}

	[Fact]
	public void InfoShowsTheCountersOfWhatIsKnown() {
		Play(d => {
			d.money_total = 1234567;
			d.special_use = 12;
			d.chara[2] = d.enemy[4] = true;
			d.hero_shot[0] = 5;
			d.atmark_hit[1] = 3;
			d.mnmark_hit[3] = 4;
			d.hero_shot[4] = 9;
			d.enemy_break[5] = 6;
			d.rare_enemy_break[0] = 2;
		});
		// 3725 s is 3600 + 120 + 5, read as 1h 02m 05s; because it is set after the start, opening
		// Info shows it.
		Game.Data.time = 3725;
		Run("click Info");
		Reads("Base/time", "1h 02m 05s");
		MainLocked(true);
		Reads("Base/money", "1,234,567");
		Reads("Base/special", "12");
		Reads("Hero 0/shot", "5");
		Reads("Hero 1/hit_atk", "3");
		Reads("Hero 3/hit_mny", "4");
		// Hero 4 is not owned, so its shot counter reads empty and its name is hidden.
		Reads("Hero 4/shot", "");
		Reads("EnemyInfo 5/break", "6");
		Hidden(true, "Hero 4/", "EnemyInfo 3/", "EnemyInfo 6/", "RareEnemyInfo 0/");
		Hidden(false, "Hero 3/", "EnemyInfo 4/", "EnemyInfo 5/");

		// Marking enemy 5 open reveals rare enemy 0 and enemy 6 once the wait refreshes the menu.
		Game.Data.enemy[5] = true;
		Game.Data.special_use = 13;
		Run("wait 1");
		Reads("Base/special", "13");
		Hidden(false, "RareEnemyInfo 0/", "EnemyInfo 6/");
		Reads("RareEnemyInfo 0/break", "2");

		Run("click Info_Menu(Clone)/close");
		Assert.Null(Game.Find("Info_Menu(Clone)"));
		MainLocked(false);
	}

	// The exact price buys: the cost reads black, then 0 is left and the next price is red.
	static void Buy(string shop, string button, string cost, long price, Func<int> level) {
		// The cost path is the button's panel plus the cost name.
		cost = button.Substring(0, button.IndexOf('/') + 1) + cost;
		Game.Data.money = price;
		Run("click " + shop);
		Reads(cost, string.Format("{0:#,0}", price));
		Red(cost, false);
		int before = level();
		Run("click " + button);
		Assert.Equal(0, Game.Data.money);
		Assert.Equal(before + 1, level());
		Red(cost, true);
		Locked(true, button);
		Run("click close");
	}

	[Fact]
	public void APriceIsTheNextLevelTimesTheBase() {
		// Each level is set so the price is the next level times the table base; for example,
		// chara_appear 4 gives 5 × upgrade_hero_apr[6]. shot[3] 1 and sleepplay[0] 1 unlock the
		// special time and away money buttons, and the open flags make the panels buyable.
		Play(d => {
			d.chara[6] = d.enemy[5] = d.enemy[10] = d.rare_enemy[0] = true;
			d.chara_appear[6] = 4;
			d.enemy_money[10] = 19;
			d.rare_enemy_appear[0] = 3;
			d.shot[3] = 1;
			d.shot[5] = 7;
			d.sleepplay[0] = 1;
			d.sleepplay[2] = 12;
		}, "click Upgrade");
		DataControl t = Game.Tables;
		var d = Game.Data;
		Buy("Hero", "Hero 6(Clone)/hero_apr", "apr_cost", 5 * t.upgrade_hero_apr[6], () => d.chara_appear[6]);
		Buy("Enemy", "EnemyPanel 10(Clone)/enemy_mny", "mny_cost", 20 * t.upgrade_enemy_mny[10], () => d.enemy_money[10]);
		Buy("RareEnemy", "RareEnemyPanel 0(Clone)/enemy_apr", "apr_cost", 4 * t.upgrade_rare_enemy_apr[0], () => d.rare_enemy_appear[0]);
		Buy("Shot", "SpecialShot/time_button", "time_cost", 8 * t.upgrade_shot[5], () => d.shot[5]);
		Buy("Sleep", "SleepMain/money_button", "money_cost", 13 * t.upgrade_sleep[2], () => d.sleepplay[2]);
	}

	[Fact]
	public void AtTheCapAnUpgradeShowsMaxAndIsLocked() {
		Play(d => {
			d.money = 1000000000;
			// These are the caps. Power, hero and enemy money, main shot and away money stop at
			// 50, and appear levels at 35, so 15 + 35 = 50%. Auto shot, charge and away time stop
			// at 30, special count at 3 and special time at 20.
			d.chara_power[0] = d.chara_money[1] = d.enemy_money[0] = d.shot[0] = d.sleepplay[2] = 50;
			d.chara_appear[1] = d.enemy_appear[1] = 35;
			d.shot[2] = d.shot[4] = d.sleepplay[1] = 30;
			d.shot[1] = d.sleepplay[0] = 1;
			d.shot[3] = 3;
			d.shot[5] = 20;
		}, "click Upgrade", "click Hero");
		string h0 = "Hero 0(Clone)/", h1 = "Hero 1(Clone)/", e0 = "EnemyPanel 0(Clone)/", e1 = "EnemyPanel 1(Clone)/";
		Maxed(h0 + "hero_atk/atk_lv", "atk_cost");
		Maxed(h1 + "hero_mny/mny_lv", "mny_cost");
		Maxed(h1 + "hero_apr/apr_lv", "apr_cost");
		Reads(h0 + "pwr", "150");
		Reads(h1 + "apr", "50%");
		Run("click close", "click Enemy");
		Maxed(e0 + "enemy_mny/mny_lv", "mny_cost");
		Maxed(e1 + "enemy_apr/apr_lv", "apr_cost");
		Run("click close", "click Shot");
		Maxed("MainShot/shottime/shot_lv", "time_cost");
		Maxed("AutoShot/shottime/shot_lv", "time_cost");
		Maxed("SpecialShot/count_button/count_lv", "count_cost");
		Maxed("SpecialShot/charge_button/charge_lv", "charge_cost");
		Maxed("SpecialShot/time_button/time_lv", "time_cost");
		// The capped shot readings are 1000 - 10 × 50 = 500, 1000 - 10 × 30 = 700, 60 - 30 = 30
		// and 10 + 20 = 30. Away play reads 60 + 4 × 30 = 180 and 10 × 50 = 500.
		Assert.Equal(new[] { "500", "700", "30", "30" }, new[] { "MainShot/time", "AutoShot/time", "SpecialShot/charge", "SpecialShot/time" }.Select(Game.Text));
		Run("click close", "click Sleep");
		Maxed("SleepMain/time_button/time_lv", "time_cost");
		Maxed("SleepMain/money_button/money_lv", "money_cost");
		Reads("SleepMain/time", "180");
		Reads("SleepMain/money", "500");
	}

	[Fact]
	public void AGatedUpgradeStaysLockedWhateverTheMoney() {
		Play(d => {
			d.money = 1000000000;
			d.chara[2] = d.chara[3] = d.chara[4] = d.chara[5] = true;
			for (int i = 2; i <= 9; i++) d.enemy[i] = true;
		}, "click Upgrade", "click Hero");
		string h6 = "Hero 6(Clone)/", e10 = "EnemyPanel 10(Clone)/", r0 = "RareEnemyPanel 0(Clone)/";
		// With heroes 2 to 5 open, hero 6 can be opened, but its upgrades stay locked though money
		// is plentiful and its cost black; hero 7 stays hidden.
		Locked(true, h6 + "hero_atk", h6 + "hero_mny", h6 + "hero_apr", "Hero 7(Clone)/hero_open");
		Locked(false, h6 + "hero_open");
		Red(h6 + "atk_cost", false);
		Reads(h6 + "apr", " 0%");
		Hidden(true, "Hero 7(Clone)/");
		Run("click close", "click Enemy");
		// Enemies 2 to 9 being open makes enemy 10 openable; rare panel 0 is openable but panel 2
		// is not.
		Locked(true, e10 + "enemy_mny", e10 + "enemy_apr", "EnemyPanel 11(Clone)/enemy_open");
		Locked(false, e10 + "enemy_open");
		Run("click close", "click RareEnemy");
		Locked(true, r0 + "enemy_apr", "RareEnemyPanel 2(Clone)/enemy_open");
		Locked(false, r0 + "enemy_open");
		Run("click close", "click Shot");
		// Without their open or count levels, auto shot, special charge and time, and away-play
		// time and money stay locked.
		Locked(true, "AutoShot/shottime", "SpecialShot/charge_button", "SpecialShot/time_button");
		Run("click close", "click Sleep");
		Locked(true, "SleepMain/time_button", "SleepMain/money_button");
	}

	static int Levels() {
		var d = Game.Data;
		// Each purchase sets one flag or adds one level, so any buy raises this sum.
		var levels = new[] { d.chara_power, d.chara_appear, d.chara_money, d.enemy_money, d.enemy_appear, d.rare_enemy_appear, d.shot, d.sleepplay };
		return d.chara.Count(b => b) + d.enemy.Count(b => b) + d.rare_enemy.Count(b => b) + levels.Sum(a => a.Sum(v => v));
	}

	static void Refuse(long price, Action buy) {
		// With money one short of the price, neither money nor any level may change.
		Game.Data.money = price - 1;
		int before = Levels();
		buy();
		Assert.Equal(price - 1, Game.Data.money);
		Assert.Equal(before, Levels());
	}

	[Fact]
	public void NothingIsBoughtWithoutTheWholePrice() {
		Play(d => d.chara_power[0] = d.chara_appear[1] = d.enemy_money[0] = d.rare_enemy_appear[0] = d.shot[0] = d.sleepplay[1] = 3);
		// Calling ButtonPush directly skips the buttons' locked state, so any refusal must come
		// from the purchase methods' own money check.
		ButtonPush push = Game.Get<ButtonPush>("Upgrade");
		DataControl t = Game.Tables;
		// The levels set here are 3, so their prices are 4 × base; hero 1 money, enemy 1 appear
		// and the opens are at level 0 or unowned, so they are priced at the base.
		Refuse(4 * t.upgrade_hero_atk[0], () => push.upgrade_hero_atk(0));
		Refuse(4 * t.upgrade_hero_apr[1], () => push.upgrade_hero_apr(1));
		Refuse(t.upgrade_hero_mny[1], () => push.upgrade_hero_mny(1));
		Refuse(t.upgrade_hero_open[2], () => push.upgrade_hero_open(2));
		Refuse(4 * t.upgrade_enemy_mny[0], () => push.upgrade_enemy_mny(0));
		Refuse(t.upgrade_enemy_apr[1], () => push.upgrade_enemy_apr(1));
		Refuse(t.upgrade_enemy_open[2], () => push.upgrade_enemy_open(2));
		Refuse(t.upgrade_rare_enemy_open[0], () => push.upgrade_rare_enemy_open(0));
		Refuse(4 * t.upgrade_rare_enemy_apr[0], () => push.upgrade_rare_enemy_apr(0));
		ushort[] shot = Game.Data.shot, sleep = Game.Data.sleepplay;
		// Each lambda runs inside Refuse before i moves on, so it sees the current i. (level + 1)
		// × base is 4 × base for shot[0] and sleep[1], and the base for the rest.
		for (int i = 0; i < 6; i++) Refuse((shot[i] + 1) * t.upgrade_shot[i], () => push.upgrade_shot(i));
		for (int i = 0; i < 3; i++) Refuse((sleep[i] + 1) * t.upgrade_sleep[i], () => push.upgrade_sleep(i));
	}
}
