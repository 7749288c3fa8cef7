/*
 * Shows one level entry on the map: an amount of -1 shows only the locked button; otherwise it
 * shows the select button, lights the first amount stars and leaves the rest unlit.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingleLevel : MonoBehaviour
{
	public Image[] stars;
	public GameObject buttonSelectLevel, buttonLocked;
	private int i;

	public void SetStars(int amount)
	{
		if (amount == -1)
		{
			buttonSelectLevel.SetActive(false);
			buttonLocked.SetActive(true);
		}
		else
		{
			buttonSelectLevel.SetActive(true);
			buttonLocked.SetActive(false);
			for (i = 0; i < amount; i++)
			{
				stars[i].sprite = MenuManager.Instance.starOn;
			}
			for (i = amount; i < stars.Length; i++)
			{
				stars[i].sprite = MenuManager.Instance.starOff;
			}
		}
	}
}
