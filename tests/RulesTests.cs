/*
 * Tests level path geometry and level unlock rules; tests share scene objects by name, so they run
 * serially.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RulesTests
{
	[Fact]
	public void LevelPathRunsFromFirstNodeToLastWithTwoMeshVerticesAPoint()
	{
		// Four nodes rising diagonally from (-0.5,0,-0.5) to (0.5,0,0.5).
		var nodes = new[] { new Vector3(-0.5f, 0, -0.5f), new Vector3(0, 0, -0.2f), new Vector3(0.3f, 0, 0.1f), new Vector3(0.5f, 0, 0.5f) };
		var level = new LevelClass { pathTypes = new[] { new PathClass(nodes, LetterSet.all_letters) } };
		level.buildLevelData(0.02f);
		PathClass path = level.pathTypes[0];

		Assert.True(Vector3.Distance(path.getNormalizedCoord(0f), nodes[0]) < 0.001f);
		// End tolerance matches the 0.02 passed to buildLevelData.
		Assert.True(Vector3.Distance(path.getNormalizedCoord(1f), nodes[3]) < 0.02f);
		Assert.True(Vector3.Distance(path.curvePointsCentre3[path.curvePointsCentre3.Length - 1], nodes[3]) < 0.001f);
		Assert.Equal(2 * path.curvePointsCentre3.Length, path.trailMesh.vertices.Length);
		// A curved path through all four nodes is longer than the straight chord between its ends.
		Assert.True(path.pathLength > Vector3.Distance(nodes[0], nodes[3]));
	}

	/// <summary>
	/// Resets the player loop and builds a 3-by-4 level grid holding 20 levels; the object name
	/// matters because setLevelCompleted's test finds it by name.
	/// </summary>
	static PersistentData NewProgress()
	{
		PlayerLoop.Reset();
		var game = new GameObject("GameManagerObject").AddComponent<Gamecontroller>();
		game.levelButtonsAcross = 3;
		game.levelButtonsDown = 4;
		return new PersistentData(20, game);
	}

	[Fact]
	public void CompletingALevelUnlocksItsGridNeighboursOnly()
	{
		PersistentData progress = NewProgress();
		progress.unlockLevels(4);
		// Level 4 is row 1, column 1 of a 3-wide grid, so it unlocks 1, 3, 5 and 7 plus itself; 0
		// is unlocked too.
		Assert.Equal(new[] { 0, 1, 3, 4, 5, 7 }, Unlocked(progress));

		progress = NewProgress();
		progress.unlockLevels(2);
		// Level 2 sits at row 0's right edge, so its neighbours are 1 and 5; 3 is the next row and
		// does not wrap.
		Assert.Equal(new[] { 0, 1, 2, 5 }, Unlocked(progress));
	}

	[Fact]
	public void BonusLevelUnlocksAtThreeStarsEverywhereAndUnlocksNothingItself()
	{
		PersistentData progress = NewProgress();
		for (int i = 0; i < 9; i++) {
			progress.levelsStatus[i].completed = true;
			progress.levelsStatus[i].topScoreWon = true;
			progress.levelsStatus[i].bonusWordWon = i != 8;
		}
		// Level 8 lacks its bonus word, so level 9 stays locked.
		progress.unlockLevels(0);
		Assert.False(progress.getLevelUnlocked(9));
		progress.levelsStatus[8].bonusWordWon = true;
		progress.unlockLevels(0);
		Assert.True(progress.getLevelUnlocked(9));

		progress = NewProgress();
		for (int i = 0; i < 9; i++) {
			progress.levelsStatus[i].completed = i != 8;
			progress.levelsStatus[i].topScoreWon = i != 8;
			progress.levelsStatus[i].bonusWordWon = true;
		}
		// setLevelCompleted reads the target score from the controller's currentLevel; 200 beats
		// 100.
		GameObject.Find("GameManagerObject").GetComponent<Gamecontroller>().currentLevel = new LevelClass { targetScore = 100 };
		progress.currentLevelIDX = 8;
		progress.score = 200;
		progress.setLevelCompleted();
		Assert.True(progress.getLevelUnlocked(9));

		progress.levelsStatus[8].unlocked = false;
		// Unlocking from the bonus level 9 leaves both neighbours locked.
		progress.unlockLevels(9);
		Assert.False(progress.getLevelUnlocked(8));
		Assert.False(progress.getLevelUnlocked(10));
	}

	static int[] Unlocked(PersistentData progress)
	{
		// Indices 0 to 19 that report unlocked, in order.
		return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(System.Linq.Enumerable.Range(0, 20), progress.getLevelUnlocked));
	}
}
