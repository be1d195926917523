/*
 * Shows a reward popup. ShowInAppNotification picks an item prefab and a text by code, parents a
 * copy under itemSpot and activates the panel, which turns on the particles. Disabling the panel
 * turns the particles off and destroys itemSpot's first child.
 */
using UnityEngine;
using UnityEngine.UI;

public class InAppNotification : MonoBehaviour
{
	
	public GameObject megamanParticles;
	public Button ExitButton;
	public Text descriptionText;
	public RectTransform itemSpot;
	public RectTransform[] items;

	public void ShowInAppNotification(int value)
	{
		RectTransform spawnedItem;

		// Codes 1 to 3 index items directly, so items needs at least four entries. Any other code
		// uses items[0] with a fallback text.
		switch(value)
		{
		case 1: // InAppPurchases

			spawnedItem = (RectTransform)Instantiate(items[value]);
			descriptionText.text = "<size=6>You bought</size>\n+5 packs & reset the sack timer";
			
			break;
			
		case 2: // Rate us
			
			spawnedItem = (RectTransform)Instantiate(items[value]);
			descriptionText.text = "<size=6>thank you for your support</size>\nBellaria loves you!";
			break;
			
		case 3: // CCP rewards
			
			spawnedItem = (RectTransform)Instantiate(items[value]);
			descriptionText.text = "<size=6>thank you for your support</size>\nRewards delivered!";
			break;

		default:

			spawnedItem = (RectTransform)Instantiate(items[0]);
			descriptionText.text = "Hi, i am error";

			break;
		}

		// Passing false keeps the prefab's local layout instead of preserving its world position.
		spawnedItem.transform.SetParent(itemSpot, false);

		this.gameObject.SetActive(true);
	}

	void OnEnable()
	{
		megamanParticles.SetActive(true);
	}

	void OnDisable()
	{
		megamanParticles.SetActive(false);
		// Only child 0 is destroyed, which removes the spawned item when one item is shown at a
		// time.
		Destroy (itemSpot.GetChild (0).gameObject);
	}

	public void EnableButtonFunction()
	{
		ExitButton.interactable = true;
	}

	public void DisableButtonFunction()
	{
		ExitButton.interactable = false;
	}
}
