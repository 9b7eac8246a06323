// Stand-in for the Everyplay video sharing SDK: keeps the metadata it is given and reports each call.
using System.Collections.Generic;
using UnityEngine;

public class Everyplay {
	public static Everyplay SharedInstance = new Everyplay();
	public Dictionary<string, object> Metadata = new Dictionary<string, object>();

	public bool IsSupported() {
		return true;
	}

	public void SetMetadata(string key, object value) {
		Metadata[key] = value;
		Host.Report("Everyplay.SetMetadata: " + key + " = " + value);
	}

	public void Show() {
		Host.Report("Everyplay.Show");
	}
}
