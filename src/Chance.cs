/*
 * Handles the choice to keep playing after watching a rewarded video. Cancel, or an ad that cannot
 * be shown, hides the resume panel and shows the finish panel. Ok subscribes to the video-done
 * event before starting the video. A completed view raises both PointDetection score limits by 2
 * and resumes play from the serving side.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Chance : MonoBehaviour {
    public GameObject resumeAdPanel, finishPanel, left, right;
    private PointDetection leftPointDetection, rightPointDetection;

    // Use this for initialization
    void Start ()
    {
        leftPointDetection = left.GetComponent<PointDetection>();
        rightPointDetection = right.GetComponent<PointDetection>();
    }

    public void cancel()
    {
        resumeAdPanel.transform.localScale = Vector3.zero;
        finishPanel.transform.localScale = Vector3.one;
    }

    public void ok()
    {
        if (Ads_Script.current.canShowRewardedVideoAd())
        {
            // Subscribes before showing the video so the handler is already attached when the
            // result is reported.
            GoogleMobileAdsDemoScript.VideoDone += GoogleMobileAdsDemoScript_VideoDone;
            Ads_Script.current.ShowUnityRewardedVideo();
        }
        else
        {
            resumeAdPanel.transform.localScale = Vector3.zero;
            finishPanel.transform.localScale = Vector3.one;
        }
    }

    private void GoogleMobileAdsDemoScript_VideoDone(bool status)
    {
        if (status)
        {
            Debug.LogError("User has seen the complete Ads");
            leftPointDetection.scoreLimit += 2;
            rightPointDetection.scoreLimit += 2;
            if (PointDetection.leftPlayerServe)
                leftPointDetection.moveTowardsNextPoint();
            else
                rightPointDetection.moveTowardsNextPoint();
            resumeAdPanel.transform.localScale = Vector3.zero;
        }
        else
        {
            Debug.LogError("User has not seen the complete Ads");
            resumeAdPanel.transform.localScale = Vector3.zero;
            finishPanel.transform.localScale = Vector3.one;
        }
        // Unsubscribes after every result so repeated ok presses never stack handlers and award
        // the bonus twice.
        GoogleMobileAdsDemoScript.VideoDone -= GoogleMobileAdsDemoScript_VideoDone;
    }
}
