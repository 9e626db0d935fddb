/*
 * Keeps at most two of these objects alive across scene loads; any further copy destroys itself on
 * start.
 */
using UnityEngine;

public class TopBottomMasking : MonoBehaviour
{

	void Start()
    {
        TopBottomMasking[] objs = FindObjectsOfType(typeof(TopBottomMasking)) as TopBottomMasking[];

        if (objs.Length > 2)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }
	}
	
	void Update()
    {
	
	}
}
