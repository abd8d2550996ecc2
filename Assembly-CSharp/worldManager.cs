/*
 * Runs the game's timing and progression from Unity's per-frame Update. It steps the factory
 * animations on a fixed interval, sends queued world objects home one at a time with a cooldown,
 * ends the tutorial on a click at stage 4, and shows the completion screen once postCount equals
 * totalCount. AddPost and MinusPost change postCount and then call CheckDetail, which sets scenery
 * details, ticker headlines, office workers and the spawn timer by how far postCount has got
 * toward totalCount. Menu buttons lead from the title screen to the tutorial prompt and then into
 * play, with or without the tutorial stages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;

[System.Serializable]
public class worldManager : MonoBehaviour {

    public float animationTime;
    float animationTimer;
    public List<FactoryAnimation> animations;

    public NodeManager[] nodes;

    public Transform nodeHighlightPos;

    public GUIManager guiManager;
    public bool inMenu = false;

    public float revertTimer = 0;
	public float fRevertTimer = 0;

    public Camera cam;

    public List<WorldObject> revertQueue;

    public int totalCount;
    public int postCount;

    public GameObject[] details;

    public GameObject titleScreen;
    public GameObject tutorialPrompt;
    public BlurOptimized camBlur;
    public GameObject raycastBlock;
    public GameObject tutorialScreen;

    public int tutorialStage = 1;
    public GameObject[] tutorialObjects;
    public GameObject tutorial4Alt;
    public bool inTutorial = false;

    public bool complete = false;
    public GameObject completeBackground;

    void Start () {
        animationTimer = 0;

        //Shuffle details
        for (int i = details.Length - 1; i > 0; i--) {
            // This is a Fisher-Yates shuffle: the integer Random.Range excludes its maximum, so r
            // falls in 0..i, and details are revealed in a random order on each run.
            int r = Random.Range(0, i + 1);
            GameObject tmp = details[i];
            details[i] = details[r];
            details[r] = tmp;
        }
    }

    void Update () {
        // When the timer reaches zero, every animation that is not stopped switches at once and
        // the timer restarts. If animationTime is zero or less, they switch every frame.
        if (animationTimer <= 0)
        {
            foreach(FactoryAnimation a in animations)
            {
                if (!a.isStopped)
                {
                    a.Switch();
                }
            }
            animationTimer = animationTime;
        }
        else
        {
            animationTimer -= Time.deltaTime;
        }

        if (revertQueue.Count > 0) {
            // Only the head of the queue is reverted, with at least 2 seconds between revert
            // starts. The timer counts down only while the queue is non-empty, so an object queued
            // after the queue empties waits the full 2 seconds.
            if (fRevertTimer <= 0) {
                fRevertTimer = 2f;								//cool down
                StartCoroutine(revertQueue[0].Revert());		//send object home
                revertQueue.RemoveAt(0);						//dequeue into 'ether'
            } else {
				if (!Input.GetMouseButton(1))	//count down only while the right mouse button is not held
					fRevertTimer -= Time.deltaTime;
			}
        }

        if (inTutorial && tutorialStage == 4) {
            // GetMouseButtonDown is true only on the frame of the press. TutorialEnd sets
            // inTutorial false before its first yield, so one click starts it only once.
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) {
                StartCoroutine(TutorialEnd());
            }
        }

        // The complete flag makes the background and the white flash fire a single time.
        if (!complete && postCount == totalCount) {
            complete = true;
            completeBackground.SetActive(true);
            guiManager.FlashWhite();
        }
	}

    public void AddPost () {
        postCount ++;
        CheckDetail();
    }

    public void MinusPost () {
        postCount --;
        CheckDetail();
    }

    public void CheckDetail () {
        for (int i = 0; i < details.Length; i++) {
            // This uses integer division. For example, with totalCount 20 and 3 details the step
            // is 6, so details switch on at 6, 12 and 18 posts. An empty details array skips the
            // loop.
            if (postCount >= totalCount/details.Length * (i+1))
                details[i].SetActive(true);
            else
                details[i].SetActive(false);
        }
        //tickertape
        if (postCount <= totalCount * 0.25f) {
            ticker.headlines[0] = ticker.capitalistHeadlines[0];
            ticker.headlines[1] = ticker.capitalistHeadlines[1];
            ticker.headlines[2] = ticker.capitalistHeadlines[2];
        }
        // The checks run in order and later blocks overwrite earlier ones. With totalCount 100 and
        // postCount 60, headlines 0 and 1 end up communist; at 80, all three do.
        if (postCount > totalCount * 0.25f) {
            ticker.headlines[0] = ticker.communistHeadlines[0];
            ticker.headlines[1] = ticker.capitalistHeadlines[1];
            ticker.headlines[2] = ticker.capitalistHeadlines[2];        
        }
        //precarity spawns half way
        if (postCount > totalCount/2){
            // The spawn timer is 2.5, then 3.5 above half, then 5 above three-quarters. Above
            // three-quarters the first four office workers are hidden, so officeWorkers needs at
            // least four entries.
            precaritySpawn.timer = 3.5f;
            foreach(GameObject g in officeWorkers)
                g.SetActive(true);
            officeWorkers [0].SetActive (false);
            officeWorkers [1].SetActive (false);
            ticker.headlines[0] = ticker.communistHeadlines[0];
            ticker.headlines[1] = ticker.communistHeadlines[1];
            ticker.headlines[2] = ticker.capitalistHeadlines[2];
        }
        if (postCount > totalCount * 0.75f) {
            precaritySpawn.timer = 5;
            officeWorkers [0].SetActive (false);
            officeWorkers [1].SetActive (false);
            officeWorkers [2].SetActive (false);
            officeWorkers [3].SetActive (false);
            ticker.headlines [0] = ticker.communistHeadlines [0];
            ticker.headlines [1] = ticker.communistHeadlines [1];
            ticker.headlines [2] = ticker.communistHeadlines [2];
        }
        if (postCount <= totalCount/2){
            // totalCount/2 is floored, so 7 gives 3. This block reactivates every worker, so a
            // MinusPost that drops back to half or below restores them.
            precaritySpawn.timer = 2.5f;
            foreach(GameObject g in officeWorkers)
                g.SetActive(true);
        }
    }

    public void StartButton () {
        titleScreen.SetActive(false);
        tutorialPrompt.SetActive(true);
    }

    public void Exit () {
        Application.Quit ();
    }

    public void BeginWithTutorial () {
        // This reuses the plain game start, then adds the tutorial screen on top.
        BeginWithoutTutorial();
        tutorialScreen.SetActive(true);
        inTutorial = true;
    }

    public void Tutorial2 () {
        foreach (GameObject g in tutorialObjects) {
            g.SetActive(false);
        }
        // Each stage hides all tutorial objects, then shows only its own one, so tutorialObjects
        // needs the index used.
        tutorialObjects[1].SetActive(true);
        tutorialStage = 2;
        tutorialObjects[1].GetComponent<TutorialFlash>().Flash();
    }

    public void Tutorial3 () {
        foreach (GameObject g in tutorialObjects) {
            g.SetActive(false);
        }
        tutorialObjects[2].SetActive(true);
        tutorialStage = 3;
        tutorialObjects[2].GetComponent<TutorialFlash>().Flash();
    }

    /// <summary>
    /// wasSwitch selects the alternate stage 4 prompt instead of tutorialObjects[3].
    /// </summary>
    public void Tutorial4 (bool wasSwitch) {
        foreach (GameObject g in tutorialObjects) {
            g.SetActive(false);
        }
        if (!wasSwitch) {
            tutorialObjects[3].SetActive(true);
            tutorialObjects[3].GetComponent<TutorialFlash>().Flash();
        } else {
            tutorial4Alt.SetActive(true);
            tutorial4Alt.GetComponent<TutorialFlash>().Flash();
        }
        tutorialStage = 4;
    }

    public IEnumerator TutorialEnd () {
        TutorialFlash t;
        // Both stage 4 prompts are flashed and hidden, because either one may be showing. The
        // screen itself closes after 2 seconds.
        t = tutorialObjects[3].GetComponent<TutorialFlash>();
        if (t != null) {
            t.Flash();
            t.hideObject.SetActive(false);
        }
        t = tutorial4Alt.GetComponent<TutorialFlash>();
        if (t != null) {
            t.Flash();
            t.hideObject.SetActive(false);
        }
        inTutorial = false;
        yield return new WaitForSeconds(2);
        tutorialScreen.SetActive(false);
    }

    public void BeginWithoutTutorial () {
        tutorialPrompt.SetActive(false);
        raycastBlock.SetActive(false);
        // Turning off the blur and the raycast blocker makes the scene clear and clickable.
        camBlur.enabled = false;
        tickertapeCam.SetActive(true);
    }

    public ProductionLineConveyer precaritySpawn;
    public GameObject[] officeWorkers;
    public TickertapeScript ticker;
    public GameObject tickertapeCam;
    public GlowLight glowLight;
}
