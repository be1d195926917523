/*
 * Base class for lockable menu buttons. Awake caches child parts found by fixed names, and
 * OnEnable and OnDisable attach and detach the click handler. A click raises OnSelectButtonClick
 * with the current lock state and the sender. Subclasses supply IsLocked and call SetLocked to
 * swap the lock icon and sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class SelectButton : MonoBehaviour
{
	public delegate void SelectButtonEventHandler(bool isLocked, SelectButton sender);
	public event SelectButtonEventHandler OnSelectButtonClick;

	/// <summary>
	/// Width of a full progress bar, which subclasses scale by a progress fraction.
	/// </summary>
	protected const float PROGRESS_BAR_SIZE = 58;
	protected const string COMPLETED_STRING = "Completed";

	public Sprite enabledSprite;
	public Sprite disabledSprite;
	public abstract bool IsLocked { get; }

	protected RectTransform progressBar;
	protected RectTransform progressBarAdd;
	protected Text levelCountText;
	protected Text progressbarText;
	protected Image activeImage;
	protected Image lockIcon;

	protected void OnEnable()
	{
		this.GetComponent<Button> ().onClick.AddListener (this.OnClick);
	}

	protected void OnDisable()
	{
		this.GetComponent<Button> ().onClick.RemoveListener (this.OnClick);
	}

	private void OnClick()
	{
		this.OnSelectButtonClick (this.IsLocked, this);
	}

	protected void Awake()
	{
		// Children with exactly these names must exist directly under this object, or the
		// GetComponent calls fail.
		this.activeImage = this.transform.FindChild ("Image").GetComponent<Image> ();
		this.lockIcon = this.transform.FindChild ("Lock Icon").GetComponent<Image> ();
		this.progressBarAdd = this.transform.FindChild ("Progress Bar Add").GetComponent<RectTransform> ();
		this.progressBar = this.transform.FindChild ("Progress Bar").GetComponent<RectTransform> ();
		this.progressbarText = this.transform.FindChild ("Progress Bar Text").GetComponent<Text> ();
		this.levelCountText = this.transform.FindChild ("Level Count Text").GetComponent<Text> ();
	}

	/// <summary>
	/// Locked shows the lock icon and disabledSprite; unlocked hides the icon and shows
	/// enabledSprite.
	/// </summary>
	protected virtual void SetLocked(bool value)
	{
		if (value)
		{
			lockIcon.gameObject.SetActive (true);
			activeImage.sprite = disabledSprite;
		}
		
		else
		{

			lockIcon.gameObject.SetActive (false);
			activeImage.sprite = enabledSprite;
			
		}

	}
}
