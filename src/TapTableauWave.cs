using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



[System.Serializable]
public class TapTableauWave : TapTableauClass
{

    /// <summary>
    /// The good taps in the current wave, which TapTableauMountain checks before replacing the
    /// wave.
    /// </summary>
    public List<TapObjectMangrove> goodTapInTheWave;
    public bool readyToChangePannel;

}
