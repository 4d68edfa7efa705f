/*
 * Handles taps on one tutorial object. When the tutorial is active and this object is the expected
 * target, it plays the sound chosen by the manager's f and hides the hand hint. It then either
 * triggers the tablet's picture change or, once the change limit is reached, ends the mini-game.
 */
using UnityEngine;

public class ObjetTuto : MonoBehaviour
{
    [SerializeField]
    private TapTutorielManager tapTutoriel;
    [SerializeField]
    private ParticleSystem particules;

    [SerializeField]
    private AudioSource source;
    [SerializeField]
    private AudioClip[] touchedSound;

    private void OnMouseDown()
    {
        if(tapTutoriel.inMiniGame && tapTutoriel.isItTheGoodTap(this.gameObject))
        {
            tapTutoriel.source.PlayOneShot(touchedSound[tapTutoriel.f]);
            tapTutoriel.StopTutoHand();
            if(tapTutoriel.numberOfChange < tapTutoriel.maxNumberOfChange)
            {
                tapTutoriel.anTablette.SetTrigger("changePicture");
                
            }
            else
            {
                tapTutoriel.EndMiniGame();
            }
            tapTutoriel.goodIndex = 7;
            particules.Emit(1);
        }
    }
}
