/*
 * Checks that progress and options survive a restart against the same prefs file and are wiped
 * when restarted with clearPersistentData=true.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ProgressTests
{
	[Fact]
	public void ProgressAndOptionsOutliveTheRunUnlessCleared()
	{
		// A new GUID-named temp file per run keeps saved state from earlier runs out of this test.
		string prefs = "prefs=" + Path.Combine(Path.GetTempPath(), "burble-test-" + System.Guid.NewGuid() + ".prefs");
		BurbleScene scene = Play.SwapAndCollect(out string word, prefs, "clearPersistentData=false", "baseLetterBarFillRate=1000");
		Assert.True(scene.game.levelComplete);
		scene.Click("gameStopTexture");
		scene.Do("wait 1");
		scene.Click("Options");
		scene.Do("wait 1");
		GUIRecord music = GUI.drawn.Find(r => r.kind == "Slider");
		// Clicks 20% along the slider's width, matching the 0.2 music volume expected after
		// reload.
		scene.Do($"click {music.rect.x + music.rect.width * 0.2f} {music.rect.y + 2}");
		// Buying this pack is what the level set 0 unlock check depends on.
		scene.game.AndroidItemPurchased("levelpack1");

		// Same prefs path with clearing off, so this fresh start must read back what the first run
		// saved.
		PersistentData progress = Play.Start("word", prefs, "clearPersistentData=false").game.persistentData;
		Assert.True(progress.getLevelCompleted(0));
		Assert.True(progress.getStarsWonInLevel(0) >= 1);
		Assert.True(progress.getLevelUnlocked(1));
		Assert.True(progress.isLevelSetUnlocked(0));
		Assert.Equal(0.2f, progress.musicVolume, 2);

		progress = Play.Start("word", prefs, "clearPersistentData=true").game.persistentData;
		Assert.False(progress.getLevelCompleted(0));
		Assert.False(progress.getLevelUnlocked(1));
		Assert.False(progress.isLevelSetUnlocked(0));
	}
}
