/*
 * Enlarges and recentres a card display when it is released under the cursor. OnMouseUp raycasts
 * from the main camera against this object's own collider. On a hit it moves the card and its
 * frame and HP sprites to Layer3 and the children of its text objects to Layer4, then tweens it to
 * 0.7 scale at (0, -0.75, 0).
 */
using UnityEngine;

public class ViewCard : MonoBehaviour {

    public SpriteRenderer spriteFrame;
    public SpriteRenderer spriteHp;
    public GameObject nameTextObject;
    public GameObject rareTextObject;
    public GameObject speedTextObject;
    public GameObject attackTextObject;
    public GameObject defenseTextObject;

    private string name;
    private string rarity;
    private int speed;
    private int attack;
    private int defense;

    void Start()
    {
        name = "SAMPLE PLAYER";
        rarity = "COMMON";
        speed = 20;
        attack = 20;
        defense = 20;
    }

    void Update()
    {

    }

    void OnMouseDown()
    {
        Debug.Log("HELLO");
    }
    void OnMouseUp()
    {
        Debug.Log("HELLO");
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // Only this collider is tested, up to 2000 units along the ray, so other objects in front
        // do not block the hit.
        if (collider.Raycast(ray, out hit, 2000))
        {
            gameObject.layer = LayerMask.NameToLayer("Layer3");
            spriteHp.gameObject.layer = LayerMask.NameToLayer("Layer3");
            spriteFrame.gameObject.layer = LayerMask.NameToLayer("Layer3");
            // Only direct children of each text object change layer; the text objects themselves
            // and deeper descendants keep theirs.
            for (int i = 0; i < speedTextObject.transform.childCount; i++)
            {
                speedTextObject.transform.GetChild(i).gameObject.layer = LayerMask.NameToLayer("Layer4");
            }
            for (int i = 0; i < attackTextObject.transform.childCount; i++)
            {
                attackTextObject.transform.GetChild(i).gameObject.layer = LayerMask.NameToLayer("Layer4");
            }
            for (int i = 0; i < defenseTextObject.transform.childCount; i++)
            {
                defenseTextObject.transform.GetChild(i).gameObject.layer = LayerMask.NameToLayer("Layer4");
            }
            for (int i = 0; i < nameTextObject.transform.childCount; i++)
            {
                nameTextObject.transform.GetChild(i).gameObject.layer = LayerMask.NameToLayer("Layer4");
            }
            for (int i = 0; i < rareTextObject.transform.childCount; i++)
            {
                rareTextObject.transform.GetChild(i).gameObject.layer = LayerMask.NameToLayer("Layer4");
            }

            iTween.ScaleTo(gameObject, iTween.Hash("x", 0.7f, "y", 0.7f, "easetype", iTween.EaseType.easeInOutExpo));
            // No easing type is given here, so the move uses iTween's default, while the scale
            // uses easeInOutExpo.
            iTween.MoveTo(gameObject, iTween.Hash("x", 0f, "y", -0.75f, "z", 0f));
        }
    }
}
