using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/Core/tk2dUISpriteAnimator")]
public class tk2dUISpriteAnimator : tk2dSpriteAnimator
{
    // For interface consistency, moved to LateUpdate
    public override void LateUpdate()
    {
        // Uses unscaled UI time so the animation keeps playing while timeScale is zero.
        UpdateAnimation(tk2dUITime.deltaTime);
    }
}
