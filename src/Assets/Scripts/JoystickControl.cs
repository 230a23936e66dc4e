/*
 * Persistent singleton that tracks whether a gamepad is connected and wraps Unity input manager
 * buttons and axes. Start sets isDisabled, so connected becomes false and the polling coroutine is
 * not started; scripts that check isConnected then skip gamepad input. When connected, Update
 * handles Dash in the main menu and after game over, and the Pause button. The query methods read
 * Input directly and do not check connected themselves.
 */
using UnityEngine;
using System.Collections;

public class JoystickControl : MonoBehaviour
{

    /// <summary>
    /// The first instance to wake claims this; later ones destroy their own GameObject in Awake.
    /// </summary>
    public static JoystickControl Instance = null;

    [SerializeField]
    private bool connected;
    public GameObject notifierPrefab;

    private bool isDisabled;

    /// <summary>
    /// Dead zone: a stick counts as moved only when an axis exceeds 0.05 in magnitude.
    /// </summary>
    private float treshold = 0.05f;
    private Vector2 lStick = Vector2.zero;
    private Vector2 rStick = Vector2.zero;

    public void Awake()
    {

        if (Instance == null)
        {

            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }


        DontDestroyOnLoad(gameObject);
    }

    void Start ()
    {
        isDisabled = true; // MAGIC IN TESTING

        if(isDisabled)
        {
            connected = false;
        }
        else
        {
            StartCoroutine(CheckForControllers());
        }
	}

    /// <summary>
    /// Polls every 1.5 s with no end; the first pad name decides the state, with touches counting
    /// as no gamepad.
    /// </summary>
    IEnumerator CheckForControllers()
    {

        while(true)
        {
            string[] controllers = Input.GetJoystickNames();

            // Connects only when the first name is longer than 3 characters and there are no
            // touches; a name of exactly 3 characters neither connects nor disconnects, keeping
            // the current state.
            if(!connected && controllers.Length > 0 && controllers[0] != null && controllers[0].Length > 3 && Input.touchCount < 1)
            {
                connected = true;

                if (SoundManager.Instance != null)
                {
                    SoundManager.Instance.MenuClick();
                }

                CreateText("GAMEPAD\nCONNECTED");
            }
            else if(connected)
            {
                // Disconnects when no names are listed, the first name is shorter than 3
                // characters, or any touch is present.
                if(controllers.Length == 0 || (controllers[0] != null && controllers[0].Length < 3) || Input.touchCount > 0)
                {
                    connected = false;

                    if (SoundManager.Instance != null)
                    {
                        SoundManager.Instance.PlayerHurt();
                    }

                    CreateText("GAMEPAD\nDISCONNECTED");
                }
            }

            yield return new WaitForSeconds(1.5f);
        }
    }

	void Update ()
    {

        // All menu handling below needs a connected gamepad.
        if(!connected) { return; }
        
        
        if (Input.GetButtonDown("Dash"))
        {

            // In the main menu Dash goes to the tutorial stage (StageIndex 0 saved, straight to
            // "game") until the tutorial is done, and to "select" after that.
            if(GeneralManager.Instance.menuPhase == MenuPhase.Main)
            {
                if (SoundManager.Instance != null)
                {
                    SoundManager.Instance.MenuClick();
                    SoundManager.Instance.PlayAmbient(false);
                }

                if (!GeneralManager.Instance.isTutorialDone())
                {
                    PlayerPrefs.SetInt("StageIndex", 0);
                    GeneralManager.Instance.GoTo("game");
                }
                else { 
                    GeneralManager.Instance.GoTo("select"); }
            }
            else if(GeneralManager.Instance.menuPhase == MenuPhase.Game && GameManager.Instance.isGameOver())
            {
                // During a game Dash acts only after game over, as a retry.
                GeneralManager.Instance.Retry();
            }
        }

        if(Input.GetButtonDown ("Pause"))
        {

            // Accepted in both Game and Paused phases, so one button both pauses and resumes.
            if (GeneralManager.Instance.menuPhase == MenuPhase.Game || GeneralManager.Instance.menuPhase == MenuPhase.Paused)
            {
                if (GameManager.Instance != null)
                {
                    GameManager.Instance.PauseToggle();
                }
            }

        }

    }


    /// <summary>
    /// The Pressed and was-Pressed queries use GetButtonDown and are true only on the frame the
    /// button goes down; the is-Pressed trigger and bumper queries use GetButton and stay true
    /// while held.
    /// </summary>
    public bool DashPressed()
    {
        return Input.GetButtonDown("Dash");
    }

    public bool Powerup1Pressed()
    {
        return Input.GetButtonDown("Powerup1");
    }

    public bool Powerup2Pressed()
    {
        return Input.GetButtonDown("Powerup2");
    }

    public bool Powerup3Pressed()
    {
        return Input.GetButtonDown("Powerup3");
    }

    public bool isLeftStickPressed()
    {
        // True when either axis of the left stick is past the 0.05 dead zone.
        return (Mathf.Abs(Input.GetAxis("LeftStickHorizontal")) > treshold || Mathf.Abs(Input.GetAxis("LeftStickVertical")) > treshold);
    }

    public bool isRightStickPressed()
    {
        return (Mathf.Abs(Input.GetAxis("RightStickHorizontal")) > treshold || Mathf.Abs(Input.GetAxis("RightStickVertical")) > treshold);
    }

    public bool isLeftTriggerPressed()
    {
        return Input.GetButton("L2");
    }

    public bool isRightTriggerPressed()
    {
        return Input.GetButton("R2");
    }

    public bool isLeftBumperPressed()
    {
        return Input.GetButton("L1");
    }

    public bool isRightBumperPressed()
    {
        return Input.GetButton("R1");
    }

    public bool wasDPadUpPressed()
    {
        return Input.GetButtonDown("DPadUp");
    }

    public bool wasDPadDownPressed()
    {
        return Input.GetButtonDown("DPadDown");
    }

    public bool wasDPadLeftPressed()
    {
        return Input.GetButtonDown("DPadLeft");
    }

    public bool wasDPadRightPressed()
    {
        return Input.GetButtonDown("DPadRight");
    }

    public bool wasLeftTriggerPressed()
    {
        return Input.GetButtonDown("L2");
    }

    public bool wasRightTriggerPressed()
    {
        return Input.GetButtonDown("R2");
    }

    public bool wasLeftBumperPressed()
    {
        return Input.GetButtonDown("L1");
    }

    public bool wasRightBumperPressed()
    {
        return Input.GetButtonDown("R1");
    }

    public bool isConnected()
    {
        return connected;
    }

    /// <summary>
    /// Reuses a field instead of a new vector; since Vector2 is a struct, the caller gets a copy.
    /// </summary>
    public Vector2 getLeftStick()
    {
        
        lStick.x = Input.GetAxis("LeftStickHorizontal");
        lStick.y = Input.GetAxis("LeftStickVertical");

        return lStick;
    }

    public Vector2 getRightStick()
    {

        rStick.x = Input.GetAxis("RightStickHorizontal");
        rStick.y = Input.GetAxis("RightStickVertical");

        return rStick;
    }

    /// <summary>
    /// Rotates the stick vector 45 degrees about Y; vertical input stays on y while horizontal
    /// input turns into the x-z plane, e.g. (1, 0, 0) becomes about (0.707, 0, -0.707).
    /// </summary>
    public Vector3 getRightStickDir()
    {
        Vector3 rS = new Vector3(Input.GetAxis("RightStickHorizontal"), Input.GetAxis("RightStickVertical"), 0);
        rS = Quaternion.Euler(0, 45, 0) * rS;

        return rS;
    }

    private void CreateText(string myText)
    {
        // Needs both a notifier prefab and an object named "Canvas"; otherwise nothing is shown.
        if (notifierPrefab && GameObject.Find("Canvas") != null)
        {
            // log-objekti
            GameObject effectObject = Instantiate(notifierPrefab);

            // tekstiä tänne
            Notifier notifier = effectObject.GetComponent<Notifier>();
            notifier.UpdateTextImage(myText, null);

            RectTransform efTransform = effectObject.GetComponent<RectTransform>();
            efTransform.transform.SetParent(GameObject.Find("Canvas").transform, false);
            efTransform.localScale = Vector3.one;
            effectObject.SetActive(true);


            // The notice removes itself one second after it appears.
            Destroy(effectObject, 1.0f);
        }
    }
}
