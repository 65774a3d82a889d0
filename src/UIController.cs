using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the link counter, end screens, pause and the scene-change fades.
/// </summary>
public class UIController : MonoBehaviour
{
    public TextMeshProUGUI threadLeftText;
    public TextMeshProUGUI loseText;
    public string loseOutOfBoundString;
    public string loseThreadString;
    public int startWarning = 5;
    public CanvasGroup winScreen;
    public CanvasGroup loseScreen;
    public CanvasGroup blackScreen;
    public CanvasGroup pauseScreen;
    private Vector2 scaleVel;

    public Color normalColor = Color.white;
    public Color warningColor = Color.red;
    public Color gameOverColor = Color.black;
    private Vector2 originalScale;
    public Vector2 jiggleTo = Vector3.one;
    public float _animSpeed = 2f;
    private bool _winScreenUp = false;
    private bool _loseScreenUp = false;
    private bool _blackScreenUp = false;
    private bool _pauseUp = false;
    public float _delayBeforeBegin = 3f;
    private bool _restartPending = false;
    private bool _mainMenuPending = false;
    private bool _countdown = false;
    private bool lastLink = false;
    public string mainMenuName = "MainMenu";

    /// <summary>
    /// Static so other scripts can read the pause state; reset in Awake because statics outlive
    /// scene loads.
    /// </summary>
    public static bool _isPaused;

    // Awake is called when the script instance is being loaded
    void Awake()
    {
        if (threadLeftText)
            originalScale = threadLeftText.transform.localScale;
        // Static events; OnDestroy removes these handlers.
        GameController.LinkLeft += LinksUpdate;
        GameController.OutOfWorld += Lose_OutOfBoundsListener;
        GameController.RanOutOfThread += Lose_RanOutOfThread;
        GameController.AllHolesFilled += GameWinEventListener;
        _isPaused = false;

        // Default the starting screen values
        _countdown = true;
        _blackScreenUp = true;
        // The level opens fully black; BlackScreenCountdown fades it out after _delayBeforeBegin.
        blackScreen.alpha = 1f;
    }

    // Update is called once per frame
    void Update()
    {
        if (_countdown)
        {
            BlackScreenCountdown();
        }

        if (_restartPending || _mainMenuPending)
        {
            // Runs every frame until the fade has reached full black, then loads the scene.
            SceneChangePendingUpdate();
        }

        // Handle pause event when pressing P or esc
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P))
        {
            TogglePause();
        }

        JiggleLinkTextUpdate();
        CanvasAnimate();
    }

    // Drops this controller's handlers from the static events, which outlive the scene.
    void OnDestroy()
    {
        GameController.LinkLeft -= LinksUpdate;
        GameController.OutOfWorld -= Lose_OutOfBoundsListener;
        GameController.RanOutOfThread -= Lose_RanOutOfThread;
        GameController.AllHolesFilled -= GameWinEventListener;
    }

    // Toggles whether the game is paused or not
    void TogglePause()
    {
        // Pause and Resume set _isPaused again themselves, so the flip here only chooses which of
        // them to call.
        _isPaused = !_isPaused;

        if (_isPaused)
            Pause();
        else
            Resume();
    }

    public void Pause()
    {
        // Stops scaled time. The fades use unscaled time, so the pause screen still fades in.
        Time.timeScale = 0f;
        _isPaused = true;
        _pauseUp = true;
        pauseScreen.interactable = true;
        pauseScreen.blocksRaycasts = true;
    }

    public void Resume()
    {
        Time.timeScale = 1f;
        _isPaused = false;
        _pauseUp = false;
        pauseScreen.interactable = false;
        pauseScreen.blocksRaycasts = false;
    }

    // Handles fading to black when changing scenes
    void SceneChangePendingUpdate()
    {
        _blackScreenUp = true;

        if (blackScreen.alpha >= 1f)
        {
            if (_restartPending == true)
            {
                // Resets timeScale before loading, because a restart from pause would otherwise
                // start the new scene frozen.
                Time.timeScale = 1f;
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }
            else if (_mainMenuPending == true)
            {
                Time.timeScale = 1f;
                SceneManager.LoadScene(mainMenuName);
            }
        }
    }

    // Delay the start of the game by _delayBeforeBegin seconds before the game starts and hide the black screen.
    void BlackScreenCountdown()
    {
        if (_delayBeforeBegin > 0f)
        {
            // Uses scaled time, so the countdown halts while paused.
            _delayBeforeBegin -= Time.deltaTime;
        }
        else
        {
            _blackScreenUp = false;
            _countdown = false;
        }
    }

    // Animates the alpha and input availabilty of the different screens
    void CanvasAnimate()
    {
        // The rate is alpha per real second; at the default 2, a full fade takes half a second.
        winScreen.alpha = Mathf.MoveTowards(winScreen.alpha, _winScreenUp ? 1 : 0, _animSpeed * Time.unscaledDeltaTime);
        loseScreen.alpha = Mathf.MoveTowards(loseScreen.alpha, _loseScreenUp ? 1 : 0, _animSpeed * Time.unscaledDeltaTime);
        blackScreen.alpha = Mathf.MoveTowards(blackScreen.alpha, _blackScreenUp ? 1 : 0, _animSpeed * Time.unscaledDeltaTime);
        // The pause screen's input flags are set in Pause and Resume, not here.
        pauseScreen.alpha = Mathf.MoveTowards(pauseScreen.alpha, _pauseUp ? 1 : 0, _animSpeed * Time.unscaledDeltaTime);
        winScreen.blocksRaycasts = _winScreenUp;
        winScreen.interactable = _winScreenUp;
        loseScreen.blocksRaycasts = _loseScreenUp;
        loseScreen.interactable = _loseScreenUp;
        blackScreen.blocksRaycasts = _blackScreenUp;
        blackScreen.interactable = _blackScreenUp;
    }

    // Animates Link Left Text if there is one.
    void JiggleLinkTextUpdate()
    {
        // Springs the scale back to its original size after JiggleLinksText pops it to jiggleTo.
        // Uses scaled time, so it freezes while paused.
        if (threadLeftText)
            threadLeftText.transform.localScale = Mathfx.VectorSpring(threadLeftText.transform.localScale, ref scaleVel, originalScale, 0.1f, 20f, Time.deltaTime);
    }

    // Handles end of game event when player wins
    void GameWinEventListener()
    {
        _winScreenUp = true;
    }

    // Handles the end of game event when player goes out of world bounds
    void Lose_OutOfBoundsListener()
    {
        // Once a win is showing, later lose events are ignored.
        if (_winScreenUp == false)
        {
            _loseScreenUp = true;
            loseText.text = loseOutOfBoundString;
        }
    }

    // Handles end of game event for running out of thread
    void Lose_RanOutOfThread()
    {
        if (_winScreenUp == false)
        {
            _loseScreenUp = true;
            loseText.text = loseThreadString;
        }
    }

    // Assocaite attached to REPLAY button
    public void RestartLevel()
    {
        _restartPending = true;
    }

    // Associate attached to MAIN MENU button
    public void MainMenu()
    {
        _mainMenuPending = true;
    }

    // Jiggles the text scale
    void JiggleLinksText()
    {
        threadLeftText.transform.localScale = jiggleTo;
    }

    // Updates the link text and colour
    void LinksUpdate(int linkLeft)
    {
        if (threadLeftText)
        {
            // Over startWarning shows the normal colour, 1 to startWarning the warning colour, 0 the
            // last-link message, and below 0 game over.
            if (linkLeft > startWarning)
            {
                threadLeftText.text = linkLeft.ToString() + " Links left";
                threadLeftText.color = normalColor;
                JiggleLinksText();
                lastLink = false;
            }
            else if (linkLeft > 0 && linkLeft <= startWarning)
            {
                threadLeftText.text = linkLeft.ToString() + " Links left";
                threadLeftText.color = warningColor;
                JiggleLinksText();
                lastLink = false;
            }
            else if (linkLeft == 0)
            {
                threadLeftText.text = "Last Link Left!";
                threadLeftText.color = warningColor;
                JiggleLinksText();
                lastLink = true;
            }
            else if (linkLeft < 0)
            {
                threadLeftText.text = "Game Over";
                threadLeftText.color = gameOverColor;
                JiggleLinksText();
                lastLink = false;
            }
        }
    }
}
