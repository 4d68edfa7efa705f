using UnityEngine;
using UnityEngine.UI;
/*
 * Mot du développeur: Pour que les boutons changent avec les questions et que ça marchent avec le Keyword faut que les lettres de question ou réponse soit cohérentes
 * 
 * */
public class DialogueButton : MonoBehaviour
{
    [SerializeField]
    private DialogueArea manage;
    // au cas où tu fais un bouton tu le mets en no après la question 
    public void NoAfterAquestion()
    {
        manage.UnShowButton();
        // No adds "Z" (for example "B2" becomes "B2Z"); yes adds "Y". The key grows with each
        // nested question.
        manage.keyWanted += "Z";
        manage.SearchADialogue(manage.keyWanted);

        // ChangeDialogue only advances on a click after the timer, so this call is usually just a
        // timer tick.
        manage.ChangeDialogue();

    }
    // au cas où tu fais un bouton tu le mets en yes après la question 
    public void YesAfterAquestion()
    {
        manage.UnShowButton();
        manage.keyWanted += "Y";
        manage.SearchADialogue(manage.keyWanted);
        manage.ChangeDialogue();

    }
}
