/*
 * Reveals the dog tags found for a mission one after another with an animation, after reporting
 * the player's total found count as an achievement event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DogTagGUI : MonoBehaviour {

public List<GameObject> tags;

private Mission _mission;
private bool _isInMenu;

public void Init(Mission mission, bool isInMenu) {
	_mission = mission;
	_isInMenu = isInMenu;
	
	PluginManager.social.SendEvent("ACHIEVEMENT_ID_DOGTAGS", User.GetAllFoundDogtags());
	
	StartCoroutine(ShowTags());
}

private IEnumerator ShowTags() {
	// Every tag starts hidden, and a null mission leaves them all hidden.
	for (int i = 0; i < tags.Count; i++) {
		tags[i].SetActive(false);
	}
	
	if (_mission != null) {
		int dogtags = User.GetFoundDogtags(_mission.Level);
		
		for (int i = 0; i < tags.Count; i++) {
			// The first N tags are shown, where N is the count for the mission's level; 2 found
			// with 3 tags shows tags 0 and 1.
			if (dogtags > i) {
				tags[i].SetActive(true);
				yield return StartCoroutine(ShowTag(i));
			}
		}
	}
}

private IEnumerator ShowTag(int index) {
	tags[index].GetComponent<Animation>().Play(_isInMenu ? "ShowTagMenu" : "ShowTag");
	// The next tag starts 0.02 s later without waiting for this clip to end.
	yield return new WaitForSeconds(0.02f);
}
}
