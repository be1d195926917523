/*
 * One row of the hall of fame list. On Start it finds its Rank, Score and Name child Text
 * elements. Refresh writes the three strings and turns on the row's background Image only for the
 * current player's entry, so it needs Start to have run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class HallOfFameItem : MonoBehaviour
{
    private Text rank;
    private Text score;
    private Text name;
    
    public bool IsCurrentPlayer { get; private set; }
    

    // Use this for initialization
    private void Start ()
    {
        rank = transform.FindChild("Rank Text").GetComponent<Text>();
        score = transform.FindChild("Score Text").GetComponent<Text>();
        name = transform.FindChild("Name Text").GetComponent<Text>();
    }

    public void Refresh(string rankText, string scoreText, string nameText, bool isCurrentPlayer)
    {
        rank.text = rankText;
        score.text = scoreText;
        name.text = nameText;
        IsCurrentPlayer = isCurrentPlayer;

        transform.GetComponent<Image>().enabled = IsCurrentPlayer;
    }
}
