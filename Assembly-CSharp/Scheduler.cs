/*
 * Moves this object along the iTween path named "HomeToOffice" at constant speed over ten seconds,
 * starting as soon as the object starts.
 */
using UnityEngine;

[System.Serializable]
public class Scheduler : MonoBehaviour
{

    public Transform[] route;
    public worldManager manager;

    public int currentLocation;

    bool hasStarted;

    // Use this for initialization
    public virtual void Start()
    {
        NextGoal();
    }

    // Update is called once per frame
    public virtual void Update()
    {
    }

    public virtual void NextGoal()
    {
        // The first call has no tween to stop, so it only sets the flag; later calls stop the
        // running move before starting a new one.
        if (hasStarted)
            iTween.Stop(gameObject);
        else
            hasStarted = true;
        

        #region interactions
        //next goal
        iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath("HomeToOffice"), "time", 10, "easeType", iTween.EaseType.linear));
        #endregion
    }
}
