using System.Collections.Generic;
using UnityEngine;
using static Build;

/// <summary>
/// Every prefab that the scripts load from Prefabs/…, holding what the scripts read from it.
/// Gameplay pieces sit on layer 5 ("UI"); sizes are in the UI root's pixels.
/// </summary>
static class Prefabs
{
	/// <summary>
	/// Registered under its path, so Resources.Load finds it there; it has no parent and sits on
	/// layer 5.
	/// </summary>
	static GameObject Root(string path, string name)
	{
		GameObject go = Obj(name, (Transform)null);
		Resources.RegisterPrefab(path, go);
		return go;
	}

	/// <summary>A wall piece: a solid box on the root for the rays, a trigger on the "Wall" child, a "Shadow".</summary>
	static void WallPiece(string path, string name, string art)
	{
		GameObject root = Root(path, name);
		Tex(root, art);
		Box(root, 1f, false);
		GameObject inner = Obj("Wall", root);
		inner.AddComponent<Wall>();
		Box(inner, 1f, true);
		Tex(Obj("Shadow", root), "shadow");
	}

	/// <summary>
	/// Named after the last part of the path, so "Prefabs/ClearEffect/CoinEffect" is "CoinEffect".
	/// The texture and the trigger box share one size, and the texture's size is cut to a whole
	/// number.
	/// </summary>
	static T Piece<T>(string path, string art, float size) where T : Component
	{
		GameObject go = Root(path, path.Substring(path.LastIndexOf('/') + 1));
		Tex(go, art, (int)size);
		Box(go, size, true);
		return go.AddComponent<T>();
	}

	static AnimationCurve JumpCurve()
	{
		// Rises from 0 to 1 at the halfway point and falls back to 0 at the end.
		return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
	}

	/// <summary>A fragment that drifts after its push and removes itself after a second.</summary>
	static void Fragment(string path, string art)
	{
		GameObject go = Root(path, path.Substring(path.LastIndexOf('/') + 1));
		Tex(go, art, 4);
		// The Rigidbody is what lets the fragment be pushed.
		go.AddComponent<Rigidbody>();
		go.AddComponent<GlassExplosion>();
	}

	static void Burst(string path, string art)
	{
		GameObject go = Root(path, path.Substring(path.LastIndexOf('/') + 1));
		Tex(go, art, 40);
		go.AddComponent<CoinExplosion2>();
	}

	public static void Register()
	{
		WallPiece("Prefabs/Wall", "Wall", "wall");
		WallPiece("Prefabs/Slow", "Slow", "slow");

		GameObject glass = Root("Prefabs/Glass", "Glass");
		Tex(glass, "glass");
		Box(glass, 1f, false);
		GameObject pane = Obj("GlassPane", glass);
		Box(pane, 1f, true);
		pane.AddComponent<Glass>().glassTex = new Texture2D[] { Art("glass_0"), Art("glass_1"), Art("glass_2") };

		Player player = Piece<Player>("Prefabs/Player", "player", 28f);
		// The hazards' OnTriggerEnter checks for this tag, so every kill depends on it.
		player.gameObject.tag = "Player";
		player.jumpCurve = JumpCurve();
		GameObject shadow = Obj("Shadow", player.gameObject);
		Tex(shadow, "shadow", 28);
		// The shadow is given the player's transform to follow.
		shadow.AddComponent<ObjectShadow>().parentTransform = player.transform;

		Piece<Monster>("Prefabs/Monster", "monster", 24f).jumpCurve = JumpCurve();
		// The Snake component sits on the child "Snake", not on the registered root, so the root
		// has its own name "SnakeRoot".
		GameObject snake = Root("Prefabs/Snake", "SnakeRoot");
		GameObject head = Obj("Snake", snake);
		Tex(head, "snake", 24);
		Box(head, 24f, true);
		head.AddComponent<Snake>().jumpCurve = JumpCurve();
		PingpongMonster pingpong = Piece<PingpongMonster>("Prefabs/PingpongMonster", "pingpong", 24f);
		// The route list starts empty, not null.
		pingpong.lstKeyFrame = new List<Vector3>();
		pingpong.jumpCurve = JumpCurve();

		Piece<Coin>("Prefabs/Coin", "coin", 20f);
		// "Prefabs/Trap" and "Prefabs/CircleTrap" carry the same CircleTrap component.
		Piece<CircleTrap>("Prefabs/Trap", "trap", 20f);
		Piece<DynamicCoin>("Prefabs/DynamicCoin", "coin", 20f).lstKeyFrame = new List<Vector3>();
		Piece<DynamicTrap>("Prefabs/DynamicTrap", "trap", 20f).lstKeyFrame = new List<Vector3>();
		Piece<RotationCoin>("Prefabs/RotationCoin", "coin", 20f).lstKeyFrame = new List<Vector3>();
		Piece<RotationTrap>("Prefabs/RotationTrap", "trap", 20f).lstKeyFrame = new List<Vector3>();
		Piece<CircleCoin>("Prefabs/CircleCoin", "coin", 20f);
		Piece<CircleTrap>("Prefabs/CircleTrap", "trap", 20f);
		Piece<Move>("Prefabs/Move", "move", 10f).lstKeyFrame = new List<Vector3>();
		Piece<Shot>("Prefabs/Shot", "shot", 8f);
		Emitter emitter = Piece<Emitter>("Prefabs/Emitter", "emitter", 24f);
		// This is the UITexture that Piece has already put on the same object.
		emitter.emitterTexture = emitter.GetComponent<UITexture>();
		emitter.emitterColors = new Color[] { Color.white, Color.red };

		Fragment("Prefabs/CoinExplosion", "coin");
		Fragment("Prefabs/PlayerExplosion", "player");
		Fragment("Prefabs/MonsterExplosion", "monster");
		Fragment("Prefabs/GlassExplosion", "glass");
		Burst("Prefabs/CoinExplosion2", "coin_burst");
		Burst("Prefabs/ShotExplosion", "shot_burst");
		// The path nests under ClearEffect, but the object is named "CoinExplosion3" after the
		// path's last part.
		Burst("Prefabs/ClearEffect/CoinExplosion3", "coin_burst");

		GameObject bar = Root("Prefabs/TopBottomBar", "TopBottomBar");
		Tex(Obj("Top", bar), "bar");
		Tex(Obj("Bottom", bar), "bar");
		Tex(Root("Prefabs/ClearEffect/TopBar", "TopBar"), "bar");
		Tex(Root("Prefabs/ClearEffect/BottomBar", "BottomBar"), "bar");

		RegisterClearEffects();
	}

	static void RegisterClearEffects()
	{
		GameObject root = Root("Prefabs/ClearEffect/ClearEffect", "ClearEffect");
		// The clear effect has no parent, so it gets the UI root's scale itself.
		root.transform.localScale = Vector3.one * UIScale;
		ClearEffect ce = root.AddComponent<ClearEffect>();
		ce.scaleTime = 2f;
		ce.subTex = Art("clear_mask");
		GameObject circle = Obj("Circle", root);
		// At 1280 pixels the circle matches the width of the 1280x720 area that the pause
		// background covers.
		ce.uiTex = Tex(circle, "circle", 1280);
		// The circle's tween runs exactly as long as the effect's scaleTime.
		circle.AddComponent<TweenPosition>().duration = ce.scaleTime;
		ce.subPanel = Obj("SubPanel", root).transform;
		ce.clearedParent = Obj("Cleared", root).transform;
		ce.background = Obj("Background", root).transform;
		ce.lifeCount = new UILabel[] { Label("StageLabel", root) };
		ce.stageInfo = new GameObject[] { Obj("NextStage", root), Obj("AllCleared", root) };
		ce.animCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));

		TweenPosition coin = Piece<TweenPosition>("Prefabs/ClearEffect/CoinEffect", "coin", 40f);
		coin.duration = 0.3f;
		coin.gameObject.AddComponent<CoinEffect>();
		TweenPosition runner = Piece<TweenPosition>("Prefabs/ClearEffect/PlayerEffect", "player", 40f);
		runner.duration = 0.3f;
		runner.gameObject.tag = "PlayerEffect";
		runner.gameObject.AddComponent<PlayerEffect>();
		// The two letters e are separate prefabs, "e1" and "e2".
		foreach (string letter in new string[] { "c", "l", "e1", "a", "r", "e2", "d", "ex" })
			Tex(Root("Prefabs/ClearEffect/" + letter, letter), "letter_" + letter, 40);

		GameObject root2 = Root("Prefabs/ClearEffect/ClearEffect2", "ClearEffect2");
		// The layer is set before any child is made, so every child takes layer 9 from Obj.
		root2.layer = 9;
		root2.transform.localScale = Vector3.one * UIScale;
		ClearEffect2 ce2 = root2.AddComponent<ClearEffect2>();
		ce2.scaleTime = 1f;
		ce2.subTex = Art("clear_mask");
		ce2.panel = root2.AddComponent<UIPanel>();
		ce2.uiTex = Tex(Obj("Circle", root2), "circle", 1280);
		ce2.offsetParent = Obj("Offset", root2).transform;
		ce2.frameParent = Obj("FrameParent", root2).transform;
		ce2.lifeCount = new UILabel[] { Label("StageLabel", root2) };
		ce2.stageInfo = new GameObject[] { Obj("NextStage", root2), Obj("AllCleared", root2) };
	}
}
