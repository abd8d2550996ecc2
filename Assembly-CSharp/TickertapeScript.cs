/*
 * Scrolls headlines across the screen one at a time. Each headline is a spawned text object that
 * moves linearly from start to end over speed seconds. After timer seconds it is destroyed and the
 * next headline replaces it, wrapping to the first after the last.
 */
using UnityEngine;

[System.Serializable]
public class TickertapeScript : MonoBehaviour
{

    public GameObject textPrefab;
    public Transform start;
    public Transform end;
    public float speed;

    public float timer;
    float fTimer;

    public string[] capitalistHeadlines;
    public string[] communistHeadlines;
    public string[] headlines;

    int headlineCount;

    GameObject currentText;

    // Use this for initialization
    public virtual void Start()
    {
        // Works on a copy, so later changes to the headlines array leave the capitalist source
        // array untouched.
        headlines = (string[])capitalistHeadlines.Clone();
        SpawnText(start, end);
    }

    // Update is called once per frame
    public virtual void Update()
    {
        if (fTimer <= 0)
        {
            Destroy(currentText);
            SpawnText(start, end);
        }
        else
            fTimer -= Time.deltaTime;
    }

    public virtual void SpawnText(Transform start, Transform end)
    {
        GameObject temp = Instantiate(textPrefab, start.position, start.rotation) as GameObject;

        iTween.MoveTo(temp, iTween.Hash("position", end, "time", speed, "easeType", iTween.EaseType.linear));
        temp.transform.SetParent(transform, true);
        temp.transform.localScale = new Vector3(0.5f, 0.55f, 0.55f);

        fTimer = timer;
        temp.layer = 12;

        currentText = temp;

        temp.GetComponent<TextMesh>().text = headlines[headlineCount];
        headlineCount++;

        // Wraps the index: with three headlines the order runs 0, 1, 2, 0, 1, and so on.
        if (headlineCount >= headlines.Length)
            headlineCount = 0;
    }
}
