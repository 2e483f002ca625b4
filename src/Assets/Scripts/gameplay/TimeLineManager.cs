/*
 * Plays this object's audio and runs a fixed hit schedule against its playback time. Start builds
 * the schedule, places one marker per hit on a timeline sprite and puts a cursor at this object's
 * origin; each frame the timeline slides left in step with the audio time. A due hit starts a
 * coroutine that opens an Interaction and registers it with GameManager, so weapon contacts during
 * the window feed the wak bar. The coroutine tints the camera red for the hit's duration, then
 * closes the interaction. When the audio stops, GameManager.victory runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TimeLineManager : MonoBehaviour
{
    AudioSource audioSrc;
    float totalTime;
    float currentTime;
    /// <summary>
    /// Index of the first hit not yet started. It only moves forward, so hitTimes must stay in
    /// ascending time order.
    /// </summary>
    int nextHitIndex;
    public List<InteractionHit> hitTimes;
    public GameObject hitTimePrefab;
    public GameObject cursorPrefab;
    public GameObject timeline;
    GameObject cursor;
    Vector3 timelineSize;


    // Use this for initialization
    void Start()
    {
        // Times are seconds on audioSrc.time. Every entry uses the two-argument constructor, so
        // each carries value 1 and a 0.5 s window.
        hitTimes = new List<InteractionHit>();
        hitTimes.Add(new InteractionHit(9.355f, 0.5f));
        hitTimes.Add(new InteractionHit(21.283f, 0.5f));
        hitTimes.Add(new InteractionHit(31.986f, 0.5f));
        hitTimes.Add(new InteractionHit(42.300f, 0.5f));
        hitTimes.Add(new InteractionHit(42.600f, 0.5f));
        hitTimes.Add(new InteractionHit(44.000f, 0.5f));
        hitTimes.Add(new InteractionHit(45.333f, 0.5f));
        hitTimes.Add(new InteractionHit(46.666f, 0.5f));
        hitTimes.Add(new InteractionHit(48.000f, 0.5f));
        hitTimes.Add(new InteractionHit(49.333f, 0.5f));
        hitTimes.Add(new InteractionHit(50.666f, 0.5f));
        hitTimes.Add(new InteractionHit(52.000f, 0.5f));
        hitTimes.Add(new InteractionHit(53.333f, 0.5f));
        hitTimes.Add(new InteractionHit(54.095f, 0.5f));
        hitTimes.Add(new InteractionHit(54.666f, 0.5f));
        hitTimes.Add(new InteractionHit(55.416f, 0.5f));
        hitTimes.Add(new InteractionHit(56.000f, 0.5f));
        hitTimes.Add(new InteractionHit(58.666f, 0.5f));
        hitTimes.Add(new InteractionHit(60.000f, 0.5f));
        hitTimes.Add(new InteractionHit(61.333f, 0.5f));
        hitTimes.Add(new InteractionHit(62.000f, 0.5f));
        hitTimes.Add(new InteractionHit(62.666f, 0.5f));
        hitTimes.Add(new InteractionHit(63.333f, 0.5f));
        hitTimes.Add(new InteractionHit(65.333f, 0.5f));
        hitTimes.Add(new InteractionHit(66.666f, 0.5f));
        hitTimes.Add(new InteractionHit(67.333f, 0.5f));
        hitTimes.Add(new InteractionHit(68.000f, 0.5f));
        hitTimes.Add(new InteractionHit(68.333f, 0.5f));
        hitTimes.Add(new InteractionHit(68.666f, 0.5f));
        hitTimes.Add(new InteractionHit(69.000f, 0.5f));
        hitTimes.Add(new InteractionHit(69.333f, 0.5f));
        hitTimes.Add(new InteractionHit(72.000f, 0.5f));
        hitTimes.Add(new InteractionHit(74.666f, 0.5f));
        hitTimes.Add(new InteractionHit(77.333f, 0.5f));
        hitTimes.Add(new InteractionHit(80.000f, 0.5f));
        hitTimes.Add(new InteractionHit(82.666f, 0.5f));
        hitTimes.Add(new InteractionHit(85.333f, 0.5f));
        hitTimes.Add(new InteractionHit(88.000f, 0.5f));
        hitTimes.Add(new InteractionHit(89.333f, 0.5f));
        hitTimes.Add(new InteractionHit(90.000f, 0.5f));
        hitTimes.Add(new InteractionHit(90.333f, 0.5f));
        hitTimes.Add(new InteractionHit(90.666f, 0.5f));
        hitTimes.Add(new InteractionHit(92.000f, 0.5f));
        hitTimes.Add(new InteractionHit(93.333f, 0.5f));
        hitTimes.Add(new InteractionHit(94.666f, 0.5f));
        hitTimes.Add(new InteractionHit(96.000f, 0.5f));
        hitTimes.Add(new InteractionHit(97.333f, 0.5f));
        hitTimes.Add(new InteractionHit(98.666f, 0.5f));
        hitTimes.Add(new InteractionHit(100.000f, 0.5f));
        hitTimes.Add(new InteractionHit(101.333f, 0.5f));
        hitTimes.Add(new InteractionHit(103.500f, 0.5f));
        hitTimes.Add(new InteractionHit(104.000f, 0.5f));
        hitTimes.Add(new InteractionHit(106.166f, 0.5f));
        hitTimes.Add(new InteractionHit(106.666f, 0.5f));
        hitTimes.Add(new InteractionHit(108.833f, 0.5f));
        hitTimes.Add(new InteractionHit(109.333f, 0.5f));
        hitTimes.Add(new InteractionHit(110.166f, 0.5f));
        hitTimes.Add(new InteractionHit(110.666f, 0.5f));
        hitTimes.Add(new InteractionHit(111.500f, 0.5f));
        hitTimes.Add(new InteractionHit(112.000f, 0.5f));
        hitTimes.Add(new InteractionHit(112.833f, 0.5f));
        hitTimes.Add(new InteractionHit(113.333f, 0.5f));
        hitTimes.Add(new InteractionHit(114.166f, 0.5f));
        hitTimes.Add(new InteractionHit(114.666f, 0.5f));

        audioSrc = GetComponent<AudioSource>();
        // Playback starts here, before the first Update, so isFinish sees isPlaying true until the
        // clip ends.
        audioSrc.Play();
        nextHitIndex = 0;
        // Width of the child sprite in world units; the whole clip length is mapped onto this
        // width.
        timelineSize = timeline.transform.FindChild("timeline_sprite").GetComponent<SpriteRenderer>().bounds.size;
        cursor = (GameObject)Instantiate(cursorPrefab, new Vector3(0, timeline.transform.localPosition.y, 0), Quaternion.identity);
        cursor.transform.parent = transform;
        // The cursor sits at this object's origin and stays there while the timeline moves.
        cursor.transform.localPosition = new Vector3(0, 0, 0);
        // Markers are placed in the timeline's local space, so moving the timeline afterwards
        // carries them along.
        instantiateInteractionHit(hitTimes);
        // Matches what moveTimeline gives at time 0, where the offsets of a time-0 marker would
        // cancel.
        timeline.transform.localPosition = new Vector3(timelineSize.x / 2, 0, 0);

    }

    // Update is called once per frame
    void Update()
    {
        currentTime = audioSrc.time;

        moveTimeline(currentTime);
        // At most one hit starts per frame. If a frame jumps past two due hits, the second starts
        // on the next frame.
        if (nextHitIndex <= hitTimes.Count - 1 && (hitTimes[nextHitIndex].timeLocation <= currentTime))
        {
            // The window runs as a coroutine, so when hits are closer than 0.5 s, as at 42.300 and
            // 42.600, both interactions are registered and open at the same time.
            StartCoroutine(interactionFrame(hitTimes[nextHitIndex]));
            nextHitIndex++;
        }
        isFinish();
    }



    IEnumerator interactionFrame(InteractionHit hit)
    {

        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().backgroundColor = Color.red;

        Interaction interaction = new Interaction();
        interaction.value = hit.value;
        interaction.openInteraction();

        // Registering in GameManager.interactions is what lets OnInteractionDetected validate this
        // window and feed the bar.
        GameObject.Find("GameManager").GetComponent<GameManager>().interactions.Add (interaction);


        yield return new WaitForSeconds(hit.duration);

        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().backgroundColor = Color.white;

        interaction.closeInteraction(hit.value);

    }

    void instantiateInteractionHit(List<InteractionHit> hitTimes)
    {
        foreach (InteractionHit hit in hitTimes)
        {
            GameObject hitTimeInstantiated = (GameObject)Instantiate(hitTimePrefab, new Vector3(0, 0, 0), Quaternion.identity);
            hitTimeInstantiated.transform.parent = timeline.transform;
            // Marker x = time × width / clip length − half width. With width 20 and a 120 s clip,
            // a hit at 30 s gives 5 − 10 = −5.
            hitTimeInstantiated.transform.localPosition = new Vector3((hit.timeLocation * (timelineSize.x / audioSrc.clip.length)) - timelineSize.x / 2, 0, 0);
        }

    }

    void updateCursor(float currentTime)
    {
        timelineSize = timeline.GetComponent<SpriteRenderer>().bounds.size;
        cursor.transform.localPosition = new Vector3(currentTime * (timelineSize.x / audioSrc.clip.length) - timelineSize.x / 2, 0, 0);
    }

    void moveTimeline(float currentTime)
    {
        // Timeline x = half width − time × width / clip length. At 30 s, with the numbers above,
        // 10 − 5 = 5, so the offsets of a marker and the timeline cancel exactly when its hit is
        // due. The timeline runs from +10 at 0 s to −10 at the clip's end.
        timeline.transform.localPosition = new Vector3((timelineSize.x / 2) - (currentTime * (timelineSize.x / audioSrc.clip.length)), 0, 0);
    }

    void isFinish()
    {
        // isPlaying turns false when the clip ends or the source is stopped, and either one counts
        // as victory.
        if (!audioSrc.isPlaying)
        {
            GameObject.Find("GameManager").GetComponent<GameManager>().victory();
        }
    }
}
