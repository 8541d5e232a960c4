// Stand-in for UnityEngine's Debug: log lines go to the host's output.
namespace UnityEngine
{
	public static class Debug
	{
		static string Text(object message) => message == null ? "Null" : message.ToString();

		public static void Log(object message) => EngineHost.Output(Text(message));
		public static void LogWarning(object message) => EngineHost.Output("Warning: " + Text(message));
		public static void LogError(object message) => EngineHost.Output("Error: " + Text(message));
	}
}
