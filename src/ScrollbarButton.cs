/*
 * Fades a clipped glow sprite in or out each frame once showGlow or hideGlow picks a direction,
 * changing only its alpha.
 */
using UnityEngine;

public class ScrollbarButton : MonoBehaviour
{
    public tk2dClippedSprite glow;

    Color baseColor;
    Color fullyTransparentColor;

    Revealing glowRevealing;
    enum Revealing
    {
        showing,
        hiding,
        idle
    }
    void Start()
    {
        // Both targets keep the sprite's starting RGB, with alpha forced to 1 or 0.
        baseColor=new Color(glow.color.r,glow.color.g,glow.color.b,1);
        fullyTransparentColor=new Color(glow.color.r,glow.color.g,glow.color.b,0);
        glowRevealing=Revealing.idle;
    }
    void Update()
    {
        if(glowRevealing==Revealing.showing)
        {
            // At 60 fps each frame closes about 12% (7.3/60) of the remaining gap, easing toward
            // the target without exactly reaching it.
            glow.color= Color.Lerp(glow.color,baseColor,7.3f*Time.deltaTime);
        }
        else if(glowRevealing==Revealing.hiding)
        {
            glow.color= Color.Lerp(glow.color,fullyTransparentColor,7.3f*Time.deltaTime);
        }
    }

    // outside call

    public void showGlow()
    {
        glowRevealing=Revealing.showing;
    }
    public void hideGlow()
    {
        glowRevealing=Revealing.hiding;
    }
}
