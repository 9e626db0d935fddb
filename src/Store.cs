using UnityEngine;

/// <summary>
/// The gold store dialog. Purchases wait while isLoading is set.
/// </summary>
public class Store : MonoBehaviour {
	public static Store instance;

	internal bool isLoading;

	void Awake () {
		instance = this;
		isLoading = false;
	}
}
