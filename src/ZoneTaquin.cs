/*
 * Holds whether a tile currently occupies this zone; only the jungle puzzle reads and writes it.
 */
using UnityEngine;

public class ZoneTaquin : MonoBehaviour
{
    public bool occupied;
}
