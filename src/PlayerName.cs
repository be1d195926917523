/*
 * Edits the player's nickname. Enabling the panel shows the stored GameInfo.Nickname with the save
 * and cancel buttons hidden. Saving sends an analytics event, stores the field text, flags the
 * name as changed and reruns OnEnable to reset the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerName : MonoBehaviour
{

    public InputField NameInputField;
    public RectTransform SaveButton;
    public RectTransform CancelButton;

    public void OnEnable()
    {
        NameInputField.text = GameInfo.Nickname;
        SaveButton.gameObject.SetActive(false);
        CancelButton.gameObject.SetActive(false);
    }

    public void OnChangeNameButtonClick()
    {

        Bellaria.AnalyticsSystem.CustomAnalyticEvents.SendCustomData("MenuEvent","menu","SaveName");
        GameInfo.Nickname = NameInputField.text;
        PlayerProgression.Statsit.NameChanged = true;
        OnEnable();

    }
}
