/*
 * Asks for confirmation through the shared modal panel, then deletes all PlayerPrefs data and
 * reloads the MainMenu scene. OnLoad opens the question with the yes and no handlers built in
 * Awake, and each answer plays the button sound.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class DisplayModalPanel : MonoBehaviour
{

    private ModalPanel modalPanel;                    // Reference to the modal panel   
    private UnityAction myYesAction;                  // Action to perform for OK  
    private UnityAction myNoAction;

    private UnityAction myCancelAction;

    void Awake()
    {
        modalPanel = ModalPanel.Instance();
        myYesAction = new UnityAction(YesFunction);
        myNoAction = new UnityAction(NoFunction);
    }

    public void OnLoad()
    {
        AudioContainer.PlaySound(SoundType.ButtonSound);
        modalPanel.Choice("Do you want to delete all data?", myYesAction, myNoAction);
    }

    private void YesFunction()
    {
        AudioContainer.PlaySound(SoundType.ButtonSound);

        // The wipe and reload happen only on a Yes call where ChangeText returns true; otherwise
        // Yes just plays the sound.
        if (modalPanel.ChangeText("Are you sure?"))
        {
            modalPanel.ClosePanel();
            PlayerPrefs.DeleteAll();
            SceneManager.LoadScene("MainMenu");
        }
    }

    private void NoFunction()
    {
        AudioContainer.PlaySound(SoundType.ButtonSound);
    }
}
