// Stand-in for the Flurry analytics SDK. It sends nothing: each event is one Debug.Log line with
// its name and parameters.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FlurrySDK {

	public class Flurry {

		public enum LogLevel { VERBOSE }

		public enum Gender { MALE }

		public class Builder {
			public Builder WithCrashReporting(bool enabled) { return this; }
			public Builder WithLogEnabled(bool enabled) { return this; }
			public Builder WithLogLevel(LogLevel level) { return this; }
			/// <summary>
			/// Build ignores the API key and starts nothing, whereas the real SDK's Build
			/// initializes Flurry with that key.
			/// </summary>
			public void Build(string apiKey) { }
		}

		public static int GetAgentVersion() {
			return 0;
		}

		public static string GetReleaseVersion() {
			return "stand-in";
		}

		public static void SetGender(Gender gender) { }

		public static void SetReportLocation(bool reportLocation) { }

		public static void LogEvent(string eventId) {
			Debug.Log("Flurry event: " + eventId);
		}

		public static void LogEvent(string eventId, IDictionary<string, string> parameters, bool timed) {
			Debug.Log("Flurry event: " + eventId + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
		}

		public static void EndTimedEvent(string eventId) {
			Debug.Log("Flurry timed event ended: " + eventId);
		}
	}
}
