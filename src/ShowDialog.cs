using System.Collections;
using UnityEngine;

/// <summary>
/// After DelayTimer shows the replica's localized text in the HUD's dialog window for ShowTime
/// seconds, then removes itself.
/// </summary>
public class ShowDialog : MonoBehaviour
{
    public string ReplicaId;
    public float DelayTimer;
    public float ShowTime = 3;

    private void Start ()
    {
        StartCoroutine(Show());
    }

    IEnumerator Show ()
    {
        yield return new WaitForSeconds(DelayTimer);
        GameGUI.Instance.DialogText.text = GameEnvironment.GetTextValue(ReplicaId);
        GameGUI.Instance.Dialog.SetActive(true);
        yield return new WaitForSeconds(ShowTime);
        GameGUI.Instance.Dialog.SetActive(false);
        Destroy(this);
    }
}
