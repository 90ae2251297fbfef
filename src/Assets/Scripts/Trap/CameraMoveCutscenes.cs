using UnityEngine;

public class CameraMoveCutscenes : MonoBehaviour

{
    //Add the speed you want the camera would move.
    //Size of the array has to be the same as the number of cheack points.
    [SerializeField]
    private float[] cameraSpeed;

    //Camera stop points on the map.
    public Transform[] cameraStop;

    private int childCount; //Child object count in the gameobject.
    private float startTime;
    private float journeyLength;

    //Stop position container
    [SerializeField]
    private GameObject checkPointList;

    //Animation curve object
    public AnimationCurve curve;

    private int actualStop = 0;
    private int nextStop = 0;


    // Use this for initialization
    void Start()

    {
        // Stops are taken from the checkPointList children in order, replacing any cameraStop set
        // in the inspector.
        childCount = checkPointList.transform.childCount;

        print (childCount);

        cameraStop = new Transform[childCount];

        for(int j = 0; j < childCount; j++)
        {
            if (checkPointList != null)
            {
                cameraStop [j] = checkPointList.transform.GetChild(j) ;

            }

        }


    }

    // Update is called once per frame
    void Update()

    {
        // Stops after reaching the last stop. With 0 or 1 children the camera never moves.
        if (actualStop >= childCount - 1)
        {
            return;
        }

        // On entering a leg, record its start time and length. nextStop then runs one ahead of
        // actualStop.
        if (nextStop == actualStop)
        {
            startTime = Time.time;
            journeyLength = Vector3.Distance(cameraStop[actualStop].position, cameraStop[actualStop + 1].position);
            nextStop++;
        }
        // Move camera with cameraSpeed factor.
        float distCovered = (Time.time - startTime) * cameraSpeed[actualStop];
        // Fraction of the leg covered: with length 10 and speed 2, it is 0.5 after 2.5 s.
        float fracJourney = distCovered / journeyLength;
        transform.position = Vector3.Lerp(cameraStop[actualStop].position, cameraStop[actualStop+1].position,curve.Evaluate(fracJourney));

        //Move to camera stop with the speed
        if (transform.position == cameraStop[nextStop].position)
        {
            actualStop = actualStop + 1; //Move the array up the tree.

            // Arriving at the last stop completes the level.
            if (actualStop == childCount - 1)
            {
                OnCutSceneEnd();
            }
        }


    }

    public void OnCutSceneEnd()
    {
        LevelInGameManager.Instance.CompleteLevel();

    }
}
