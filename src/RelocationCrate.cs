/*
 * Opens the crate by playing its animation forward at triple speed and then destroys it, or closes
 * it by playing the animation backward from its end at normal speed.
 */
using UnityEngine;

public class RelocationCrate : MonoBehaviour {
	
	public Animation anim;
	private bool waitingToDie = false;
	
	// Update is called once per frame
	void Update () {
		// Only open sets waitingToDie, so a closed crate stays.
		if(!anim.isPlaying && waitingToDie)
		{
			Destroy(gameObject);
		}
	}
	
	public void open()
	{
		anim["RelocationCrate_1"].speed = 3f;
		anim["RelocationCrate_1"].time = 0;
		anim.Play("RelocationCrate_1");
		waitingToDie = true;

		JalvazoAudio.PlayAndForget("TowerUnBoxed-UNCRATED", transform.position);
	}
	public void close()
	{
		anim["RelocationCrate_1"].speed = -1;
		anim["RelocationCrate_1"].time = anim["RelocationCrate_1"].length;
		anim.Play("RelocationCrate_1");

		JalvazoAudio.PlayAndForget("TowerBoxUp_CRATED", transform.position);
	}
}
