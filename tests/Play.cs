using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh world with the start's scenes and prefabs, played through the start's commands as a person plays.
public abstract class Play {

	/// <summary>
	/// Game.Register runs once for the whole test run; Host.Reset runs before every test.
	/// </summary>
	static bool registered;

	protected Play() {
		Host.Reset();
		if (!registered) {
			Game.Register();
			registered = true;
		}
	}

	protected static string Do(params string[] lines) {
		StringBuilder output = new StringBuilder();
		foreach (string line in lines) {
			output.Append(Commands.Run(line));
		}
		return output.ToString();
	}

	/// <summary>
	/// Host, PlayerPrefs and these singletons are shared static state, which is why tests run one
	/// at a time.
	/// </summary>
	protected static DataConfigure Data {
		get { return DataConfigure.Singleton(); }
	}
}
