/*
 * If the save reports the cloth at this area and number as locked, this greys out and disables the
 * button, along with its first child's image and that child's direct children.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonKnowIfItIsUnlocked : MonoBehaviour
{
    [SerializeField]
    private string area;
    [SerializeField]
    private int number;
    // Start is called before the first frame update
    void Start()
    {
        if (PlayerSave.Instance.D_UnlockedClothGet(area, number) == false)
        {
            GetComponent<Image>().color = new Color(0.2f,0.2f,0.2f, 0.5f);
            gameObject.GetComponent<Button>().enabled = false;
            transform.GetChild(0).GetComponent<Image>().color = new Color(0.2f, 0.2f, 0.2f, 1);
            // Only direct children of the first child are tinted; deeper descendants keep their
            // colours.
            for(int i = 0; i < transform.GetChild(0).childCount; i++)
            {
                transform.GetChild(0).GetChild(i).GetComponent<Image>().color = new Color(0.2f, 0.2f, 0.2f, 1);
            }
        }
    }

}
