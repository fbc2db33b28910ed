using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static BurbleScene LevelSelect(params string[] args)
	{
		BurbleScene scene = Play.Start("word", args);
		scene.Do("click 160 240", "wait 1");
		return scene;
	}

	[Fact]
	public void LevelOneThroughClassicModeStartsTheLevelAndLockedLevelsStayDisabled()
	{
		BurbleScene scene = LevelSelect();
		Assert.True(Play.Drawn("1").enabled);
		Assert.False(Play.Drawn("2").enabled);
		Assert.False(Play.Drawn("Bonus Level").enabled);

		scene.Click("1");
		Assert.Equal(MenuMode.gameModeSelect, scene.game.menuMode);
		scene.Do("wait 1");
		Assert.False(Play.Drawn("Puzzle Mode").enabled);
		scene.Click("Classic Mode");
		Assert.Equal(MenuMode.Game, scene.game.menuMode);
		Assert.Equal(GameMode.Classic, scene.game.gameMode);
	}

	[Fact]
	public void ACompletedLevelShowsItsStarsUnlocksItsNeighboursAndPuzzleMode()
	{
		BurbleScene scene = Play.SwapAndCollect(out string word, "baseLetterBarFillRate=1000");
		scene.Click("gameStopTexture");
		scene.Do("wait 1");
		Assert.True(Play.Drawn("2").enabled);
		Assert.True(Play.Drawn("4").enabled);
		Assert.False(Play.Drawn("5").enabled);
		Assert.StartsWith("*", GUI.drawn[GUI.drawn.IndexOf(Play.Drawn("1")) + 1].text);

		scene.Click("1");
		scene.Do("wait 1");
		Assert.False(Play.Drawn("Continous Challenge").enabled);
		scene.Click("Puzzle Mode");
		Assert.Equal(GameMode.Puzzle, scene.game.gameMode);
		scene.Do("wait 30");
		float[] before = scene.Trail().Select(b => b.y).ToArray();
		scene.Do("wait 40");
		Assert.Equal(before, scene.Trail().Select(b => b.y).ToArray());
	}

	[Fact]
	public void ALockedSetOpensTheSaleScreenWithNoPurchase()
	{
		BurbleScene scene = LevelSelect();
		scene.Click("Next Set");
		Assert.Equal(MenuMode.Amazon_Sell_up, scene.game.menuMode);
		scene.Do("wait 1");
		scene.Click("Goto Burble Deluxe Page");
		Assert.Contains("BurbleDeluxe", Application.openedURL);
		Assert.Equal(0, scene.game.persistentData.levelButtonStartIndex);

		scene = LevelSelect("AmazonVersion=false");
		scene.Click("Next Set");
		scene.Do("wait 1");
		Assert.Equal(MenuMode.purchaseLevelScreen, scene.game.menuMode);
		Assert.Null(Play.Drawn("Purchase Levels"));
		Assert.Contains("can't be made on this device", GUI.drawn.Last(r => r.kind == "Label").text);
		scene.Click("Back");
		scene.Do("wait 1");
		scene.Click("Remove Adverts");
		scene.Do("wait 1");
		Assert.Equal(MenuMode.Remove_Adverts, scene.game.menuMode);
		Assert.Null(Play.Drawn("Remove Adds"));
		Assert.Contains("can't be made on this device", GUI.drawn.Last(r => r.kind == "Label").text);
	}

	[Fact]
	public void OptionsSetTheMusicVolumeAndGraphicQuality()
	{
		BurbleScene scene = LevelSelect();
		scene.Click("Options");
		scene.Do("wait 1");
		GUIRecord music = GUI.drawn.First(r => r.kind == "Slider");
		scene.Do($"click {music.rect.x + music.rect.width * 0.9f} {music.rect.y + 2}");
		Assert.Equal(0.9f, scene.game.persistentData.musicVolume, 2);

		GUIRecord quality = GUI.drawn.Last(r => r.kind == "Slider");
		GameObject shaft = GameObject.Find("lightShafts");
		scene.Do($"click {quality.rect.x + quality.rect.width - 1} {quality.rect.y + 2}");
		Assert.Equal(0, scene.game.persistentData.renderDetailLevel);
		Assert.All(shaft.transform.Cast<Transform>(), t => Assert.True(t.gameObject.active));
		scene.Do($"click {quality.rect.x} {quality.rect.y + 2}");
		Assert.Equal(2, scene.game.persistentData.renderDetailLevel);
		Assert.All(shaft.transform.Cast<Transform>(), t => Assert.False(t.gameObject.active));
	}

	[Fact]
	public void InstructionsPageThroughAndCreditsReturnToTheMenu()
	{
		BurbleScene scene = LevelSelect();
		scene.Click("Instructions");
		scene.Do("wait 1");
		Assert.NotNull(Play.Drawn("Complete a level to unlock the levels beside it."));
		scene.Click("NEXT");
		scene.Do("wait 1");
		Assert.NotNull(Play.Drawn("Each word fills the bar; a full bar completes the level."));
		scene.Click("NEXT");
		Assert.Equal(MenuMode.Instructions3, scene.game.menuMode);
		scene.Do("wait 1");
		Assert.NotNull(Play.Drawn("Tap the start of a trail to add a letter to it."));
		scene.Click("NEXT");
		scene.Do("wait 1");
		Assert.NotNull(Play.Drawn("Classic Mode: the trails speed up as you play."));
		scene.Click("BACK");
		scene.Do("wait 1");
		scene.Click("BACK");
		Assert.Equal(MenuMode.Instructions2, scene.game.menuMode);
		scene.Do("wait 1");
		scene.Click("MENU");
		Assert.Equal(MenuMode.LevelSelect, scene.game.menuMode);

		scene.Do("wait 1");
		scene.Click("Credits");
		scene.Do("wait 1");
		Assert.NotNull(Play.Drawn("Zalvitix Dog"));
		scene.Click("MENU");
		Assert.Equal(MenuMode.LevelSelect, scene.game.menuMode);
	}
}
