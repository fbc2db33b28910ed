using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Helpers: the scene that the start builds, driven through its input.
static class Play
{
	public static BurbleScene Start(string words, params string[] args)
	{
		return BurbleScene.Start(args, words);
	}

	public static string Do(this BurbleScene scene, params string[] commands)
	{
		var output = new StringWriter();
		foreach (string command in commands) scene.Run(command, output);
		return output.ToString();
	}

	public static T Find<T>(this BurbleScene scene) where T : Component
	{
		return PlayerLoop.Objects.Select(go => go.GetComponent<T>()).First(c => c != null);
	}

	public static GUIRecord Drawn(string text)
	{
		return GUI.drawn.LastOrDefault(r => r.text == text);
	}

	public static void Click(this BurbleScene scene, string text)
	{
		GUIRecord r = Drawn(text);
		Assert.NotNull(r);
		scene.Do("click " + (r.rect.x + r.rect.width / 2) + " " + (r.rect.y + r.rect.height / 2));
	}

	// The bubbles of level 0's one trail, from its start.
	public static BurbleScene.Bubble[] Trail(this BurbleScene scene)
	{
		Vector2 start = scene.TrailStarts()[0];
		return scene.Bubbles().OrderBy(b => (b.x - start.x) * (b.x - start.x) + (b.y - start.y) * (b.y - start.y)).ToArray();
	}

	static string Letters(BurbleScene.Bubble[] trail)
	{
		return new string(trail.Select(b => b.letter).ToArray());
	}

	// Starts level 0 with a dictionary of the one word that swapping the trail's first and fifth bubbles spells.
	public static BurbleScene WordBySwap(out string word, out BurbleScene.Bubble first, out BurbleScene.Bubble fifth, params string[] args)
	{
		args = args.Concat(new[] { "seed=4", "menuMode=Game" }).ToArray();
		BurbleScene probe = Start("zzzzz", args);
		probe.Do("wait 30");
		string letters = Letters(probe.Trail());
		word = "" + letters[4] + letters.Substring(1, 3);
		BurbleScene scene = Start(word, args);
		scene.Do("wait 30");
		BurbleScene.Bubble[] trail = scene.Trail();
		Assert.Equal(letters, Letters(trail));
		first = trail[0];
		fifth = trail[4];
		return scene;
	}

	public static BurbleScene SwapAndCollect(out string word, params string[] args)
	{
		BurbleScene scene = WordBySwap(out word, out BurbleScene.Bubble first, out BurbleScene.Bubble fifth, args);
		scene.Do($"drag {fifth.x} {fifth.y} {first.x} {first.y}", "wait 20", "click 250 300", "wait 5");
		return scene;
	}
}
