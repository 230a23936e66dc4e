/*
 * Shows one stage prefab at a time for browsing and remembers the choice in PlayerPrefs under
 * "StageIndex". Start, Browse and SkipTo set the index, wrap it into range and run PreSelect.
 * PreSelect shows a black frame, destroys the old stage, creates the new one from stages or
 * stages2 depending on the season, and then hides the frame. While busy is set, further Browse and
 * SkipTo calls are ignored.
 */
using UnityEngine;
using System.Collections;

public class StageLibrary : MonoBehaviour
{

    public GameObject blackFrame;
    public StagePooler[] stages;
    public StagePooler[] stages2;
    [SerializeField]
    GameObject currentStage;
    int index;
    bool busy;
    void Start()
    {
        // GetInt returns 0 when the key has never been saved.
        index = PlayerPrefs.GetInt("StageIndex");
        Debug.Log("CURRENT STAGE IS: "+index);
        ConfirmIndex(0);
        busy = true;
        StartCoroutine(PreSelect());
    }
    public void Browse(int dir)
    {
        if (busy) return;
        busy = true;
        index += dir;
        ConfirmIndex(1);

        SoundManager.Instance.MenuClick();
        StartCoroutine(PreSelect());
    }
    public void SkipTo(int id)
    {
        if (busy) return;
        busy = true;
        index = id;
        ConfirmIndex(0);
        SoundManager.Instance.MenuClick();
        StartCoroutine(PreSelect());
    }
    /// <summary>
    /// Example with 5 stages: with minID 1 (Browse), index 5 wraps to 1 and index 0 wraps to 4, so
    /// browsing never lands on stage 0; Start and SkipTo pass 0 instead.
    /// </summary>
    void ConfirmIndex(int minID)
    {
        if (index >= stages.Length) index = minID;
        else if (index < minID) index = stages.Length - 1;
        PlayerPrefs.SetInt("StageIndex", index);
    }
    void Reset()
    {
        if (currentStage != null)
        {
            // The stage's StagePooler tears down its own content before the reference is dropped
            // and a garbage collection is forced.
            currentStage.GetComponent<StagePooler>().DestroyStage();
            currentStage = null;
            System.GC.Collect();
        }
    }
    IEnumerator PreSelect()
    {
        // Each step runs as a nested coroutine that yields one frame, so the frame shows before
        // the swap and hides after it.
        yield return StartCoroutine(BlackFrame());
        yield return StartCoroutine(Select());
        yield return StartCoroutine(RemoveBlackFrame());

    }
    IEnumerator Select()
    {
        if (currentStage != null) Reset();
        PlayerPrefs.SetInt("StageIndex", index);
        // A seasonID below 1 uses stages; any other season uses stages2 with the same index.
        if (GeneralManager.Instance.seasonID<1) currentStage = Instantiate(stages[index].gameObject, Vector3.zero, Quaternion.identity);
        else currentStage = Instantiate(stages2[index].gameObject, Vector3.zero, Quaternion.identity);
        // busy clears before the black frame is removed, so input is accepted again one frame
        // before the frame disappears.
        busy = false;
        yield return null;
    }
    IEnumerator BlackFrame()
    {
        if (blackFrame != null) blackFrame.SetActive(true);
        yield return null;
    }
    IEnumerator RemoveBlackFrame()
    {
        if (blackFrame != null) blackFrame.SetActive(false);
        yield return null;
    }
}
