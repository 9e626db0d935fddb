using UnityEngine;

public class DontDestroyButtons : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
		// Persists across scene loads.
		DontDestroyOnLoad(gameObject);
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
