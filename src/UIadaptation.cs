/*
 * Compares the screen's aspect ratio with a 1152 by 768 reference and returns factors where the
 * wider side gets 1 and the other is at most 1.
 */
using UnityEngine;

public class UIadaptation
{
    public static Vector2 getXY()
    {
        //NGUI的适应范围
        float ww = 1152;
        float hh = 768;
        // Cross-multiplying compares the ratios without division.
        float w = hh * Screen.width;
        float h = ww * Screen.height;
        if (w.Equals(h))
        {
            return new Vector2(1,1);
        }
        else if (w >= h)
        {
            float x = 1;
            // For 1920x1080, w=1474560 and h=1244160, so y=0.84375.
            float y =  h / w;
            return new Vector2(x,y);
        }
        else
        {
            float y = 1;
            float x =  w / h;
            return new Vector2(x,y);
        }
    }
    //缩放只考虑单个
    public static float getOnly()
    {
        float ww = 1152;
        float hh = 768;
        float w = hh * Screen.width;
        float h = ww * Screen.height;
        // Returns the same ratio as getXY but as a single number.
        if (w >= h)
        {
            return h / w;
        }
        else
        {
            return w / h;
        }
    }
}
