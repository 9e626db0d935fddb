/*
 * Campaign mission tile. Start removes the sprite renderers that belong to the opposite lock
 * state; CampaignManager sets isLocked right after instantiating, before Start runs.
 * CampaignScroller calls CheckIfButtonTouched when a non-scroll tap is released.
 */
using UnityEngine;

public class MissionButton : MonoBehaviour {

		public delegate void MissionButtonEventClick (int missionID);
		public static event MissionButtonEventClick missionButtonEventClick;
		public bool buttonEnabled;
		
		public GameObject buttonOn;
		public bool isLocked;
		public TextMesh missionLevel;
		public int missionInt;

		public SpriteRenderer missionIconLocked;
		public SpriteRenderer missionIconLockFlag;
		public SpriteRenderer missionIconUnlocked;

		
		// Use this for initialization
		void Start () {

				if(isLocked) {
					Destroy(missionIconUnlocked);
				} else {
					Destroy(missionIconLocked);
					Destroy(missionIconLockFlag);
				}


		}
		
		internal void CheckIfButtonTouched ()
		{

			if (DialogButton.instance != null) {
					return;
			}
			
			if(ServerHelper.instance.isBusy) {
					return;
			}
			
			if(isLocked) {
				return;
			}
			
			
			if(SceneTransition.instance.isBusy) {
					return;
			}

			// Every unlocked tile gets the same call, so this raycast against its own collider,
			// within 2000 units, picks the tile under the pointer.
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			if(collider.Raycast(ray, out hit, 2000)) {
						
						
						GameObject button_instance = Instantiate (buttonOn, Vector3.zero, Quaternion.identity) as GameObject;
						button_instance.transform.parent = gameObject.transform;
						
						Vector3 temp_pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
						temp_pos.z = gameObject.transform.position.z;
						button_instance.transform.position = temp_pos;
						
						SoundManager.instance.PlayButtonClick ();
						
						// The saved mission ID is read back when the alert's Play_Campaign answer
						// reaches ButtonManager.
						PlayerPrefs.SetInt ("CampaignID", missionInt);
						
						PlayerPrefs.Save ();
						

					if(PlayerData.instance.offense == null)
					{
						SceneTransition.instance.StartFadeIn("OffenseSetup");
					}
					else
					{
						EtceteraAndroid.showAlert(LocalizationText.GetText("START_BATTLE_LOCALIZE_QUESTION"), LocalizationText.GetText("USE_CURRENT_OFFENSE"), LocalizationText.GetText("Setup_Offense"), LocalizationText.GetText("Play_Campaign"));
						
					}
			}

		}
}
