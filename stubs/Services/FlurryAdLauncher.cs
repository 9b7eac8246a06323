// Stand-in for the Flurry ads service: keeps the ad spaces and reports each change.
using System.Collections.Generic;
using UnityEngine;

public class FlurryAdLauncher {
	public static FlurryAdLauncher Singleton = new FlurryAdLauncher();
	public List<string> AdSpaces = new List<string>();

	public void AddAd(string adSpace, int size, bool show, int timeout) {
		AdSpaces.Add(adSpace);
		Host.Report("Flurry ad added: " + adSpace);
	}

	public void DeleteAd(string adSpace) {
		AdSpaces.Remove(adSpace);
		Host.Report("Flurry ad deleted: " + adSpace);
	}
}
