using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
	[Fact]
	public void StartReadsTheLevelsAndShowsTheSplashOverLevelZero()
	{
		BurbleScene scene = Play.Start("word");
		Assert.Equal(20, scene.game.levels.levelList.Length);
		Assert.Contains(GUI.drawn, r => r.kind == "Button" && r.rect.width == 320 && r.rect.height == 480);
		Assert.True(PlayerLoop.Objects.Count(go => go.GetComponent<LetterBubbleScript>() != null) >= 4);

		scene.Do("click 160 240", "wait 1");
		Assert.Equal(MenuMode.LevelSelect, scene.game.menuMode);
	}

	[Fact]
	public void TesterDetailsLetContinueOnlyOnceAllThreeAreChosen()
	{
		BurbleScene scene = Play.Start("word", "testingMode=true");
		foreach (string choice in new[] { "19 - 25", "Female", "Casual" }) {
			Assert.False(Play.Drawn("Continue To Game").enabled);
			scene.Click(choice);
			scene.Do("wait 1");
		}
		Assert.True(Play.Drawn("Continue To Game").enabled);
		scene.Click("Continue To Game");
		Assert.Equal(MenuMode.splashScreen, scene.game.menuMode);

		scene.Do("click 160 240", "wait 1");
		scene.Click("Options");
		scene.Do("wait 1");
		scene.Click("Reset Game");
		Assert.Equal(MenuMode.Tester_Details, scene.game.menuMode);
		Assert.Equal(-1, scene.game.persistentData.testerAge);
	}

	[Fact]
	public void TrailsAdvanceAndNewBubblesComeIn()
	{
		BurbleScene scene = Play.Start("word", "menuMode=Game", "seed=2");
		scene.Do("wait 30");
		BurbleScene.Bubble last = scene.Trail().Last();
		int count = scene.Bubbles().Count;
		scene.Do("wait 40", "show");
		Assert.True(scene.Trail().Last().y > last.y);

		scene.Do("wait 60", "click 5 5", "wait 600");
		Assert.True(scene.Bubbles().Count > count);
	}

	[Fact]
	public void ASwappedWordIsShownAndATapCollectsIt()
	{
		BurbleScene scene = Play.WordBySwap(out string word, out BurbleScene.Bubble first, out BurbleScene.Bubble fifth);
		int count = scene.Bubbles().Count;
		scene.Do($"drag {fifth.x} {fifth.y} {first.x} {first.y}", "wait 20");
		Assert.Equal(word.ToUpper(), new string(scene.Trail().Take(4).Select(b => char.ToUpper(b.letter)).ToArray()).ToUpper());
		Assert.NotNull(Play.Drawn("Word: " + word.ToUpper()));
		Assert.True(scene.game.pointsPenalty < 1f);

		scene.Do("click 250 300", "wait 5");
		Assert.True(scene.game.persistentData.score > 0);
		Assert.Equal(count - 4, scene.Bubbles().Count);
		Assert.Null(Play.Drawn("Word: " + word.ToUpper()));

		// The bonus word and its reverse both spelled: the word found holds its own four bubbles, in its order.
		string reversed = new string(word.Reverse().ToArray());
		scene = Play.Start(word + "\n" + reversed, "seed=4", "menuMode=Game");
		scene.game.bonusWord = word;
		scene.Do("wait 30", $"drag {fifth.x} {fifth.y} {first.x} {first.y}", "wait 20");
		Assert.Equal(reversed, scene.game.wordFound);
		Assert.Equal(reversed, new string(scene.game.wordFoundO.Select(o => o.GetComponent<LetterBubbleScript>().letterChar).ToArray()));
	}

	[Fact]
	public void ATapOnTheTrailStartAddsABubbleAndShuffleRefillsTheTrail()
	{
		BurbleScene scene = Play.Start("word", "menuMode=Game", "seed=2");
		scene.Do("wait 30");
		int count = scene.Bubbles().Count;
		Vector2 start = scene.TrailStarts()[0];
		scene.Do($"click {start.x} {start.y}", "wait 1");
		Assert.Equal(count + 1, scene.Bubbles().Count);

		char[] before = scene.Trail().Select(b => b.letter).ToArray();
		scene.Click("shuffleButtonTexture");
		scene.Do("wait 30");
		Assert.Equal(count + 4, scene.Bubbles().Count);
		Assert.NotEqual(before, scene.Trail().Take(before.Length).Select(b => b.letter).ToArray());
	}

	[Fact]
	public void PauseMenuShowsTheBannerAndResumesRestartsAndStops()
	{
		BurbleScene scene = Play.Start("word", "menuMode=Game", "seed=2");
		scene.Click("pauseButtonTexture");
		scene.Do("wait 1");
		Assert.True(scene.banner.bannerShown);
		Assert.NotNull(Play.Drawn("Game Paused"));
		scene.Click("gamePlayTexture");
		Assert.False(scene.game.gamePaused);

		Vector2 start = scene.TrailStarts()[0];
		scene.Do($"click {start.x} {start.y}");
		int count = scene.Bubbles().Count;
		scene.Click("pauseButtonTexture");
		scene.Do("wait 1");
		scene.Click("gameRestartTexture");
		scene.Do("wait 1");
		Assert.Equal(count - 1, scene.Bubbles().Count);

		scene.Click("pauseButtonTexture");
		scene.Do("wait 1");
		scene.Click("gameStopTexture");
		Assert.Equal(MenuMode.LevelSelect, scene.game.menuMode);

		scene = Play.Start("word", "menuMode=Game");
		scene.Click("pauseButtonTexture");
		scene.Do("key Menu");
		Assert.Equal(MenuMode.LevelSelect, scene.game.menuMode);
	}

	[Fact]
	public void ATrailFilledToItsEndLosesTheLevel()
	{
		BurbleScene scene = Play.Start("word", "menuMode=Game", "seed=2");
		Vector2 start = scene.TrailStarts()[0];
		for (int i = 0; i < 16; i++) scene.Do($"click {start.x} {start.y}");
		scene.Do("wait 80", "click 5 5", "wait 200");
		Assert.True(scene.game.levelLost);
		Assert.NotNull(Play.Drawn("Level Lost!"));
		Assert.Null(Play.Drawn("gameNextTexture"));
		Assert.Equal(0f, scene.game.gameOverObjects[0].transform.localScale.magnitude);

		scene.Click("gameRestartTexture");
		Assert.False(scene.game.levelLost);
	}

	[Fact]
	public void AFullBarCompletesTheLevelAndNextStartsTheNext()
	{
		BurbleScene scene = Play.SwapAndCollect(out string word, "baseLetterBarFillRate=1000");
		Assert.True(scene.game.levelComplete);
		Assert.NotNull(Play.Drawn("Level Complete!"));
		Assert.True(scene.game.persistentData.getLevelCompleted(0));

		scene.Click("gameNextTexture");
		Assert.Equal(1, scene.game.persistentData.currentLevelIDX);
		Assert.False(scene.game.levelComplete);
	}

	static Vector3[] Nodes(BurbleScene scene, int path = 0)
	{
		return scene.game.currentLevel.pathTypes[path].nodeList3;
	}

	static string At(Vector3 node)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(node);
		return s.x + " " + (Screen.height - s.y);
	}

	[Fact]
	public void LevelEditorEditsNodesPathsAndTheBonusWord()
	{
		BurbleScene scene = Play.Start("word", "menuMode=Game", "levelEditorMode=true");
		scene.Do("wait 1");
		Assert.Equal(4, GUI.drawn.Count(r => r.text == "nodeBelowIconTexture"));
		Assert.True(Graphics.drawn.Count > 20);

		scene.Do($"drag {At(Nodes(scene)[1])} 160 240");
		Assert.Equal(new Vector3(0, 0, 0), Nodes(scene)[1]);

		scene.Click("Add");
		scene.Do($"click {At(Nodes(scene)[0])}");
		Assert.Equal(5, Nodes(scene).Length);
		scene.Click("Delete");
		scene.Do($"click {At(Nodes(scene)[4])}");
		Assert.Equal(4, Nodes(scene).Length);

		scene.Click("New Path");
		Assert.Equal(2, scene.game.currentLevel.pathTypes.Length);
		float x = Nodes(scene)[0].x, z = Nodes(scene)[0].z;
		scene.Click("FlipV");
		Assert.Equal(-z, Nodes(scene)[0].z);
		scene.Click("FlipH");
		Assert.Equal(-x, Nodes(scene)[0].x);

		scene.Do("wait 30");
		int count = scene.Bubbles().Count;
		scene.Click("toggle letters");
		Assert.True(count > 0);
		Assert.Empty(scene.Bubbles());
		GUIRecord snap = GUI.drawn.Find(r => r.kind == "Slider");
		scene.Do($"click {snap.rect.x + 1} {snap.rect.y + 1}");
		Assert.Equal(5, scene.Find<LevelEditor>().snapValue);

		scene.Click("tree");
		scene.Do("type s");
		Assert.Equal("trees", scene.game.bonusWord);
	}
}
