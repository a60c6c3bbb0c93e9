/*
 * Scrolls the credits upward without end: each enable starts at y -1910, and passing y 2240 wraps
 * back there.
 */
using UnityEngine;

public class MainMenuCredits : MonoBehaviour {
	void OnEnable()
	{
		transform.localPosition = new Vector3(0,-1910,0);
	}
	
	void Update() 
	{
		transform.Translate(Vector3.up * Time.deltaTime * 0.1f, Space.Self);
		if (transform.localPosition.y > 2240){
			transform.localPosition = new Vector3(0,-1910,0);
		}
	}
}
