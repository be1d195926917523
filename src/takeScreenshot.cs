/*
 * Holds a screenshot quality value set in the Inspector; Start does nothing.
 */
using UnityEngine;

public class takeScreenshot : MonoBehaviour
{
    public int screenshotQuality = 1;

    void Start()
    {
    }
}
