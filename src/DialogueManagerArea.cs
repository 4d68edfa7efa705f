using UnityEngine;
[System.Serializable]
public class DialogueManagerArea : DialogManager
{
    //défini la lettre du dialogue sachant que A c'est entrée B-C-D c'est le début puis les réponses + ou - "question" puis T+ les réponses du Quizz

    override public void SearchADialogue(string key)
    {
        if (area != "ruins" && area != "ruins_2")
        {
            // si blabla on enlève les stars avec x donc on passer à une lettre supérieur
            if (key == letterForTheArea + "1" && PlayerSave.Instance.D_ActionHightScoreGet(area) > -1)
            {
                key += "X";
            }
            if (key == letterForTheArea + "2" && PlayerSave.Instance.D_ReflexionHightScoreGet(area) > -1)
            {
                key += "X";
            }

            if (key == letterForTheArea + "1" && PlayerSave.Instance.D_ActionHightScoreGet(area) < 0 && PlayerSave.Instance.SpokeDictionaryGet(area, "action") > -1)
            {
                key += "K";
            }
            if (key == letterForTheArea + "2" && PlayerSave.Instance.D_ReflexionHightScoreGet(area) < 0 && PlayerSave.Instance.SpokeDictionaryGet(area, "reflexion") > -1)
            {
                key += "K";
            }
            // Used only when the quiz has been talked about and both other games have a score.
            // Quiz talk progress above 4 means the quiz has been reached.
            if (key == letterForTheArea + "3" && PlayerSave.Instance.SpokeDictionaryGet(area, "quizz") > -1 && PlayerSave.Instance.D_ActionHightScoreGet(area) > -1 && PlayerSave.Instance.D_ReflexionHightScoreGet(area) > -1)
            {
                key += "X2";
                // réussit gemme 
                if (PlayerSave.Instance.SpokeDictionaryGet(area, "quizz") > 4 && PlayerSave.Instance.D_QuizzHightScoreGet(area) == -1)
                {
                    key += "K";
                }
                // part sans avoir gagner 
                else if (PlayerSave.Instance.SpokeDictionaryGet(area, "quizz") > 4 && PlayerSave.Instance.D_QuizzHightScoreGet(area) > -1)
                {
                    key += "X";
                }
                // Sets quiz talk progress to 5, so later visits take the K or X branch.
                PlayerSave.Instance.SpokeDictionarySet(area, "quizz", 5);
            }
            // touche sans avoir commencé tous les jeux mais on a déjà parlé au perso
            else if (key == letterForTheArea + "3" && PlayerSave.Instance.SpokeDictionaryGet(area, "quizz") > -1)
            {
                key += "X1";
            }
            // ici je dit on entre la première fois on met enterarea à 1 pour quand apres on a fait un mini jeu on re vient parler on passera plus par ici du coup
            if (key == letterForTheArea && PlayerSave.Instance.D_EnterAreaGet(area) == -1)
            {
                PlayerSave.Instance.D_EnterAreaSet(area, 1);
            }
            // sinon pour tous les dialogues de retour de minijeu
            else if (key == letterForTheArea && PlayerSave.Instance.D_EnterAreaGet(area) > -1)
            {

                // An action score below 0.1 counts as a failed run and gets the "1Z" dialogue.
                if (PlayerSave.Instance.LastGame == PlayerSave.LastGameType.Action && PlayerSave.Instance.LastScoreGet() < .1f)
                {
                    key = letterForTheArea + "1Z";
                }
                else if (PlayerSave.Instance.LastGame == PlayerSave.LastGameType.Action && PlayerSave.Instance.D_ReflexionHightScoreGet(area) > -1)
                {
                    key = letterForTheArea + "1E1";
                }
                else if (PlayerSave.Instance.LastGame == PlayerSave.LastGameType.Action && PlayerSave.Instance.D_ReflexionHightScoreGet(area) == -1)
                {
                    key = letterForTheArea + "1E2";
                }
                else if (PlayerSave.Instance.LastGame == PlayerSave.LastGameType.Reflexion && PlayerSave.Instance.D_ActionHightScoreGet(area) > -1)
                {
                    key = letterForTheArea + "2E1";
                }
                else if (PlayerSave.Instance.LastGame == PlayerSave.LastGameType.Reflexion && PlayerSave.Instance.D_ActionHightScoreGet(area) == -1)
                {
                    key = letterForTheArea + "2E2";
                }
                else if (PlayerSave.Instance.LastGame == PlayerSave.LastGameType.Quizz && PlayerSave.Instance.diamondsGet(area))
                {
                    key = letterForTheArea + "3E1";
                }
                else if (PlayerSave.Instance.LastGame == PlayerSave.LastGameType.Quizz)
                {
                    key = letterForTheArea + "3E2";
                }
                else
                {
                    key += "X";
                }
            }
            // ici pour reset pour que ce soit cohérent avec la suite
            PlayerSave.Instance.LastScoreSet(0);
            // ici je dit que sur le X je quitte le dialogue sinon je passe dans l'autre scripts
            if (key != letterForTheArea + "X")
            {
                keyWanted = key; //si dansle test juste après je veux y répondre sans repasser par ici je veux appeler la clé keyWanted
                base.SearchADialogue(key);
            }
            else
            {
                UnShowDialogue();
                UnShowButton();
            }
        }
        else
        {
            // The ruins skip all progress routing and use the key as given.
            keyWanted = key; //si dansle test juste après je veux y répondre sans repasser par ici je veux appeler la clé keyWanted
            base.SearchADialogue(key);
        }
    }
}
