using UnityEngine;

public enum DialogType { Pause, Complete }

public enum DialogShow { REPLACE_CURRENT }

/// <summary>
/// Shows the scene's dialogs, one at a time.
/// </summary>
public class DialogController : MonoBehaviour
{
    public static DialogController instance;
    /// <summary>
    /// One dialog for each of DialogType, in order.
    /// </summary>
    public Dialog[] dialogs;
    public Dialog current;

    void Awake()
    {
        instance = this;
    }

    public Dialog GetDialog(DialogType type)
    {
        return dialogs[(int)type];
    }

    public void ShowDialog(DialogType type, DialogShow option)
    {
        ShowDialog(GetDialog(type), option);
    }

    /// <summary>
    /// Closes the dialog showing, then shows this one, which starts on the next frame.
    /// </summary>
    public void ShowDialog(Dialog dialog, DialogShow option)
    {
        if (current != null)
        {
            current.Close();
        }
        current = dialog;
        dialog.gameObject.SetActive(true);
    }

    public bool IsDialogShowing()
    {
        return current != null;
    }
}
