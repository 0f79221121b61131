using UnityEngine;

/// <summary>
/// black is 0, so an unset FadeState field starts at black.
/// </summary>
public enum FadeState
{
	black,
	write,
	fadein,
	fadeout
}
