/*
 * On start, asks the shared CardCollection to show its pack view.
 */
using UnityEngine;

public class ViewPackManager : MonoBehaviour
{
    void Start () 
	{
        CardCollection.instance.ShowCardViewPack();
    }
	
	void Update () 
	{
	    
	}
    
}
