/*
 * Rescales the main camera once at start by reference aspect divided by screen aspect, so a 16:9
 * reference on a 4:3 screen scales size by about 1.33.
 */
using UnityEngine;

public class PixelPerfectCamera : MonoBehaviour
{
    public float refWidth;
    public float refHieght;

    float refRatio;
    float currRatio;
    float ratio;


    void Start()
    {
        refRatio = refWidth / refHieght;
        currRatio = (float)Screen.width / Screen.height;
        // A wider screen gives a ratio below 1 and shrinks the view.
        ratio =refRatio / currRatio;

        if (Camera.main.orthographic)
        {
            Camera.main.orthographicSize *= ratio;
        }
        else
        {
            Camera.main.fieldOfView *= ratio;

        }
    }
}
