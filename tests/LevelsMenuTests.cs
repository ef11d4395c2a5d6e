using System.Linq;
using UnityEngine;
using Xunit;

// One class: the stand-in engine's state is static, so these run one after another.
public class LevelsMenuTests
{
	// Builds the menu as the Unity player does and calls Start.
	private static LevelsMenuScript Open(int width = 800, int height = 480)
	{
		// Reset runs first because all engine state is static. Screen is set on every call because
		// Reset leaves it alone, so a previous test's size would otherwise carry over.
		Engine.Reset();
		Screen.width = width;
		Screen.height = height;
		GameObject menu = new GameObject("LevelsMenu");
		menu.AddComponent<AudioSource>();
		LevelsMenuScript script = menu.AddComponent<LevelsMenuScript>();
		script.Start();
		return script;
	}

	private static string Drawn(string kind)
	{
		// Keeps only the lines that start with kind, and takes the word after the prefix from
		// each. For example, "button LevelsMenu/back (…)" gives "LevelsMenu/back".
		return string.Join(",", Engine.log.Where(l => l.StartsWith(kind)).Select(l => l.Split(' ')[1]));
	}

	// The names of the three lines drawn after a level's button: its stars, or its lock.
	private static string After(int level)
	{
		// The trailing space stops level1 from also matching level10. If no line matches, i is -1
		// and reading starts at the top of the log.
		int i = Engine.log.FindIndex(l => l.StartsWith("button LevelsMenu/level" + level + " "));
		return string.Join(",", Engine.log.Skip(i + 1).Take(3).Select(l => l.Split(' ')[1]));
	}

	[Fact]
	public void OpeningAsksAnAdUnlocksLevelOneLoadsArtAndPlaysMusic()
	{
		LevelsMenuScript script = Open(1920, 1080);
		Assert.Equal(new[] { "ad interstitial requested", "pref LockedLevel1 = 1", "audio play" }, Engine.log);
		Assert.Equal("LevelsMenu/level1", script.level1Texture.normal.background.name);
		Assert.Equal(72, script.labels.fontSize);

		// IsSound is static and shared between tests, so the finally block restores it.
		MainMenuNew.IsSound = false;
		try {
			Open();
			Assert.Contains("audio stop", Engine.log);
		} finally {
			MainMenuNew.IsSound = true;
		}
	}

	[Fact]
	public void EachPageDrawsItsLevelsAndTheBackButton()
	{
		LevelsMenuScript script = Open(1920, 1080);
		for (int level = 2; level <= 8; level++)
			PlayerPrefs.SetInt("LockedLevel" + level, 1);
		// One frame runs Update, then coroutines, then OnGUI, so the log now holds that frame's
		// GUI lines.
		Engine.Frame();
		Assert.Equal("LevelsMenu/level1,LevelsMenu/level2,LevelsMenu/level3,LevelsMenu/level4,LevelsMenu/level5,LevelsMenu/level6,LevelsMenu/back", Drawn("button"));
		Assert.Contains("button LevelsMenu/level1 (384,302,144,194)", Engine.log);

		script.Page = 2;
		// Clearing the log lets Drawn see only the next frame's buttons.
		Engine.log.Clear();
		Engine.Frame();
		Assert.Equal("LevelsMenu/level5,LevelsMenu/level6,LevelsMenu/level7,LevelsMenu/level8,LevelsMenu/back", Drawn("button"));

		script.Page = 3;
		Engine.log.Clear();
		Engine.Frame();
		Assert.Equal("LevelsMenu/back", Drawn("button"));
	}

	[Fact]
	public void LockedLevelsShowTheLockAndUnlockedOnesTheirScoreBand()
	{
		Open();
		int[] scores = { 50, 30, 10, 9 };
		for (int i = 0; i < scores.Length; i++) {
			PlayerPrefs.SetInt("LockedLevel" + (i + 2), 1);
			PlayerPrefs.SetInt("level" + (i + 2), scores[i]);
		}
		Engine.Frame();
		Assert.Equal("on-stars,on-stars,on-stars", After(2));
		Assert.Equal("on-stars,on-stars,off-stars", After(3));
		Assert.Equal("on-stars,off-stars,off-stars", After(4));
		Assert.Equal("off-stars,off-stars,off-stars", After(5));
		Assert.Equal("LevelsMenu/locked,LevelsMenu/back", After(6));
	}

	[Fact]
	public void ClickingAnUnlockedLevelStartsItAndALockedOneDoesNot()
	{
		Open();
		PlayerPrefs.SetInt("level", 3);
		Engine.Frame((170, 140));
		Assert.Contains("activity indicator on", Engine.log);
		Assert.Contains("load scene 1", Engine.log);
		Assert.Equal(1, PlayerPrefs.GetInt("level"));

		Open();
		PlayerPrefs.SetInt("level", 3);
		// The point (230,100) lies inside level2's rect, which spans x 220 to 280 and y 67 to 153.
		// The button reports a click, but the level stays locked, because Start unlocked only
		// level 1.
		Engine.Frame((230, 100));
		Assert.Contains("button LevelsMenu/level2 (220,67,60,86) clicked", Engine.log);
		Assert.DoesNotContain(Engine.log, l => l.StartsWith("load scene"));
		Assert.Equal(3, PlayerPrefs.GetInt("level"));
	}

	[Fact]
	public void BackButtonAndEscapeLeaveForTheMainMenu()
	{
		Open();
		Engine.Frame((50, 360));
		Assert.Contains("load scene MainMenu", Engine.log);

		Open();
		Engine.Frame(null, KeyCode.Escape);
		Assert.Contains("load scene MainMenu", Engine.log);
	}

	[Fact]
	public void StartLevelShowsTheProgressOfTheBackgroundLoadUntilItIsDone()
	{
		LevelsMenuScript script = Open();
		// Each frame adds 0.25 to the load's progress, so the load finishes on the fourth frame.
		new GameObject("ProgressBar").AddComponent<Renderer>();
		script.StartCoroutine(script.startLevel(2));
		for (int frame = 0; frame < 5; frame++)
			Engine.Frame();
		Assert.Equal(new[] { "material _Progress = 0.25", "material _Progress = 0.5", "material _Progress = 0.75", "material _Progress = 1" }, Engine.log.Where(l => l.StartsWith("material")));
		Assert.Contains("scene 2 loaded", Engine.log);
	}
}
