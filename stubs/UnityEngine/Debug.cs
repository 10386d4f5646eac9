// Stand-in for UnityEngine's Debug, attributes and the UnityEngine.UI namespace (Unity engine, not available here): log lines go to standard output.
using System;

namespace UnityEngine {
	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message == null ? "Null" : message.ToString());
		}

		/// <summary>
		/// Goes to standard output with an "Error: " prefix, not to Unity's error log.
		/// </summary>
		public static void LogError(object message) {
			Console.WriteLine("Error: " + (message == null ? "Null" : message.ToString()));
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute {
		public readonly Type type;

		public RequireComponent(Type requiredComponent) {
			type = requiredComponent;
		}
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute {
		public ContextMenu(string itemName) {
		}
	}
}

namespace UnityEngine.UI {
}
