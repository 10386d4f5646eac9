// Stand-in for Game Data Editor's IGDEData (GDE plug-in, not available here): base of the generated data classes.
using System.Collections.Generic;

namespace GameDataEditor {
	public abstract class IGDEData {
		protected string _key;

		public abstract void LoadFromDict(string dataKey, Dictionary<string, object> dict);

		public abstract void LoadFromSavedData(string dataKey);
	}
}
