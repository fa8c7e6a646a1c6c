/*
 * Makes this camera follow a target and feeds its position to both shaders and a ChucK
 * sub-instance. Awake publishes the render texture and camera size to shaders, and Start launches
 * the ChucK file and attaches the float syncers that Update reads. Each frame the target's x and z
 * are remapped from start..end into 0..1 and sent to ChucK, and a point is recorded whenever the
 * synced "rec" value reaches a new whole number. Pressing 1 toggles a ghost container that then
 * steps through those recorded points, and R toggles a timer.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 
/// The class is used to update position to give main camera's view effects
/// of shader interaction.
/// 
/// </summary>

public class SetInteractiveShaderEffects : MonoBehaviour {

    public float[,] history = new float[1000, 2];

    public GameObject duplicates;
    public GameObject cloneContainer;

    private float clock;
    List<float> path = new List<float>();
    List<float> pathz = new List<float>();

    /// <summary>
    /// World range mapped to 0..1; with -25..25, x = 0 becomes 0.5 and x = 25 becomes 1.
    /// </summary>
    public float start = -25f;
    public float end = 25f;

    private float targetx;
    private float targety;
    private float targetz;

    /// <summary>
    /// Last "rec" value that stored a point, so each whole value adds at most one; -1 lets a first
    /// value of 0 count.
    /// </summary>
    float cur = -1f;
    /// <summary>
    /// Same guard for ghost steps, separate so recording and playback advance independently.
    /// </summary>
    float cur_move = -1f;

    private int type;

    private ChuckFloatSyncer ck_rec;
    private ChuckFloatSyncer m_ckPlayheadPos;

    void Start () {
        // Clones stay hidden until playback is toggled on.
        cloneContainer.active = false;
        GetComponent<ChuckSubInstance>().RunFile("Snow_GranularSyn.ck", true);
        targetx = target.transform.position.x;
        targetz = target.transform.position.z;
        CreateDuplicate(5);
        ck_rec = gameObject.AddComponent<ChuckFloatSyncer>();
        // Update reads ck_rec every frame, so this syncer must exist before the first Update.
        ck_rec.SyncFloat(gameObject.GetComponent<ChuckSubInstance>(), "rec");

        m_ckPlayheadPos = gameObject.AddComponent<ChuckFloatSyncer>();
        m_ckPlayheadPos.SyncFloat(gameObject.GetComponent<ChuckSubInstance>(), "playheadPos");
    }

    [SerializeField]
    RenderTexture rt;
    [SerializeField]
    Transform target;
    int i = 0;
    float totalTime;
    float timer;
    bool on = false;
    bool pressed = false;
    bool move = false;
    int ghostIndex;

    private void Awake()
    {
        // Shaders map world positions into this texture using the camera's orthographic size.
        Shader.SetGlobalTexture("_GlobalEffectRT", rt);
        Shader.SetGlobalFloat("_OrthographicCamSize", GetComponent<Camera>().orthographicSize);
    }

    void Update () {
        

        targetx = target.transform.position.x;
        targetz = target.transform.position.z;
        targety = target.transform.position.y;

        // Camera keeps its own height and only tracks x and z.
        transform.position = new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z);
        Shader.SetGlobalVector("_Position", transform.position);

        // Remap position to 0~1
        float x = Mathf.InverseLerp(start, end, targetx);
        float z = Mathf.InverseLerp(start, end, targetz);

        float cf = ck_rec.GetCurrentValue();

        // Example: with cur at 2, rec 3.0 adds a point, 3.5 is skipped, and 3.0 again is skipped.
        if (targety <= 2 && targety >= 1 && cf % 1 == 0 && cur != cf)
        {
            path.Add(targetx);
            pathz.Add(targetz);
            cur = cf;
        }

        int sl = path.Count;

        // send to Chuck
        GetComponent<ChuckSubInstance>().SetFloat("x", x);
        GetComponent<ChuckSubInstance>().SetFloat("z", z);
        if (sl > 0)
        {
            // Sends only the latest recorded x, remapped like the live position.
            GetComponent<ChuckSubInstance>().SetFloat("path", Mathf.InverseLerp(start, end, path[sl - 1]));
        }
        GetComponent<ChuckSubInstance>().BroadcastEvent("positionChange");

        // start recording
        if (Input.GetKeyDown(KeyCode.R))
        {
            on = !on;
            // Both start false and flip together, so they stay equal.
            pressed = !pressed;
        }

        if (on) {
            timer += Time.deltaTime;
        }

        if (!pressed && timer > 0) {
            // not recording: keep the elapsed time and reset the timer
            totalTime = timer;
            timer = 0;
        }

        moveGhost(cf);
        clock += Time.deltaTime;

    }

    void moveGhost(float rec) {
        // Needs at least one recorded point, since playback reads path[ghostIndex].
        if (Input.GetKeyDown("1") && path.Count > 0)
        {
            move = !move;
            print(1);
            print(path.Count);
            cloneContainer.active = !cloneContainer.active;
            GetComponent<ChuckSubInstance>().BroadcastEvent("ghost");

        }

        // Advances one point per new whole "rec" value.
        if (move && rec % 1 == 0 && cur_move != rec)
        {
            cloneContainer.transform.position = new Vector3(path[ghostIndex], cloneContainer.transform.position.y, pathz[ghostIndex]);
            GetComponent<ChuckSubInstance>().SetFloat("ghostx", Mathf.InverseLerp(start, end, path[ghostIndex]));
            ghostIndex++;
            cur_move = rec;
            if (ghostIndex >= path.Count) {
                // Holds the ghost on the last point; with three points the index stops at 2, and
                // it resumes if more points are recorded.
                ghostIndex = path.Count - 1;
            }
        }

    }


    void CreateDuplicate(int num)
    {
        for (int i = 0; i < num; i++)
        {
            // Clones form a diagonal: i = 0 at (0, 1, 0), i = 4 at (-16, 1, 16).
            GameObject t = Instantiate(duplicates, new Vector3(-4 * i, 1f, 4 * i), duplicates.transform.rotation);
            t.transform.parent = cloneContainer.transform;
            t.name = "Duplicate" + (i + 1);
        }
    }
}
