/*
 * Drives four player objects as two pairs by sending them messages (indices 0 and 1 are the left
 * pair, 2 and 3 the right pair), and runs the pause, resume, restart and home buttons. Awake
 * caches the UISound click source and each player's PlayerMovement2D. createLink must be called
 * whenever the player objects are replaced, so the cached components match the new objects. The
 * left AI alternates between leftPlayersMovementAI and stopLeftPlayersAI through Invoke with
 * random delays, and the chain ends once the ball is not on the left side.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Listener : MonoBehaviour {
    public GameObject pausePanel;

    //List of players || 0-> LL, 1-> LR, 2-> RL, 3->RR
    public GameObject[] players;
    /// <summary>
    /// Filled in the same order as players and read for canJump before jump messages are sent.
    /// </summary>
    private PlayerMovement2D[] playerMovementRef;
    private AudioSource click;
    private void Awake()
    {
        try
        {
            click = GameObject.Find("UISound").GetComponent<AudioSource>();
        }
        catch (System.Exception)
        {
         
        }
        // Fixed at four slots, so players must not hold more than four entries or initlization
        // indexes past the end.
        playerMovementRef = new PlayerMovement2D[4];
        initlization();
    }
    // initilization..
    public void initlization()
    {
        for (int index = 0; index < players.Length; index++)
        {
            playerMovementRef[index] = players[index].GetComponent<PlayerMovement2D>();
        }
    }

    // create links..
    public void createLink()
    {
        // GameObject.Find returns only active objects with exactly these names, and returns null
        // when none exists.
        players[0] = GameObject.Find("LL Player");
        players[1] = GameObject.Find("LR Player");
        players[2] = GameObject.Find("RL Player");
        players[3] = GameObject.Find("RR Player");
        initlization();
    }

    //-----------------Left Players--------------------------
    public void leftPlayersMovement()
    {
        players[0].SendMessage("moveHands");
        players[1].SendMessage("moveHands");
        // Both players of the pair jump if either one is grounded, and playerJump then clears
        // canJump on each of them.
        if (playerMovementRef[0].canJump || playerMovementRef[1].canJump)
        {
            players[0].SendMessage("playerJump");
            players[1].SendMessage("playerJump");
        }
    }

    public void stopLeftPlayers()
    {
        players[0].SendMessage("stopMovingHands");
        players[1].SendMessage("stopMovingHands");
    }
    public void leftPlayersMovementAI()
    {
        if (GlobalScript.isBallOnLeftSide)
        {
            players[0].SendMessage("moveHands");
            players[1].SendMessage("moveHands");
            if (playerMovementRef[0].canJump || playerMovementRef[1].canJump)
            {
                players[0].SendMessage("playerJump");
                players[1].SendMessage("playerJump");
            }
            // Invoke calls by method name after a delay of 0.2 to 0.7 seconds, which schedules the
            // release of the hands.
            Invoke("stopLeftPlayersAI", Random.Range(0.2f, 0.7f));
        }
    }

    public void stopLeftPlayersAI()
    {
        players[0].SendMessage("stopMovingHands");
        players[1].SendMessage("stopMovingHands");
        // Schedules the next AI press, so the two methods keep calling each other while the ball
        // stays on the left.
        Invoke("leftPlayersMovementAI", Random.Range(0.2f, 0.7f));
    }

  

      // -------------------Right Players-------------------------

    public void rightPlayersMovement()
    {
        players[2].SendMessage("moveHands");
        players[3].SendMessage("moveHands");
        if (playerMovementRef[2].canJump || playerMovementRef[3].canJump)
        {
            players[2].SendMessage("playerJump");
            players[3].SendMessage("playerJump");
        }
    }

    public void stopRightPlayers()
    {
        players[2].SendMessage("stopMovingHands");
        players[3].SendMessage("stopMovingHands");
    }

    // -------------------Pause Panel-------------------------
    public void pauseGame()
    {
        try
        {
            click.Play();

        }
        catch (System.Exception)
        {
        }
        pausePanel.SetActive(true);
        // A time scale of zero also stops physics and pending Invoke timers until resumeGame sets
        // it back.
        Time.timeScale = 0f;
    }

    public void resumeGame()
    {
        click.Play();
        pausePanel.SetActive(false);
        Time.timeScale = 1f;
    }

    public void restartGame()
    {
        click.Play();
        // Time.timeScale is not reset by loading a scene, so it is restored here; otherwise the
        // reloaded match could start paused or slowed.
        Time.timeScale = 1f;
        // Static fields outlive the scene reload, so scores and the ball-side flag are reset by
        // hand.
        GlobalScript.initlization();
        GlobalScript.rScore =0;
        GlobalScript.bScore =0;
        GlobalScript.isBallOnLeftSide = true;

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Home()
    {
        click.Play();
        SceneManager.LoadScene("Home");
    }
}
