/*
 * Plays one-shot end-of-game sounds when its methods are called, each gated by state on the shared
 * UI manager. Star fills use up ui.numberOfFill while it is not negative, and the sticker and
 * reward sounds play only when their flags are set.
 */
using UnityEngine;

public class SoundEndMiniGame : MonoBehaviour
{
    [SerializeField]
    UiManageClass ui;
    [SerializeField]
    protected AudioClip starFill;
    [SerializeField]
    protected AudioClip objectStamp;
    [SerializeField]
    protected AudioClip itemGet;
    [SerializeField]
    protected AudioSource source;


    public void StartFill()
    {
        if(ui.numberOfFill >= 0)
        {
            ui.numberOfFill--;
            source.PlayOneShot(starFill);
        }
    }

    public void ObjectStamp()
    {
        if (ui.stickerWillItBeHeard)
        {
            source.PlayOneShot(objectStamp);
        }
    }

    public void ObjectReward()
    {
        if (ui.rewardSound)
        {
            source.PlayOneShot(itemGet);
        }
    }
}
