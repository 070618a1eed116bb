/*
 * Each test starts the game on a fresh save filled in by a setup lambda and drives it with host
 * commands: taps, waits, clicks, trigger enter, stay and exit events, pause, resume, quit, keys
 * and dialog answers. It then reads scene objects, texts, bar lengths and save data through the
 * Game helpers. Sure pins the thrown hero and the enemy, so clone names like chara-1(Clone) are
 * known in advance. Paired waits bracket the moment the game should act, one just before it and
 * one just after.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests {
	// Hero 1 and enemy 0 are sure picks: hero 1 appears at 15 + 85 %, enemy 0 is restored from the save.
	static void Sure(DataControl.Gamedata data) {
		data.chara_appear[1] = 85;
		// Enemy numbers name the enemy clones; the data holds 255 while no enemy is current, as
		// the beaten-enemy test shows.
		data.enemy_num = 0;
		data.enemy_life = 1000;
	}

	static MainProgram Main { get { return Game.Get<MainProgram>("GameManager"); } }

	[Theory]
	[InlineData(SystemLanguage.English, "Money : 12,345")]
	[InlineData(SystemLanguage.Japanese, "所持金 : 12,345")]
	public void MainStartShowsMoneyMusicAndTheRolledEnemy(SystemLanguage language, string label) {
		string output = Game.Play(data => data.money = 12345, language);
		Assert.Equal(label, Game.Text("Money"));
		Assert.Matches("BGM: music[1-5]", output);
		Assert.Contains("GameFeatUnityPlugin.activateGF(", output.Substring(output.IndexOf("BGM")));
		// Neither possible clone exists yet; the 2 s wait that follows passes the enemy's delay.
		Assert.Null(Game.Find("enemy-0(Clone)") ?? Game.Find("enemy-1(Clone)"));
		Game.Run("wait 2");
		int enemy = Game.Data.enemy_num;
		// On a new save only enemies 0 and 1 are open, because the enemy shop still locks enemy 2,
		// so the roll stays below 2.
		Assert.True(enemy < 2);
		Assert.NotNull(Game.Find("enemy-" + enemy + "(Clone)"));
		Assert.NotNull(Game.Find("Canvas/enemy-text-" + enemy + "(Clone)"));
		Assert.Equal(5, Game.Line("HPBar"));
	}

	[Fact]
	public void ATapThrowsTheChosenHeroWhenTheGaugeIsFull() {
		Game.Play(Sure);
		Game.Run("tap");
		GameObject hero = Game.Find("chara-1(Clone)");
		Assert.Equal(1, hero.GetComponent<chara>().chara_num);
		Assert.NotNull(Game.Find("chara-1(Clone)/chara_effect(Clone)"));
		Assert.Equal(1, Game.Data.hero_shot[1]);
		Assert.Equal(0, Game.Line("ShotGauge"));

		// With the gauge empty this tap throws nothing. Neither does the tap at 360,100 after 1 s,
		// nor the tap with the upgrade menu open.
		Game.Run("tap");
		Assert.Equal(1, Game.Data.hero_shot[1]);
		Game.Run("wait 1", "tap 360 100");
		Assert.Equal(1, Game.Data.hero_shot[1]);
		Game.Run("click Upgrade", "tap");
		Assert.Equal(1, Game.Data.hero_shot[1]);
	}

	[Fact]
	public void TheGaugeRefillsIn1LessShot0Hundredths() {
		// shot[0] 50 makes the refill take 1 - 50/100 = 0.5 s. At 0.4 s the gauge is still short
		// and the tap is refused; at 0.6 s the tap throws.
		Game.Play(data => { Sure(data); data.shot[0] = 50; });
		Game.Run("tap", "wait 0.4", "tap");
		Assert.Equal(1, Game.Data.hero_shot[1]);
		Assert.True(Game.Line("ShotGauge") < 9.57f);
		Game.Run("wait 0.2", "tap");
		Assert.Equal(2, Game.Data.hero_shot[1]);
	}

	[Fact]
	public void AHitSendsAnAttackThatTakesLifeOffTheEnemy() {
		// chara_power 50 gives hero 1 a power of 150, as the hero shop reads 100 plus the level.
		// So the life below is 1000 - 200 × 150 / 100 = 700 and the bar is 5 × 700 / 1000 = 3.5.
		Game.Play(data => { Sure(data); data.chara_power[1] = 50; });
		Game.Run("wait 2", "tap", "enter HitArea 1 chara-1(Clone)");
		Assert.Equal(1, Game.Data.atmark_hit[1]);
		Assert.Equal(10, Engine.Objects.Count(o => o.name.StartsWith("star-")));
		Game.Run("wait 0.1");
		Assert.All(Engine.Objects.Where(o => o.name.StartsWith("star-")), o => Assert.True(o.GetComponent<Rigidbody2D>().velocity.y > 0));
		var attack = Game.Get<Attack>("attack(Clone)");
		Assert.Equal(1, attack.chara_num);
		Assert.Equal(1, attack.GetComponent<Rigidbody2D>().gravityScale);
		Game.Run("wait 0.2");
		Assert.Equal(0, attack.GetComponent<Rigidbody2D>().gravityScale);

		Game.Run("enter LifeHitArea attack(Clone)");
		Assert.Equal("hit", Game.Get<AudioSource>("LifeHitArea").lastOneShot.name);
		Assert.NotNull(Game.Find("hit(Clone)"));
		Assert.Null(Game.Find("attack(Clone)"));
		Assert.Equal(1000 - 200 * 150 / 100, Game.Data.enemy_life);
		Assert.Equal(5f * 700 / 1000, Game.Line("HPBar"), 3);
		Game.Run("wait 0.6");
		Assert.Null(Game.Find("hit(Clone)"));
	}

	[Fact]
	public void ABeatenEnemyFadesOutDropsCoinsAndIsReplaced() {
		// Enemy 0's base money is 500 and level 20 adds 1% a level, as the enemy shop's 1,000 to
		// 1,010 shows, so the coins total 500 × 120 / 100 = 600.
		Game.Play(data => { Sure(data); data.enemy_life = 100; data.enemy_money[0] = 20; });
		Game.Run("wait 3");
		GameObject enemy = Game.Find("enemy-0(Clone)");
		// After change_life(0) the break is counted, enemy_num holds 255 and the fade-out starts;
		// a second call counts no further break.
		Main.change_life(0);
		Assert.Equal(1, Game.Data.enemy_break[0]);
		Assert.Equal(255, Game.Data.enemy_num);
		Assert.True(enemy.GetComponent<FadeInOut>().isFadeOut);
		Game.Run("wait 0.1");
		Assert.Null(Game.Find("enemy-0(Clone)/effect"));
		Assert.Null(Game.Find("Canvas/enemy-text-0(Clone)"));
		Assert.Equal(20, Game.Count("money(Clone)"));
		Assert.Equal(500 * 120 / 100, Engine.Objects.Where(o => o.name == "money(Clone)").Sum(o => o.GetComponent<Money>().money_num));
		Main.change_life(0);
		Assert.Equal(1, Game.Data.enemy_break[0]);

		Game.Run("wait 2.8");
		// A destroyed GameObject converts to false. The enemy lasts past 2.9 s and is gone by 3.1
		// s, and a new one is rolled between 5.0 and 5.2 s after the beating.
		Assert.True(enemy);
		Game.Run("wait 0.2");
		Assert.False(enemy);
		Game.Run("wait 1.9");
		Assert.Equal(255, Game.Data.enemy_num);
		Game.Run("wait 0.2");
		Assert.NotEqual(255, Game.Data.enemy_num);
	}

	[Fact]
	public void ABeatenRareEnemyPaysItsMoneyInThirtyCoins() {
		// Number 101 maps to rare enemy 1, as its text clone and break counter show.
		Game.Play(data => { data.enemy_num = 101; data.enemy_life = 100; });
		Game.Run("wait 2");
		Assert.NotNull(Game.Find("Canvas/rare-enemy-text-1(Clone)"));
		Main.change_life(0);
		Game.Run("wait 0.1");
		Assert.Equal(1, Game.Data.rare_enemy_break[1]);
		Assert.Equal(30, Game.Count("money(Clone)"));
		Assert.Equal(30000, Engine.Objects.Where(o => o.name == "money(Clone)").Sum(o => o.GetComponent<Money>().money_num));
	}

	[Fact]
	public void MoneyAreaCoinsBecomeMoneyWhenTheyLeaveOutArea() {
		// chara_money 20 makes each of the ten coins worth 100 × 120 / 100 = 120.
		Game.Play(data => { Sure(data); data.chara_money[1] = 20; });
		Game.Run("tap", "enter MoneyArea 2 chara-1(Clone)");
		Assert.Equal(1, Game.Data.mnmark_hit[1]);
		Assert.Equal(10, Game.Count("money(Clone)"));
		Assert.Equal(100 * 120 / 100, Game.Get<Money>("money(Clone)").money_num);
		Assert.True(Game.Get<Rigidbody2D>("money(Clone)").velocity.y > 0);
		// The leaving coin pays 10,000 + 120 = 10,120, updates the total and the label, and is
		// destroyed; the next exit pays nothing further.
		Game.Run("exit OutArea money(Clone)");
		Assert.Equal(10120, Game.Data.money);
		Assert.Equal(120, Game.Data.money_total);
		Assert.Equal("Money : 10,120", Game.Text("Money"));
		Assert.Equal(9, Game.Count("money(Clone)"));
		Game.Run("exit OutArea money(Clone)");
		Assert.Equal(10120, Game.Data.money);
	}

	[Fact]
	public void AHeroSoundsLeavingAreasAndIsPushedInStartArea() {
		Game.Play(Sure);
		Game.Run("tap", "wait 0.1");
		AudioSource[] sources = Game.Find("chara-1(Clone)").GetComponents<AudioSource>();
		Assert.Equal("throw", sources[0].lastOneShot.name);
		Game.Run("exit HitArea 2 chara-1(Clone)", "exit MoneyArea 1 chara-1(Clone)");
		Assert.Equal("hit-area", sources[1].lastOneShot.name);
		Assert.Equal("money-area", sources[2].lastOneShot.name);
		var body = Game.Get<Rigidbody2D>("chara-1(Clone)");
		Vector2 before = body.velocity;
		Game.Run("stay StartArea chara-1(Clone)");
		Assert.True(body.velocity.x < before.x && body.velocity.y > before.y);
		Game.Run("exit OutArea chara-1(Clone)");
		Assert.Null(Game.Find("chara-1(Clone)"));
	}

	[Fact]
	public void AHalfBeatenEnemyComesBackAfterARestart() {
		// The bar's 5 × 6000 / 12000 = 2.5 shows that the saved damage survives quit and restart.
		// The 4.1 s wait covers the 2.5 s that Play waits plus the 1.5 s enemy delay.
		Game.Play(data => { data.enemy_num = 7; data.enemy_life = 6000; });
		Game.Run("wait 2", "quit");
		Game.Restart();
		Game.Run("click GameStart", "wait 4.1");
		Assert.NotNull(Game.Find("enemy-7(Clone)"));
		Assert.Equal(5f * 6000 / 12000, Game.Line("HPBar"), 3);
	}

	[Fact]
	public void ASpecialSpeedsUpShotsForItsTimeAndRecharges() {
		// shot[4] 10 gives a 60 - 10 = 50 minute recharge, since the shot shop reads 59 at level
		// 1. shot[5] 2 gives a 10 + 2 = 12 s special, since it reads 11 at level 1. That fits the
		// object lasting past 11.5 s and being gone by 12.1 s.
		Game.Play(data => { Sure(data); data.shot[3] = 2; data.special_last = 2; data.shot[4] = 10; data.shot[5] = 2; });
		Assert.Equal("--:--", Game.Text("Time"));
		Game.Run("click Special");
		Assert.Equal(1, Game.Data.special_use);
		Assert.Equal("1", Game.Text("special_last"));
		Assert.Equal("50:00", Game.Text("Time").Replace("49:59", "50:00"));
		Assert.NotNull(Game.Find("special(Clone)"));
		Game.Run("tap", "wait 0.15", "tap");
		Assert.Equal(2, Game.Data.hero_shot[1]);
		Game.Run("click Special");
		Assert.Equal(1, Game.Data.special_use);
		Game.Run("wait 11.5");
		Assert.NotNull(Game.Find("special(Clone)"));
		Game.Run("wait 0.6");
		Assert.Null(Game.Find("special(Clone)"));
		Game.Run("tap", "wait 0.15", "tap");
		Assert.Equal(3, Game.Data.hero_shot[1]);
	}

	[Fact]
	public void SpecialsRechargeOneEachIntervalUpToTheCount() {
		// shot[4] 59 sets a one-minute recharge and special_next_time 30 leaves 30 s to the first
		// charge. At the count of 2 the timer shows --:-- and charging stops.
		Game.Play(data => { data.shot[3] = 2; data.special_last = 0; data.special_next_time = 30; data.shot[4] = 59; data.last_time = Game.Now + 100; });
		Assert.Equal("00:29", Game.Text("Time"));
		Assert.Equal("0", Game.Text("special_last"));
		Game.Run("wait 30");
		Assert.Equal("1", Game.Text("special_last"));
		Assert.Equal("00:59", Game.Text("Time"));
		Game.Run("wait 60");
		Assert.Equal("2", Game.Text("special_last"));
		Assert.Equal("--:--", Game.Text("Time"));
		Game.Run("wait 60");
		Assert.Equal(2, Game.Data.special_last);
	}

	[Fact]
	public void AutoShotThrowsEvery1LessShot2HundredthsWithoutATap() {
		// shot[2] 50 sets the auto interval to 1 - 50/100 = 0.5 s, so 5 s gives 10 throws, or 9
		// depending on when the first one falls.
		Game.Play(data => { Sure(data); data.shot[1] = 1; data.shot[2] = 50; });
		int before = Game.Data.hero_shot[1];
		Game.Run("wait 5");
		Assert.InRange(Game.Data.hero_shot[1], before + 9, before + 10);
	}

	[Fact]
	public void PlayTimeGrowsOnlyWhilePlaying() {
		Game.Play();
		Assert.InRange(Game.Data.time, 0, 1);
		Game.Run("wait 3");
		Assert.InRange(Game.Data.time, 3, 4);
		Game.Run("pause", "wait 10", "resume", "wait 1");
		Assert.InRange(Game.Data.time, 4, 5);
		Game.Run("click Title", "wait 12", "click GameStart", "wait 2.5");
		Assert.InRange(Game.Data.time, 6, 8);
	}

	[Theory]
	[InlineData(SystemLanguage.English, 7200, "Dialog: You get money:2400 in 80minits. [OK]", 12400)]
	[InlineData(SystemLanguage.Japanese, 600, "Dialog: 10分の間に資金 300 を獲得しました [OK]", 10300)]
	public void AwayPlayPaysForTheMinutesAwayUpToItsCap(SystemLanguage language, int away, string message, long money) {
		// sleepplay[1] 5 caps away time at 60 + 4 × 5 = 80 minutes, and sleepplay[2] 3 pays 10 × 3
		// = 30 a minute. So 7200 s is 120 minutes capped to 80, paying 2,400, and 600 s is 10
		// minutes, paying 300.
		string output = Game.Play(data => { data.sleepplay[0] = 1; data.sleepplay[1] = 5; data.sleepplay[2] = 3; data.last_time = Game.Now - away; }, language);
		Assert.Contains(message, output);
		Assert.Equal(money, Game.Data.money);
	}

	[Fact]
	public void AwayPlayPaysNothingForAMinuteOrWithoutThePurchase() {
		// 59 s is under a whole minute, and the second save never bought away play.
		Assert.DoesNotContain("Dialog", Game.Play(data => { data.sleepplay[0] = 1; data.sleepplay[2] = 3; data.last_time = Game.Now - 59; }));
		Assert.DoesNotContain("Dialog", Game.Play(data => { data.sleepplay[2] = 3; data.last_time = Game.Now - 7200; }));
	}

	[Fact]
	public void AResumeOnAndroidPaysTheAwayReward() {
		Game.Play(data => { data.sleepplay[0] = 1; data.sleepplay[2] = 1; data.last_time = Game.Now - 120; }, platform: RuntimePlatform.Android);
		// Answering the start-up dialog leaves 2 minutes × 10 = 20 paid, and a resume at once adds
		// nothing. Moving last_time 300 s back makes the next resume pay 5 × 10 = 50.
		Assert.DoesNotContain("Dialog", Game.Run("yes", "resume"));
		Assert.Equal(10020, Game.Data.money);
		Game.Run("pause");
		Game.Data.last_time -= 300;
		Assert.Contains("Dialog: You get money:50 in 5minits. [OK]", Game.Run("resume"));
		Assert.Equal(10070, Game.Data.money);
	}

	[Fact]
	public void TheMusicChangesToAnotherTrackAfterOneToThreeMinutes() {
		string output = Game.Play();
		// The first track lasts past 59.5 s. With tracks of at most 3 minutes, 659.5 s gives at
		// least three changes, each to a different track.
		Assert.Single(output.Split('\n'), l => l.StartsWith("BGM:"));
		output += Game.Run("wait 59.5");
		Assert.Single(output.Split('\n'), l => l.StartsWith("BGM:"));
		output += Game.Run("wait 600");
		string[] tracks = output.Split('\n').Where(l => l.StartsWith("BGM:")).ToArray();
		Assert.True(tracks.Length >= 4);
		for (int i = 1; i < tracks.Length; i++) Assert.NotEqual(tracks[i - 1], tracks[i]);
	}

	[Fact]
	public void ReturnWritesNumberedScreenshots() {
		Game.Play();
		Game.Run("key Return", "key Return");
		Assert.True(File.Exists(Path.Combine(Engine.DataDir, "screenshot_0.jpg")));
		Assert.True(File.Exists(Path.Combine(Engine.DataDir, "screenshot_1.jpg")));
	}

	[Fact]
	public void TitleSavesThenFadesBackToTheTitle() {
		Game.Play(data => data.last_time = 0);
		Game.Data.money = 777;
		Game.Run("click Title");
		Assert.InRange(Game.Data.last_time, Game.Now - 1, Game.Now);
		Game.Run("wait 2.1");
		Assert.NotNull(Game.Find("GameStart"));
		Game.Run("click GameStart", "wait 2.1");
		Assert.Equal("Money : 777", Game.Text("Money"));
	}

	[Fact]
	public void EscapeOnAndroidAsksBeforeGoingBackToTheTitle() {
		Game.Play(platform: RuntimePlatform.Android);
		Assert.Contains("Dialog: Back to title? [Yes] [No] [Close]", Game.Run("key Escape"));
		Game.Run("no", "wait 2.1");
		Assert.NotNull(Main);
		Game.Run("key Escape", "yes", "wait 2.1");
		Assert.NotNull(Game.Find("GameStart"));
	}

	[Fact]
	public void PauseAndQuitSaveTheProgress() {
		Game.Play(Sure);
		Game.Run("tap");
		Game.Data.money = 4321;
		Game.Run("pause");
		Assert.Contains(Serialized(), File.ReadAllText(Path.Combine(Engine.DataDir, "PlayerPrefs.txt")));
		Game.Run("resume", "quit");
		Game.Restart();
		Game.Run("click GameStart", "wait 2.1");
		Assert.Equal("Money : 4,321", Game.Text("Money"));
		Assert.Equal(1, Game.Data.hero_shot[1]);
	}

	/// <summary>
	/// Serializes the live data under its own key with the same SaveAndLoad, giving the text that
	/// the pause should have written.
	/// </summary>
	static string Serialized() {
		SaveAndLoad.Save("Check", Game.Data);
		return PlayerPrefs.GetString("Check");
	}

	[Fact]
	public void EnemiesFadeInWithCollidersOffAndEffectsMove() {
		Game.Play(data => { data.enemy_num = 1; data.enemy_life = 1500; });
		Game.Run("wait 1.6");
		var enemy = Game.Find("enemy-1(Clone)");
		// At 1.6 s the enemy is nearly transparent with its collider off; a second later it is
		// opaque and collidable, and its effect has moved.
		Assert.True(enemy.GetComponent<SpriteRenderer>().color.a < 0.1f);
		Assert.False(enemy.GetComponent<Collider2D>().enabled);
		Vector3 effect = Game.Find("enemy-1(Clone)/effect").transform.localPosition;
		Game.Run("wait 1");
		Assert.True(enemy.GetComponent<SpriteRenderer>().color.a >= 1);
		Assert.True(enemy.GetComponent<Collider2D>().enabled);
		Assert.NotEqual(effect.x, Game.Find("enemy-1(Clone)/effect").transform.localPosition.x);
	}

	[Fact]
	public void TheLastHeroSplitsIntoCopiesThatDoNotSplitAgain() {
		// Hero 10 is the last of the hero shop's eleven. 2.1 s after the throw it is replaced by
		// two copies named with a second (Clone), and these do not split again.
		Game.Play(data => { data.chara[10] = true; data.chara_appear[10] = 85; });
		Game.Run("tap");
		Assert.Equal("Effect", Game.Get<Renderer>("chara-10(Clone)/chara_effect(Clone)").sortingLayerName);
		Game.Run("wait 2.1");
		Assert.Null(Game.Find("chara-10(Clone)"));
		Assert.Equal(2, Game.Count("chara-10(Clone)(Clone)"));
		Assert.Equal(10, Game.Get<chara>("chara-10(Clone)(Clone)").chara_num);
		Game.Run("wait 2.1");
		Assert.Equal(2, Game.Count("chara-10(Clone)(Clone)"));
	}

	[Fact]
	public void TheSpecialObjectSpinsAndFlipsWithItsChildren() {
		// shot[5] 20 gives a 30 s special, long enough for every wait. Parent and child flip
		// isLeft together: left at 0.5 s, right at 3.5 s and left again at 6.5 s.
		Game.Play(data => { data.shot[3] = 1; data.special_last = 1; data.shot[5] = 20; });
		Game.Run("click Special");
		var roll = Game.Get<RollModifier>("special(Clone)");
		var child = Game.Get<RollModifier>("special(Clone)/ring");
		Game.Run("wait 0.5");
		Assert.NotEqual(0, roll.transform.eulerAngles.z);
		Assert.True(roll.isLeft && child.isLeft);
		Game.Run("wait 3");
		Assert.False(roll.isLeft || child.isLeft);
		Game.Run("wait 3");
		Assert.True(roll.isLeft && child.isLeft);
	}
}
