/*
 * Rebuilds a vertical achievements list each time the menu is enabled and lets the mouse wheel
 * move it through a slider. OnEnable destroys every row from the previous build, then creates one
 * prefab copy per achievement in the manager's sorted order under elementParent.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsMenu : MonoBehaviour {
	public GameObject elementParent;
	public AchievementsListElement elementPrefab;
	public float elementYSeparation = -100.0f;
	public UISlider slider;
	public float scrollRate = 50.0f;
	
	List<AchievementManager.Achievement> achievements;
	List<AchievementsListElement> elements;
	
	// Use this for initialization
	void OnEnable () 
	{	
		achievements = AchievementManager.instance.sortedAchievements();
		
		// kill the old list
		if ( elements != null )
		{
			for ( int i = 0; i < elements.Count; i++ )
			{
				if ( elements[i] != null )
				{
					Destroy(elements[i].gameObject);
				}
			}
		}
		
		// create the elements
		elements = new List<AchievementsListElement>();
		
		for ( int i = 0; i < achievements.Count; i++ ) 
		{
			// Rows stack down from the parent's origin: with the default -100 separation, row 0
			// sits at y 0 and row 2 at y -200.
			float yOffset = (i) * elementYSeparation;
			GameObject element = (GameObject)Instantiate(elementPrefab.gameObject, Vector3.zero, Quaternion.identity);
			element.transform.parent = elementParent.transform;
			element.transform.localScale = Vector3.one;
			element.transform.localPosition = new Vector3(0, yOffset, 0);
			element.name = achievements[i].name;
			AchievementsListElement alElement = element.GetComponent<AchievementsListElement>();
			alElement.setup( achievements[i] );
			elements.Add(alElement);
		}
	}

	void Update()
	{
		float deltaWheel = Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * scrollRate;
		// The delta scales with frame time and scrollRate, and is subtracted, so a positive wheel
		// value lowers the slider value.
		slider.value -= deltaWheel;
	}
}
