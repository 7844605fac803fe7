// The prefabs and assets the scenes and Resources.Load hand out: blank placeholders where the game
// holds art or sound, with the names, tags, children and components that code looks up.
using UnityEngine;

public static class Prefabs
{
	public static GameObject Music;

	public static void Register()
	{
		Music = Kit.Prefab("Music");
		Music.tag = "Music";
		Music.AddComponent<AudioSource>();
		Resources.RegisterBlank("Flags/", typeof(Texture2D));
	}
}
