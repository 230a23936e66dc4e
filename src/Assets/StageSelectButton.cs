/*
 * Makes a stage icon clickable. Start ensures a Button exists and routes its click to
 * StageLibrary.SkipTo with the index set by SetID, and StageIcons supplies both the index and the
 * library.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageSelectButton : MonoBehaviour
{
	// Requires Button component
	// ...which will be added for you on Start!

	private Button myButton;

	void Start()
	{
        if (gameObject.GetComponent<Button>() == null)
        {
            gameObject.AddComponent<Button>();
        }
        myButton = gameObject.GetComponent<Button>();
		// With no transition, pressing leaves the color set by StageIcons unchanged.
		myButton.transition = Selectable.Transition.None;
		myButton.onClick.AddListener(() => {Click();});
		
	}

    private StageLibrary sl;

    public void SetLibrary(StageLibrary lib)
    {
        sl = lib;
    }

    private int myID = 0;

    public void SetID(int wantedID)
    {
        myID = wantedID;
    }

    private void Click ()
    {
        if (sl != null)
        {
            sl.SkipTo(myID); // launches the game
        }
	}
}
