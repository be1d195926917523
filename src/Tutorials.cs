/*
 * Spawns a random tutorial card, or sometimes an easter egg, under spot and triggers its show
 * animation; Start does this only once a level has started. The player level limits which tutorial
 * indices can appear.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorials : MonoBehaviour {

    public RectTransform spot;
    public GameObject[] tutorials;
    public GameObject[] easterEggs;
    private Animator anim;


	// Use this for initialization
	void Start () {
        anim = this.GetComponentInChildren<Animator>();

        if(GameManager.LevelStarted == true)
        {
            showTutorial();
        }
	}


    public void showTutorial()
    {

        int firstIndex = 0 ;

        int lastIndex = 2;
        // The int overload of Random.Range excludes lastIndex, so level 1 draws 0–1 and levels 2–3
        // draw 0–4.
        if (UIManagerGame.playerLevel == 1)
        {
            lastIndex = 2;
        }
        else if (UIManagerGame.playerLevel <=3 && UIManagerGame.playerLevel > 1)
        {
            lastIndex = 5;
        }
        else if (UIManagerGame.playerLevel >= 100)
        {
            firstIndex = 5;
            // Length + 1 lets the draw equal Length, which picks an easter egg instead; with 8
            // tutorials that is 1 chance in 9.
            lastIndex = tutorials.Length + 1;
        }
        else
        {
            lastIndex = tutorials.Length + 1;
        }

        GameObject currentTutorial;
        int randomNumber = Random.Range(firstIndex, lastIndex);
        if (randomNumber < tutorials.Length )
        {
            currentTutorial = Instantiate(tutorials[randomNumber], new Vector2(0,0), Quaternion.identity) as GameObject;
        }
        else
        {
            currentTutorial = Instantiate(easterEggs[Random.Range(0, easterEggs.Length)], new Vector2(0,0), Quaternion.identity) as GameObject;

        }
        // Passing false keeps the prefab's local layout relative to spot.
        currentTutorial.transform.SetParent(spot, false);
        anim.SetTrigger("ShowTutorial");
    }
}
