/*
 * Pulses an object's scale between MinSize and its starting scale using SmoothDamp. It also raises
 * a child TextMesh's sorting order to 1, which drops back to 0 once the object is clicked.
 */
using UnityEngine;

public class Hilight : MonoBehaviour
{
	public float MinSize;
	public float MaxSize;
	private Vector2 startSize;
	private Vector2 endSize;

	/// <summary>
	/// Each direction keeps its own SmoothDamp velocity, so speed left over from shrinking does not
	/// carry into growing.
	/// </summary>
	private Vector2 velocity;
	private Vector2 velocity2;

	private TextMesh textItem;
	private bool shrinking = true;

	void Start()
	{
        startSize = transform.localScale;
        endSize = new Vector2(this.MinSize, this.MinSize);	
		textItem = transform.GetComponentInChildren<TextMesh> ();

		if (textItem != null) {
			textItem.GetComponent<Renderer> ().sortingOrder = 1;
		}
	}

    void Update(){
    if(shrinking){
        transform.localScale = Vector2.SmoothDamp(
            transform.localScale,
            endSize,
            ref velocity,
            0.2f);
        if(transform.localScale.x <= this.MinSize + 0.01f)
            shrinking = false;
    }else{
        transform.localScale = Vector2.SmoothDamp(
            transform.localScale,
            startSize,
            ref velocity2,
            0.2f);
        // Growing aims at startSize but flips only once x reaches MaxSize minus 0.01, so the pulse
        // repeats only if the start scale's x reaches that mark.
        if(transform.localScale.x >= this.MaxSize - 0.01f)
            shrinking = true;
        
      }
    }
	
	void OnMouseUp()
	{
		if (textItem != null) {
			textItem.GetComponent<Renderer> ().sortingOrder = 0;
		}
	}
}
