/*
 * Loads a localised tutorial background from disk into this object's SpriteRenderer, using the
 * Italian file when the system language is Italian and the English file otherwise.
 */
using UnityEngine;
using System.Collections;

public class TutorialBgLoad : MonoBehaviour {

    public string tutFileNameEN;
    public string tutFileNameIT;

    void Awake()
    {
        if (Application.systemLanguage.ToString().Equals("Italian"))
        {
            StartCoroutine("LoadBackgroundIT");
        }
        else
        {
            StartCoroutine("LoadBackgroundEN");
        }
    }

    IEnumerator LoadBackgroundEN()
    {
        WWW www = new WWW("file://" + string.Format("{0}/{1}", PlayerPrefs.GetString("AssetPath"), tutFileNameEN));
        yield return www;

        // The sprite spans the whole texture and has a centred pivot.
        this.gameObject.GetComponent<SpriteRenderer>().sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
    }

    IEnumerator LoadBackgroundIT()
    {
        WWW www = new WWW("file://" + string.Format("{0}/{1}", PlayerPrefs.GetString("AssetPath"), tutFileNameIT));
        yield return www;

        this.gameObject.GetComponent<SpriteRenderer>().sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
    }

    // Use this for initialization
    void Start () {
	
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
