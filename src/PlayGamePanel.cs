/*
 * Mirrors the Google Play connection state. When connected it shows the switch image and enables
 * the achievements and leaderboards buttons; otherwise it hides the image and disables both
 * buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayGamePanel : MonoBehaviour
{
  public Button achievementsButton;
  public Button leaderboardsButton;

  public RectTransform switchOn;

  private bool status;

  void OnEnable()
  {
    status = SA_Singleton<GooglePlayConnection>.Instance.IsConnected;

    if(status)
    {
      switchOn.GetComponent<Image>().enabled = true;
      achievementsButton.interactable = true;
      leaderboardsButton.interactable = true;
    }
    else
    {
      switchOn.GetComponent<Image>().enabled = false;
      achievementsButton.interactable = false;
      leaderboardsButton.interactable = false;
    }
  }

  /// <summary>
  /// The passed status is immediately replaced, because OnEnable re-reads the live connection
  /// state.
  /// </summary>
  public void UpdateStatus(bool status)
  {
    this.status = status;
    OnEnable ();
  }
}
