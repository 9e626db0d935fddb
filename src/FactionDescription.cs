/*
 * Fills eleven faction description text meshes once at Start, giving each mesh its own localized
 * string.
 */
using UnityEngine;

public class FactionDescription : MonoBehaviour {

	public TextMesh DARK_SQUAD_DESCRIPTION;
	public TextMesh BRONXBEAT_DESCRIPTION;
	public TextMesh PIRATES_DESCRIPTION;
	public TextMesh COWBOYS_DESCRIPTION;
	public TextMesh MAORI_DESCRIPTION;
	public TextMesh FLYING_THAI_DESCRIPTION;
	public TextMesh PUNKS_DESCRIPTION;
	public TextMesh BLACK_WIDOWS_DESCRIPTION;
	public TextMesh KAOS_TEAM_DESCRIPTION;
	public TextMesh VIKINGS_DESCRIPTION;
	public TextMesh VAMPYRES_DESCRIPTION;
	
	void Start () 
	{
		// Start writes to every field with no null check, so each one must be assigned on the
		// component. The keys do not all follow the field names: Dark Squad uses
		// DSQUAD_DESCRIPTION and Black Widows uses BWIDOWS_DESCRIPTION.
		DARK_SQUAD_DESCRIPTION.text = LocalizationText.GetText("DSQUAD_DESCRIPTION");
		BRONXBEAT_DESCRIPTION.text = LocalizationText.GetText("BRONXBEAT_DESCRIPTION");
		PIRATES_DESCRIPTION.text = LocalizationText.GetText("PIRATES_DESCRIPTION");
		COWBOYS_DESCRIPTION.text = LocalizationText.GetText("COWBOYS_DESCRIPTION");
		MAORI_DESCRIPTION.text = LocalizationText.GetText("MAORI_DESCRIPTION");
		FLYING_THAI_DESCRIPTION.text = LocalizationText.GetText("FLYING_THAI_DESCRIPTION");
		PUNKS_DESCRIPTION.text = LocalizationText.GetText("PUNKS_DESCRIPTION");
		BLACK_WIDOWS_DESCRIPTION.text = LocalizationText.GetText("BWIDOWS_DESCRIPTION");
		KAOS_TEAM_DESCRIPTION.text = LocalizationText.GetText("KAOS_TEAM_DESCRIPTION");
		VIKINGS_DESCRIPTION.text = LocalizationText.GetText("VIKINGS_DESCRIPTION");
		VAMPYRES_DESCRIPTION.text = LocalizationText.GetText("VAMPYRES_DESCRIPTION");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
