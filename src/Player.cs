/*
 * Controls the plane during a mission and links it to the mission's end. Start subscribes
 * MissionManager.CountMonets and the UI's EndMissionGUI to EndMissionEvent, which fires when the
 * plane enters a trigger tagged EndMission. Magnet pickups on layer 14 turn on a field; while the
 * shared magnetOn flag is set, FixedUpdate runs down its timer and, at zero, DisableMagnet shrinks
 * the field away. Once the waypoint follower has no points left, the plane steers itself to stay
 * under the camera's top edge.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Игровой управляемый объект
/// </summary>
public class Player : MonoBehaviour
{
    public delegate void EndMissionAction();
    public event EndMissionAction EndMissionEvent;
    public FollowWaypointsScript waypointScript;

    /// <summary>
    /// Static, so it is shared by every Player; Awake, DisableMagnet and Destroy set it to false.
    /// </summary>
    public static bool magnetOn;
    public int pickUpMagnet;
    
    /// <summary>
    /// Full magnet time in seconds; one pickup is worth this much.
    /// </summary>
    private const float newValue_TimeLeftMagnet = 7f;
    private const int magnetLayer = 14;
    private readonly int idMagnetAnim = Animator.StringToHash("StartPulseAnim");
    private bool isOnce = true;
    private Quaternion desRot = Quaternion.Euler(0, 0, -30);
    private Quaternion desRot2 = Quaternion.Euler(0, 0, 0);
    private GameObject magnetField;
    private Animator magnetAnim;
    private Rigidbody2D storedRigidbody;
    private InGameUIManagerScript InGameUIManager_Script;
    private MissionManager MissionManager_Script;
    private AchievementManager achievementManager_Script;
    private int currentPlane;
    private AudioSource audioSource;
    private bool isNosedivePlayed;
    public float timeLeftMagnet = newValue_TimeLeftMagnet;

    void Awake()
    {
        currentPlane = BuyPlanes.CurrentPlane();
        magnetOn = false;
        name = "Player";
        storedRigidbody = GetComponent<Rigidbody2D>();
        GameObject manager = GameObject.Find("GamePrefsManager");
        if (manager)
        {
            achievementManager_Script = manager.GetComponent<AchievementManager>();
            achievementManager_Script.SetPlayer_Script(this);
        }
    }

    void Start()
    {
        InGameUIManager_Script = GameObject.Find("UI Manager").GetComponent<InGameUIManagerScript>();
        MissionManager_Script = Camera.main.GetComponent<MissionManager>();
        magnetField = transform.FindChild("Magnet Field").gameObject;
        magnetAnim = magnetField.transform.GetChild(0).GetComponent<Animator>();
        // Handlers run in the order they were added, so CountMonets runs before EndMissionGUI.
        EndMissionEvent += MissionManager_Script.CountMonets;
        EndMissionEvent += InGameUIManager_Script.EndMissionGUI;

        int currPlane = BuyPlanes.CurrentPlane();
        // The looping engine sound plays only for planes 0 and 1.
        if (currPlane == 0 || currPlane == 1)
        {
            AudioSource audioSorce = AudioContainer.PlaySound(SoundType.PlainSound);
            audioSorce.loop = true;
        }
    }

    void FixedUpdate()
    {
        if(magnetOn)
        {
            LaunchPullCoins();
        }

        ReturnPlayerToCamera();
        Nosedive();

        // After the player passes the end border, the collider becomes a trigger, and only once.
        if (isOnce && MissionManager.playerOutOfTheEndMissionBorder)
        {
            gameObject.GetComponent<PolygonCollider2D>().isTrigger = true;
            isOnce = false;
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.layer == magnetLayer)
        {
            pickUpMagnet++;
            // A pickup while the field is off restarts the looping magnet sound and shows the
            // field.
            if (!magnetOn)
            {
                if (audioSource != null)
                {
                    if (audioSource.isPlaying)
                        audioSource.Stop();
                }
                audioSource = AudioContainer.PlaySound(SoundType.WorkMagnetSound);
                audioSource.loop = true;
                magnetField.SetActive(true);
            }
            // A pickup while the timer is below its full 7 seconds adds 7 more: with 2 seconds
            // left it becomes 9. A full timer is left as it is.
            if(timeLeftMagnet != 7f) timeLeftMagnet += newValue_TimeLeftMagnet;
        }
        if (coll.gameObject.tag == "EndMission")
        {
            AudioContainer.Instance.StopAll();
            AudioContainer.Instance.StopBackgroundSound();
            EndMissionEvent();
        }
    }

    void LaunchPullCoins()
    {
        timeLeftMagnet -= Time.deltaTime;
        // Fraction of the time left. Below 0.4, that is under 2.8 seconds, the field pulses.
        float alpha = timeLeftMagnet / newValue_TimeLeftMagnet;

        if(alpha < 0.4f)
        {
            magnetAnim.SetBool(idMagnetAnim, true);
        }
        else
        {
            magnetAnim.SetBool(idMagnetAnim, false);
        }

        if (timeLeftMagnet < 0)
        {
            timeLeftMagnet = 0;
            // DisableMagnet clears magnetOn at once, so this branch starts only one coroutine.
            StartCoroutine(DisableMagnet(1.5f));
        }
    }

    IEnumerator DisableMagnet(float time)
    {
        audioSource.Stop();
        magnetOn = false;
        timeLeftMagnet = newValue_TimeLeftMagnet;
        // The field sprite is hidden while its radius shrinks.
        magnetField.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        CircleCollider2D circle = magnetField.GetComponent<CircleCollider2D>();
        // Shrinks the field radius linearly to 0.1 over the given time, then restores it to 6.5
        // for the next pickup. A magnet caught meanwhile stops the shrink and keeps the field on.
        float speed = circle.radius / time;

        while (!magnetOn)
        {
            // For example, a radius of 6.5 over 1.5 seconds shrinks by about 4.33 per second.
            circle.radius = circle.radius - speed * Time.deltaTime;
            yield return null;
            if (circle.radius <= 0.1f) break;
        }

        magnetAnim.SetBool(idMagnetAnim, false);
        // The field stays on only if a new pickup set magnetOn during the shrink.
        magnetField.SetActive(magnetOn);
        magnetField.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        circle.radius = 6.5f;
    }

    void ReturnPlayerToCamera()
    {
        // orthographicSize is half the view height, so with the camera at y 0 this limit is 0.3
        // below the top edge. Above it the plane turns toward -30 degrees at 50 degrees per
        // second; below it, back to level at 100.
        float orthSize = Camera.main.orthographicSize - 0.3f;
        if (waypointScript.GotNoPointsToFollow)
        {
            if (transform.position.y >= orthSize)
            {
                MoveAtAngle(desRot, 50);
            }
            else
            {
                MoveAtAngle(desRot2, 100);
            }
        }
    }

    void MoveAtAngle(Quaternion angle, float rotationSpeed)
    {
        transform.rotation = Quaternion.RotateTowards(transform.rotation, angle, rotationSpeed * Time.deltaTime);
        // The plane flies along its heading: at 30 degrees and speed 10 the velocity is about
        // (8.66, 5). The speed then falls by acceleration each second, down to minSpeed.
        float z = transform.rotation.eulerAngles.z * Mathf.Deg2Rad;
        Vector3 direction = new Vector3(Mathf.Cos(z), Mathf.Sin(z)) * waypointScript.movementSpeed;
        storedRigidbody.velocity = direction;
        transform.position += direction * Time.deltaTime;
        waypointScript.movementSpeed -= Time.deltaTime * waypointScript.acceleration;
        if (waypointScript.movementSpeed <= waypointScript.minSpeed) waypointScript.movementSpeed = waypointScript.minSpeed;
    }

    void Nosedive()
    {
        float angle = transform.rotation.eulerAngles.z;

        // A z angle between 45 and 315 means a tilt of more than 45 degrees either way. The sound
        // is re-armed only when the plane comes back within 35 degrees of level, so a wobble
        // around 45 does not replay it.
        if (!isNosedivePlayed && angle > 45 && angle < 315)
        {
            if (currentPlane == 0)
            {
                AudioContainer.PlaySound(SoundType.NosediveSound);
            }
            isNosedivePlayed = true;
        }
        if (angle < 35 || angle > 325)
        {
            isNosedivePlayed = false;
        }
    }

    /// <summary>
    /// Stops all sound, plays the explosion, triggers the Death animation and freezes the plane by
    /// disabling this script and the waypoint follower; the UI manager gets the crash position.
    /// </summary>
    public void Destroy()
    {
        AudioContainer.Instance.StopAll();
        AudioContainer.PlaySound(SoundType.ExplosionSound);
        AudioContainer.Instance.StopBackgroundSound();

        GetComponent<Animator>().SetTrigger("Death");
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        enabled = false;
        magnetOn = false;
        magnetField.SetActive(false);
        waypointScript.enabled = false;
        GameObject.Find("UI Manager").GetComponent<InGameUIManagerScript>().position = new Vector3(transform.position.x, 0, -9.5f);
    }

    void DestroyPlayer()
    {
        Destroy(gameObject);
    }
}
