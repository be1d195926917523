/*
 * Maps the brake button to the player car's direction: -1 while it is held and 1 otherwise. The
 * braking text is shown only while the button is held.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchInput : MonoBehaviour {
    public Car car;

    void Start()
    {
        if (car == null)
        {
            // Falls back to the Player-tagged object when no car has been assigned.
            car = GameObject.FindGameObjectWithTag("Player").GetComponent<Car>();
        }

        car.Direction = 1.0f;
    }

	public Text BreakingText;
    public void BrakeDown()
    {
        car.Direction = -1.0f;
		BreakingText.color = new Color (1f,1f,1f,1f);
    }

    public void BrakeUp()
    {
        car.Direction = 1.0f;
		BreakingText.color = new Color (1f,1f,1f,0f);
    }
}
