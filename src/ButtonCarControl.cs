/*
 * Turns button states into smooth analog steering and throttle values and fits the control UI to
 * the screen. Start scales SizeScaleObject by the smaller of the width/1280 and height/720 ratios
 * and sets each SizeMaxObjects entry's scale to the screen size. Each frame, Update moves Vertical
 * and Horizont toward AxisY and AxisX and clamps both to [-1, 1]. Axis values other than -1, 0 or
 * 1 leave the outputs unchanged.
 */
using UnityEngine;

public class ButtonCarControl : MonoBehaviour
{
    public float Vertical;
    public float Horizont;
    public int AxisX;
    public int AxisY;
    public RectTransform[] SizeMaxObjects;
    public RectTransform SizeScaleObject;

    public float baseX = 1280;
    public float baseY = 720;

    public void Start()
    {
        float _proportionX = (1 / baseX) * Screen.width;
        float _proportionY = (1 / baseY) * Screen.height;

        // Scaling by the smaller ratio keeps the aspect ratio. For example, 2560x1080 gives 2.0
        // and 1.5, so 1.5 is used.
        if(_proportionX < _proportionY)
        {
            SizeScaleObject.localScale = new Vector2(_proportionX, _proportionX);
        }
        else
        {
            SizeScaleObject.localScale = new Vector2(_proportionY, _proportionY);
        }

        for(int i = 0; i < SizeMaxObjects.Length; i++)
        {
            SizeMaxObjects[i].localScale = new Vector2(Screen.width, Screen.height);
        }
    }

    // Update is called once per frame
    public void Update()
    {
        // Steps are per frame and not scaled by time, so going from 0 to full deflection takes
        // about ten frames.
        if (AxisY == 1)
        {
            Vertical += 0.1f;
        }
        if(AxisY == -1)
        {
            Vertical -= 0.1f;
        }
        if(AxisY == 0)
        {
            if (Vertical > 0f)
            {
                Vertical -= 0.1f;
            }
            if(Vertical < 0f)
            {
                Vertical += 0.1f;
            }
            // The snap is needed because the two independent steps can leave a small residue. For
            // example, 0.05 becomes -0.05, then 0.05 again, and only this check sets it to 0.
            if(Vertical > -0.1f && Vertical < 0.1f)
            {
                Vertical = 0f;
            }
        }

        if (AxisX == 1)
        {
            Horizont += 0.1f;
        }
        if (AxisX == -1)
        {
            Horizont -= 0.1f;
        }
        if (AxisX == 0)
        {
            if (Horizont > 0f)
            {
                Horizont -= 0.1f;
            }
            if (Horizont < 0f)
            {
                Horizont += 0.1f;
            }
            if (Horizont > -0.1f && Horizont < 0.1f)
            {
                Horizont = 0f;
            }
        }

        Vertical = Mathf.Clamp(Vertical, -1f, 1f);
        Horizont = Mathf.Clamp(Horizont, -1f, 1f);
    }
}
