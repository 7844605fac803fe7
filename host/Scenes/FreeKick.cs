// FreeKickScene: FiveonFiveFreekickScript with the free-kick match parts (Arcade.cs), the two free-kick keepers
// (FreeKickGKScript), the wall's parent Block, the BarrageContainerPrefab and the block prefabs.
using UnityEngine;

public static partial class Scenes
{
	static void FreeKickScenes() { Add("FreeKickScene", FreeKick); }

	static void FreeKick()
	{
		Match.Prefabs();
		FreeKickPrefabs();
		FiveonFiveFreekickScript c = Kit.Add<FiveonFiveFreekickScript>("FreekickController");
		Match.Parts p = FreeKickParts(c);
		CustomizerScript cz = c.GetComponent<CustomizerScript>();
		c.PlayerFreeKickGK = cz.mPlayerGK = p.BallController.PlayerFreekickGK = FreeKickKeeper("PlayerFreeKickGK", c, p);
		c.PlayerFreeKickGK.tag = "PlayerGK";
		c.AIFreeKickGK = cz.mAIGK = p.BallController.AIFreeKickGK = FreeKickKeeper("AIFreeKickGK", c, p);
		c.Block = Kit.Obj("Block");
		c.BarrageContainerPrefab = Kit.Prefab("BarrageContainer");
	}

	static GameObject FreeKickKeeper(string name, FiveonFiveFreekickScript c, Match.Parts p)
	{
		FreeKickGKScript k = Kit.Add<FreeKickGKScript>(name);
		k.FiveonFiveFreekickController = c.gameObject;
		k.GoalPostCamera = p.GoalPostCamera;
		k.Ball = p.Ball;
		return k.gameObject;
	}

	/// <summary>The keepers' idles (the rest state, where dives start) and dives under the layers the script
	/// hashes; the blocks BlockP75|80|85: Block, idles and jumps, a BlockCollider, and their hairs.</summary>
	static void FreeKickPrefabs()
	{
		string gk = "Freekick_" + GameProperties.locationType + "_";
		foreach (string who in new[] { "PlayerGK", "AIGK" })
		{
			Animator a = ((GameObject)Resources.Load("Characters/" + GameProperties.locationType + "_freekick" + who)).GetComponent<Animator>();
			a.SetDefaultState("IdleAnimations." + gk + "Idle1");
			for (int i = 1; i <= 3; i++)
			{
				a.AddState(gk + "Idle" + i, "IdleAnimations." + gk + "Idle" + i, 3f);
				foreach (string r in new[] { "AR", "BR", "CR", "CL", "BL", "AL" }) a.AddState(gk + i + r, "JumpAnimations." + gk + i + r, 2f);
			}
		}
		foreach (string h in new[] { "75", "80", "85" })
		{
			GameObject b = Match.Character("Characters/BlockP" + h, "DefaultState");
			b.AddComponent<Block>();
			b.tag = "BlockCollider";
			BoxCollider box = b.AddComponent<BoxCollider>();
			box.center = new Vector3(0f, 0.9f, 0f); box.size = new Vector3(0.5f, 1.8f, 0.3f);
			Animator a = b.GetComponent<Animator>();
			foreach (string s in new[] { "block1idle", "block2idle" }) a.AddState(s, "IdleAnimations." + s, 1000f);
			foreach (string s in new[] { "block1jump", "block2jump", "backJump" }) a.AddState(s, "JumpAnimations." + s, 1.5f);
			for (int n = 1; n <= 4 && h != "85"; n++)
			{
				GameObject hair = Kit.Prefab("hair_" + n + "_" + h);
				hair.AddComponent<MeshRenderer>();
				Resources.Register("Hairs/P" + h + "/hair_" + n + "_" + h, hair);
			}
		}
	}
}
