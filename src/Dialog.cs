using TMPro;
using UnityEngine;

/// <summary>
/// Base of the dialogs, hidden scene objects until shown.
/// </summary>
public class Dialog : MonoBehaviour
{
    public TextMeshProUGUI title;

    protected virtual void Start()
    {
    }

    public void Close()
    {
        gameObject.SetActive(false);
        DialogController.instance.current = null;
    }
}
