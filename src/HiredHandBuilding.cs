using UnityEngine;

public class HiredHandBuilding : MouseoverPiece {

	/// <summary>
	/// Only holds this flag; Start and Update are empty.
	/// </summary>
	public bool hasProdders = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
