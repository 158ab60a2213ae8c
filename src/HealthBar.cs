/*
 * Shows health as child pips, each holding an Image in its first child: green marks a remaining
 * point, grey a lost one. Only the first maxHealthPoints children are used.
 */
using UnityEngine;
using UnityEngine.UI;


public class HealthBar : MonoBehaviour {

// Health bar points
	Color grey;
	Color green;
	[HideInInspector]
	public int maxHealthPoints;
	
	// Use this for initialization
	 void Start () {
		ColorUtility.TryParseHtmlString ("#747474FF", out grey);
		ColorUtility.TryParseHtmlString ("#39FF0DFF", out green);
	 }

	public void StartLive () {
		for (int i = 0; i < maxHealthPoints; i++)
			{
				
				// Only activates pips; their colours are left unchanged.
				this.transform.GetChild(i).gameObject.SetActive(true);
			}
	}

	public void Hurt (int damage)
	{
			for (int z = 0; z < damage; z++) {
				// Each point of damage greys the last active green pip. With pips 0–2 green,
				// Hurt(1) greys pip 2; damage beyond the green count finds nothing to change.
				for (int i = maxHealthPoints - 1; i > -1; i--) {
					
					if (this.transform.GetChild(i).gameObject.activeSelf && this.transform.GetChild(i).GetChild(0).GetComponent<Image>().color == green)
					{
						
						this.transform.GetChild(i).GetChild(0).GetComponent<Image>().color = grey;
					break;
					
					}
					
				}
			}
		

	}

	public void Heal (int amount)
	{
		for (int z = 0; z < amount; z++) {
			for (int i = 0; i < maxHealthPoints; i++) {
				// Heal scans from the first pip, so it turns the lowest grey pip back to green.
				if (this.transform.GetChild(i).gameObject.activeSelf && this.transform.GetChild(i).GetChild(0).GetComponent<Image>().color == grey) {
						
						this.transform.GetChild(i).GetChild(0).GetComponent<Image>().color = green;
					break;
					
					
					
				}
			}
		}

	}



}
