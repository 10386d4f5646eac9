// The scenes and prefabs the scripts load, as Unity's editor would hold them: registered with the host.
using UnityEngine;

public static partial class Game {

	public static void Register() {
		RegisterMenus();
		RegisterRacers();
		RegisterRace();
	}

	static partial void RegisterMenus();
	static partial void RegisterRacers();
	static partial void RegisterRace();
}
