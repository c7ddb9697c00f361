/*
 * Runs the home menu. On start it restores normal time, creates the UISound object once per run,
 * finds it by name for click sounds, and scales SelectUI in. Button handlers play the click, then
 * open a link or load a scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Home : MonoBehaviour 
{
    public GameObject SelectUI, UISoundPrefab, GameMusicPrefab;
    private AudioSource click;

	// Use this for initialization
	void Start () 
    {
        Time.timeScale = 1;
        if(!GlobalScript.soundsActive)
        {
            GameObject tSound = Instantiate(UISoundPrefab);
            // This name must match the Find call below, which locates the object whether it was
            // just created or kept from an earlier load.
            tSound.name = "UISound";
            DontDestroyOnLoad(tSound);
            GlobalScript.soundsActive = true;
        }
        // Home depends on GlobalScript.soundsActive and this object staying in sync; if the flag
        // were set without the object, Find would return null.
        click = GameObject.Find("UISound").GetComponent<AudioSource>();
        onPlay();
	}

    public void onRate()
    {
        click.Play();
        Application.OpenURL(GlobalScript.shareLink);
    }

    public void onLike()
    {
        click.Play();
        Application.OpenURL(GlobalScript.likeLink);
    }

    public void onPlay()
    {
        iTween.ScaleTo(SelectUI, new Vector3(0.7f, 0.7f, 0.7f), 0.5f);
    }

    public void on1P()
    {
        click.Play();
        SceneManager.LoadScene("One Player");
    }

    public void on2P()
    {
        click.Play();
        SceneManager.LoadScene("Two Player");
    }

    public void BackToHome()
    {
        // Unlike the other buttons, plays no click before loading.
        SceneManager.LoadScene("GameModeSelection");
    }
}
