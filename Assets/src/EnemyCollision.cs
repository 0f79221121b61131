/*
 * Fixed transform names of the enemy biped skeleton's bones, usable for identifying which body
 * part was hit.
 */
using UnityEngine;

public struct EnemyCollision{


    public const string L_Calf="Bip001 L Calf";
    public const string R_Calf="Bip001 R Calf";
    public const string Head="Bip001 Head";
    public const string L_Forearm="Bip001 L Forearm";
    public const string R_Forearm="Bip001 R Forearm";
    public const string Spine="Bip001 Spine1";
}
