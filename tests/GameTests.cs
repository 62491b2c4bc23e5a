/*
 * Runs command scripts through Program.Run and asserts on what it prints, with Console.Out
 * redirected to a fresh StringWriter for each run. Commands are written on one line joined by ";
 * ", which Run turns into separate lines. Helpers pick values out of the "show" snapshots and the
 * "active:" lists, or count logged lines such as "[interstitial]". Program.Run begins with
 * Host.Reset, so prefs and the level list start empty in every run.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Drives the game's scripts through the example's scenes and commands. One class, so that the tests
/// run one at a time: the engine stand-in holds static state.
/// </summary>
public class GameTests {
	/// <summary>
	/// Loads L1, sets Level to 1, prints the briefing and waits 4 s (200 frames), which is past the
	/// countdown that CountdownThenPlayStarts sees end within its third second.
	/// </summary>
	const string Play = "level L1; pref Level 1; show; wait 4; ";
	/// <summary>
	/// Zeroes EnemyCount and runs exactly one frame so the scripts act on it.
	/// </summary>
	const string Win = "pref EnemyCount 0; wait 0.02; ";

	static string Run(string commands) {
		var output = new StringWriter();
		Console.SetOut(output);
		Program.Run(new StringReader(commands.Replace("; ", "\n")));
		return output.ToString();
	}

	static string Repeat(string commands, int times) { return string.Concat(Enumerable.Repeat(commands, times)); }

	/// <summary>
	/// Captures what follows the name and a space, skipping an opening quote, up to a comma, a
	/// quote or the line end. For example, tally "0 / 3" gives 0 / 3 and "health 5," gives 5. The
	/// required space keeps TRWCount from matching TRWCount2.
	/// </summary>
	static string[] All(string output, string name) {
		return Regex.Matches(output, "\\b" + name + " \"?([^,\"\\n]*)").Select(m => m.Groups[1].Value).ToArray();
	}

	/// <summary>
	/// Throws when the output holds no such field.
	/// </summary>
	static string Last(string output, string name) { return All(output, name).Last(); }

	/// <summary>
	/// show picks the nth "active:" line, counting from 0; the default of -1 takes the last.
	/// </summary>
	static string[] Active(string output, int show = -1) {
		var lines = Regex.Matches(output, "active: (.*)");
		return lines[show < 0 ? lines.Count - 1 : show].Groups[1].Value.Split(", ");
	}

	static int Count(string output, string line) { return Regex.Matches(output, Regex.Escape(line)).Count; }

	[Fact]
	public void MissionBriefingAtLevelStart() {
		var o = Run("level L1; show; wait 4; show");
		var m = Regex.Match(o, "Shoot (\\d) enemies( with head shots)? in (\\d+) sec\"");
		int n = int.Parse(m.Groups[1].Value), time = int.Parse(m.Groups[3].Value);
		// Head-shot briefings allow at most 3 enemies at 22 s each and the others 2 to 7 at 14 s
		// each, e.g. "Shoot 3 enemies with head shots in 66 sec".
		Assert.True(m.Groups[2].Success ? n <= 3 && time == n * 22 : n >= 2 && n <= 7 && time == n * 14, m.Value);
		Assert.Equal(new[] { "5", "0", "0", "-1", "0 / " + n, n + "" }, new[] { "health", "GamePlayScore", "headshots", "sleepTimeout", "tally", "enemiesLeft" }.Select(k => Last(o, k)));
		Assert.Contains("[sound] countdown", o);
	}

	[Fact]
	public void CountdownThenPlayStarts() {
		var o = Run("level L1" + Repeat("; wait 1; show", 4));
		Assert.Equal(new[] { "2", "1", "KILL !" }, All(o, "countdown"));
		// Intersect keeps the order of its first array, so this asserts that only shoot and tally,
		// of these five, are active.
		Assert.Equal(new[] { "shoot", "tally" }, new[] { "countdown", "background", "objective", "shoot", "tally" }.Intersect(Active(o)));
		Assert.Equal("1", Last(o, "race"));
	}

	[Fact]
	public void MissionTimerRunsOutToTimesUp() {
		var o = Run(Play + "wait 1; show; wait 100; show");
		Assert.Equal(int.Parse(Regex.Match(o, "in (\\d+) sec").Groups[1].Value) - 1, int.Parse(Last(o, "timeLeft")));
		Assert.Contains("timesUp", Active(o));
	}

	[Fact]
	public void BazookaHitsCostHealthUntilCrashed() {
		var o = Run("level L1; hit enemyBazooka; show; hit enemyBullet; show");
		// Both health lines read 4.75, so the enemyBullet hit took nothing, and the bar's 0.95
		// equals 4.75 over the starting 5.
		Assert.Equal(new[] { "4.75", "4.75", "0.95" }, All(o, "health").Append(Last(o, "bar")));
		Assert.Contains("[vibrate]\n[animation] blood\n", o);
		// Twenty bazooka hits at 0.25 each use up all 5 health.
		Assert.Contains("crashed", Active(Run("level L1; " + Repeat("hit enemyBazooka; ", 20) + "wait 0.02; show")));
	}

	[Fact]
	public void TallyFollowsEnemyCountToLevelComplete() {
		var o = Run(Play + "pref EnemyCount 1; wait 0.02; show; " + Win + "show");
		int n = int.Parse(Regex.Match(o, "Shoot (\\d)").Groups[1].Value);
		Assert.Contains("tally \"" + (n - 1) + " / " + n + "\"", o);
		Assert.Contains("levelComplete", Active(o));
		Assert.Equal("1", Last(o, "TRWCount"));
	}

	[Fact]
	public void GameOverScreenCountsUpEarnings() {
		var o = Run(Play + "pref GamePlayScore 3; pref headshots 2; pref TotalEarning 10; " + Win + "show; wait 1.1; show");
		Assert.Equal(1, Count(o, "[interstitial]"));
		Assert.Equal(new[] { "gameOver", "levelComplete", "levelCompleteMark" }, new[] { "shoot", "gameOver", "levelComplete", "levelCompleteMark" }.Intersect(Active(o)));
		// TotalEarning is the 10 that was set plus the score of 3.
		Assert.Equal(new[] { "13", "2", "$ 13" }, new[] { "TotalEarning", "headshotsText", "totalText" }.Select(k => Last(o, k)));
		// The earnings text reads empty first and "$ 3" once it has counted up after 1.1 s.
		Assert.Equal(new[] { "", "$ 3" }, All(o, "earnings"));
		Assert.True(o.IndexOf("[animation] earningsLabel") > o.IndexOf("earnings \"\""));
		o = Run(Play + "pref GamePlayScore 9000; " + Win + "wait 99; show; wait 1; show");
		Assert.NotEqual(All(o, "earnings")[0], Last(o, "earnings"));
	}

	[Fact]
	public void HudButtonsDimAndAct() {
		var o = Run(Play + "touch shoot; touch zoom; touch hint; show; touch restart; wait 1.9; show; wait 0.1");
		Assert.Contains("shoot Began: alpha 0.3\nzoom Began: alpha 0.3\n", o);
		Assert.Equal(new[] { "1", "1" }, new[] { Last(o, "shootnow"), Last(o, "zoomnotzoom") });
		Assert.Equal(new[] { "loading" }, new[] { "hint", "loading" }.Intersect(Active(o)));
		Assert.True(o.LastIndexOf("[level] L1") > o.LastIndexOf("active:"));
	}

	[Fact]
	public void PauseResumeAndMenu() {
		var o = Run(Play + "touch pauseButton; show; wait 0.2; show; touch resume; wait 0.02; show; touch pauseButton; wait 0.2; touch menu; wait 1.1; show; wait 0.1");
		Assert.Equal(2, Count(o, "[animation] pauseDialog\n[interstitial]"));
		// Play's own show comes first; the time scale reads 0 only after the 0.2 s wait that
		// follows the pause touch.
		Assert.Equal(new[] { "1", "1", "0", "1", "1" }, All(o, "timeScale"));
		Assert.DoesNotContain("pauseDialog", Active(o, 3));
		Assert.Contains("loading", Active(o));
		Assert.True(o.LastIndexOf("[level] Main Menu") > o.LastIndexOf("active:"));
	}

	[Fact]
	public void GameOverButtons() {
		var o = Run(Play + Win + "touch FB; touch rateus; show; touch next; show; wait 1.2");
		Assert.Contains("[open url] https://social.example/examplegames\n", o);
		Assert.Contains("[open url] https://store.example/apps/details?id=com.example.sniper\n", o);
		// Active(o, 1) is the snapshot after touching rateus and the last one follows next, so the
		// rate dialog is active in neither.
		Assert.Equal(new[] { "loading" }, new[] { "rateDialog", "loading" }.Intersect(Active(o, 1).Concat(Active(o))));
		Assert.EndsWith("[level] Level Selection\n", o);
		Assert.DoesNotContain("rateDialog", Active(Run(Play + Win + "touch later; show")));
		o = Run(Play + Win + "touch nexti; wait 2.1; " + Win + "touch restarti; wait 2.1; " + Win + "touch zmenu; wait 1.2");
		Assert.Contains("[log] who are u", o);
		Assert.Contains("[animation] loading\n[animation] loadingIcon", o);
		Assert.Equal(3, Count(o, "[level] L1"));
		Assert.EndsWith("[level] Main Menu\n", o);
	}

	[Fact]
	public void MainMenu() {
		var o = Run("touch rate; touch moreGames; touch Volume; show; touch Volume; show; key Escape; touch play; wait 1.2");
		Assert.Contains("[open url] https://store.example/apps/details?id=com.example.sniper\n", o);
		Assert.Contains("[open url] https://store.example/apps/developer?id=Example+Studio\n", o);
		Assert.Equal(new[] { "1", "0", "True", "False" }, All(o, "audio").Concat(All(o, "listener paused")));
		Assert.Equal(new[] { "pause", "unpause" }, new[] { "pause", "unpause" }.Intersect(Active(o, 0)));
		Assert.Equal(new[] { "unpause" }, new[] { "pause", "unpause" }.Intersect(Active(o)));
		Assert.EndsWith("[quit]\n[level] Level Selection\n", o);
	}

	[Fact]
	public void ProjectilesFlyAlongTheirFacing() {
		var o = Run("level L1; hit enemyBullet; hit enemyBazooka");
		Assert.Contains("enemyBullet moved 10, 90 from the player", o);
		Assert.Contains("enemyBazooka moved 4, 96 from the player", o);
	}

	[Fact]
	public void EnemyTargetsThePlayer() {
		Assert.Contains("enemy transform enemy, target player", Run("level L1; show"));
	}

	[Fact]
	public void FanTurns1000DegreesASecond() {
		Assert.Equal("120", Last(Run("level L1; wait 0.1; show"), "fan"));
	}

	[Fact]
	public void UnlocksAtEachLevelsWinCountNeverPastSix() {
		var win = "level L1; " + Win;
		var o = Run(string.Concat(new[] { 5, 8, 12, 15, 20 }.Select((wins, i) =>
			"pref Level " + (i + 1) + "; " + Repeat(win, wins - 1) + "show; " + win + "show; " + win + "show; ")));
		// Each level's three shows come after wins minus one, wins and wins plus one, so
		// UnlockedLevel rises by exactly one on that level's listed win and not before.
		Assert.Equal("0 1 1 1 2 2 2 3 3 3 4 4 4 5 5".Split(' '), All(o, "UnlockedLevel"));
		// Five more wins starting from 6 leave it at 6.
		Assert.Equal("6", Last(Run("pref UnlockedLevel 6; pref Level 1; " + Repeat(win, 5) + "show"), "UnlockedLevel"));
	}

	[Fact]
	public void CompletionWinsOverCrashInTheSameFrame() {
		var o = Run("level L1; " + Repeat("hit enemyBazooka; ", 20) + Win + "show");
		// Health reaches 0 in the same frame as the win, yet GameOver reads LevelCompleted and
		// crashed stays hidden.
		Assert.Equal(new[] { "0", "LevelCompleted" }, new[] { Last(o, "health"), Last(o, "GameOver") });
		Assert.DoesNotContain("crashed", Active(o));
	}

	[Fact]
	public void GameOverRunsOncePerLoad() {
		var o = Run(Play + "pref GamePlayScore 3; " + Win + "wait 2; show; touch restarti; wait 2.1; pref GamePlayScore 3; " + Win + "show");
		// The values are 0 from Play's show, then 3 after the first win and 6 after the win in the
		// reloaded level, so the score is added once per load.
		Assert.Equal(new[] { "0", "3", "6" }, All(o, "TotalEarning"));
		Assert.Equal(2, Count(o, "[interstitial]"));
	}

	[Fact]
	public void NextiWaitsForACompletedLevel() {
		var o = Run(Play + "wait 100; touch nexti; wait 2; show");
		Assert.DoesNotContain("who are u", o);
		Assert.DoesNotContain("loading", Active(o));
		Assert.Equal(1, Count(o, "[level] L1"));
	}

	[Fact]
	public void AdsObjectOnlyOnTheFirstLevelSelectionCall() {
		var o = Run("touch play; wait 1.2; level Main Menu; touch play; wait 1.2; show");
		Assert.Contains("[level] Level Selection\n[level] Main Menu\n[interstitial]\n[level] Level Selection\n", o);
		Assert.Equal("1", Last(o, "ACU"));
	}

	[Fact]
	public void PauseHoldsInvokesAndCoroutinesUntilResumed() {
		var o = Run(Play + "wait 1; touch pauseButton; wait 0.2; show; wait 5; show; " + Win + "touch next; wait 5; show; touch resume; wait 1.2");
		// Five paused seconds leave the timer where the first snapshot showed it.
		Assert.Equal(All(o, "timeLeft")[0], Last(o, "timeLeft"));
		Assert.Equal("", Last(o, "earnings"));
		// Level Selection loads only after resume, never while paused.
		Assert.True(o.IndexOf("[level] Level Selection") > o.LastIndexOf("active:"));
	}
}
