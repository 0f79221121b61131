/*
 * Gaze-driven talk prompt. Gazing shows the icon or text unless a talk is running. Clicking hides
 * it and plays the animation, and EndTalking shows the prompt again and calls
 * ResetTextAddListIndex(false).
 */
using UnityEngine;

public class Talking_JiuGuan_LaoBan : TiShiManagerBase
{
    private bool showImage = true;
    public override void OnRayIn()
    {
        if (showImage)
            ShowIconOrText(true);
    }

    public override void OnRayOut()
    {
        ShowIcon(false);
    }

    public override void OnRayClick()
    {
        showImage = false;
        ShowIcon(false);

        PlayAnimation();
    }

    public override void StartTalking()
    {
        ShowIconOrText(false);

        PlaySound();
    }

    public override void EndTalking()
    {
        OnClick = false;
        showImage = true;
        ShowIconOrText(true);

        ResetTextAddListIndex(false);

    }

}
