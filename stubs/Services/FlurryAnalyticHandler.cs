// Stand-in for the Flurry analytics service: reports and keeps each event.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FlurryAnalyticHandler {
	public static FlurryAnalyticHandler Singleton = new FlurryAnalyticHandler();
	public List<string> Events = new List<string>();

	public void LogEvent(string eventName) {
		LogEvent(eventName, null, false);
	}

	public void LogEvent(string eventName, Dictionary<string, string> parameters, bool timed) {
		Keep("Flurry event: " + eventName + (timed ? " (timed)" : ""), parameters);
	}

	public void EndTimedEvent(string eventName, Dictionary<string, string> parameters) {
		Keep("Flurry timed event ended: " + eventName, parameters);
	}

	void Keep(string line, Dictionary<string, string> parameters) {
		if (parameters != null) {
			line += " {" + string.Join(", ", parameters.Select(p => p.Key + ": " + p.Value)) + "}";
		}
		Events.Add(line);
		Host.Report(line);
	}
}
