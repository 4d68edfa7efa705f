/*
 * Exposes a public method that forwards to the assigned DialogManager's endAdialogue.
 */
using UnityEngine;

public class GetFonctionForDialogueAnimation : MonoBehaviour
{
    public DialogManager manager;

    public void endTheAnimation()
    {
        manager.endAdialogue();
    }
}
