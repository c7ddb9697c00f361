/*
 * Acts as a scoring zone on one side of the court. When "Ball" enters and scoring is unlocked, the
 * first entry after a reset only shows the sprite, and the next entry scores. decideWinner locks
 * scoring, slows time and shows either an end panel or the point banner. The banner's iTween
 * completion calls moveTowardsNextPoint, which rebuilds the players, sets up the serve and relinks
 * Listener.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PointDetection : MonoBehaviour
{

    public Text score;
    public GameObject point;
    public GameObject players;
    public GameObject Listener;
    AudioSource audioSourceObj;
    SpriteRenderer spriteObj;
    /// <summary>
    /// Static, so both zones share it; it decides who serves after the players are rebuilt.
    /// </summary>
    public static bool leftPlayerServe =true;
    Vector3 ballPosition;
    Transform[] playerTransformObj;
    public int scoreLimit =5;

    public GameObject finishPanel;
    public GameObject resumeAdPanel;

    public Text winner;
    void Start()
    {
        audioSourceObj = GetComponent<AudioSource>();
        spriteObj = GetComponent<SpriteRenderer>();
        // Local serve position used when the right side serves.
        ballPosition = new Vector3(3.8f, 4.5f, 0);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name == "Ball" && !GlobalScript.lockPoint)
        {
            if (!GlobalScript.isFirstTime)
            {
                spriteObj.enabled = true;
                GlobalScript.isFirstTime = true;
            }
            else
            {

                // A ball reaching the zone named "Left" scores for red and gives the left side the
                // next serve.
                if (gameObject.name == "Left")
                {
                    leftPlayerServe = true;
                    GlobalScript.rScore++;
                    score.text = GlobalScript.rScore.ToString();
                }
                else
                {
                    leftPlayerServe = false;
                    GlobalScript.bScore++;
                    score.text = GlobalScript.bScore.ToString();
                }
                decideWinner();
            }
        }
    }

    public void decideWinner()
    {
        GlobalScript.lockPoint = true;
        // Equality check: the match ends on the point that brings either score exactly to
        // scoreLimit.
        if (GlobalScript.rScore == scoreLimit || GlobalScript.bScore == scoreLimit)
        { 
            // The else branch covers every case where blue is not strictly ahead of red... that
            // is, where red does not lead, so blue wins it.
            if(GlobalScript.rScore > GlobalScript.bScore)
            {
                Debug.LogError("Red Wins");
                winner.text = "Red Wins";
            }
            else
            {
                Debug.Log("Blue Wins");
                winner.text = "Blue Wins";
            }

            // In other scenes a blue win opens resumeAdPanel instead of the finish panel.
            if (SceneManager.GetActiveScene().name == "Two Player")
            {
                iTween.ScaleTo(finishPanel, Vector3.one, 0.5f);

            }
            else
            {
                if(GlobalScript.rScore < GlobalScript.bScore)
                {
                    iTween.ScaleTo(resumeAdPanel, Vector3.one, 1f);
                }
                else
                {
                    iTween.ScaleTo(finishPanel, Vector3.one, 0.5f);
                }

            }
        }
        else
        {
            audioSourceObj.Play();
            iTween.ScaleTo(point, iTween.Hash("scale", Vector3.one, "time", 1f, "oncompletetarget", gameObject, "oncomplete", "moveTowardsNextPoint"));
            // An even total shows an ad, for example after 1–1 but not after 2–1.
            if ((GlobalScript.rScore + GlobalScript.bScore)%2 ==0)
            {
                Ads_Script.current.ShowFullScreenAd();
            }
        }
        // Applied in both branches, but only the point banner's completion callback restores it to
        // 1.
        Time.timeScale = 0.4f;
    }

    public void moveTowardsNextPoint()
    {
        point.transform.localScale = Vector3.zero;
        disableRedSprite();
        GlobalScript.lockPoint = false;
        GlobalScript.isFirstTime = false;
        Time.timeScale = 1f; 
        // DestroyImmediate removes the old players now, so the Find calls in createLink during
        // this call cannot return them.
        DestroyImmediate(GameObject.Find("players"));
        GameObject p =Instantiate(players);
        p.name = "players";
        decideServe();
        Listener.SendMessage("createLink");
    }

    public void decideServe()
    {
        if (!leftPlayerServe)
        {
            // Only a right-side serve moves the ball; a left serve just marks the ball as on the
            // left.
            GameObject.Find("Ball").transform.localPosition = ballPosition;
        }
        else
        {
            GlobalScript.isBallOnLeftSide = true;
        }
    }

    public void disableRedSprite()
    {
        spriteObj.enabled = false;
    }
}
