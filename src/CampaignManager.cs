/*
 * Builds the campaign grid in Awake: 40 mission buttons under the holder, five per row, each
 * labelled and numbered from 1 and locked when its number exceeds the player's reached campaign
 * mission.
 */
using UnityEngine;

public class CampaignManager : MonoBehaviour {


	public GameObject missionPrefab;
	public GameObject campaigneHolder;

	private int currentMissionCount;


	private Vector3 initialTouchPos;

	private bool wasScrolling;
	private float distance;
	private bool wasScrollingUp;


	// Use this for initialization
	void Awake () {

		currentMissionCount = 0;
		wasScrolling = false;
		distance = 0;


		int row = 0;
		int col = 0;

		
		for(int i = 0; i < 40; i++) {

			currentMissionCount++;
			
			
			// Wraps after five columns; e.g. i = 5 gives row 1, col 0, placed at x -4.5, y 0.7 -
			// 2.4 = -1.7.
			if(col == 5) {
				row++;
				col = 0;
			}
			
			GameObject mission_instance = Instantiate(missionPrefab, new Vector3(col * 2.2f - 4.5f, (0.7f) + (row * -2.4f), 0), Quaternion.identity) as GameObject;
			
			mission_instance.transform.parent = campaigneHolder.transform;

			if(currentMissionCount <= PlayerData.instance.campaignMission) {

				mission_instance.GetComponent<MissionButton>().isLocked = false;
			} else {
				mission_instance.GetComponent<MissionButton>().isLocked = true;

			}

			mission_instance.GetComponent<MissionButton>().missionLevel.text = string.Format("Mission {0}", currentMissionCount);
			mission_instance.GetComponent<MissionButton>().missionInt = currentMissionCount;
			col++;
			
		}




	}


}
