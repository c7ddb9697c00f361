/*
 * Holds static state shared across scenes: ad unit IDs, store and social links, scores, and flags
 * for sound, movement and point locking. Start resets both scores and the ball side, and builds
 * the share link from the app's bundle identifier.
 */
using UnityEngine;
using UnityEngine.Advertisements;

using System;

public class GlobalScript : MonoBehaviour {

    public static string bannerID1 = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX", bannerID2 = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
    public static string interstitialID = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY";
    public static string videoID = String.Empty;
    public static int removeAds;
    public static bool moveUpward;
    public static bool isFirstTime;
    public static int rScore, bScore;
    public static bool lockPoint;
    public static string shareLink, likeLink;
    /// <summary>
    /// Set by Home once the persistent UI sound object exists, and never reset here, so the object
    /// is created only once.
    /// </summary>
    public static bool soundsActive;
    public static bool isBallOnLeftSide;

    // Use this for initialization
    void Start ()
    {
        isBallOnLeftSide = true;
        shareLink = "https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier;
        likeLink = "https://www.facebook.com/example-studio/";
        rScore = 0;
        bScore = 0;
        initlization();
	}

  
    /// <summary>
    /// Resets only the movement and point-lock flags, leaving scores untouched; being static, it
    /// can be called without an instance.
    /// </summary>
    public static void initlization()
    {
        moveUpward = false;
        isFirstTime = false;

        lockPoint = false;
    }
}
