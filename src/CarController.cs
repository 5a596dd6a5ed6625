/*
 * Drives a 2D car each frame: pushes its Rigidbody2D along the car's right axis from keys or
 * shared GlobalVariable flags, tilts it while airborne, spins the wheel sprites, eases the main
 * camera's zoom and tracks air time. Ground contact comes from triggers on an object named Bottom,
 * and FixedUpdate caps speed at maxSpeed.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CarController : MonoBehaviour
{

    public int zoom;
    public int normal;
    public float smooth;
    public float distToGround;
    public float maxSpeed;
    public float Rotation;
    public Transform car;
    public Transform bwheel;
    public Transform fwheel;
    public int power;
    public int reverse;
    public bool on_roof;
    public bool isgrounded;
    public bool isRaycastDebug;
    Vector2 max;
    float distance;
    public Vector2 force;
    Vector3 trigfunction;
    public Slider health;


    int airTime;
    int totTime;

    public int sR;
    public CarController()
    {
        zoom = 10;
        normal = 15;
        smooth = 5.0f;
        distToGround = 1.0f;
        maxSpeed = 200f;
        Rotation = 750.0f;
    }
    // Use this for initialization
    public void Start()
    {
        max.Set(8, 8);
    }
    //For tire Rolling
    public void Update()
    {
        // force follows the car's facing; a right axis pointing left (x < 0) counts as on the
        // roof, and x exactly 0 leaves on_roof unchanged.
        trigfunction = car.TransformDirection(Vector3.right);
        force.Set(trigfunction.x, trigfunction.y);

        if (trigfunction.x < 0)
            on_roof = true;
        if (trigfunction.x > 0)
            on_roof = false;

        // Both wheels get the same absolute angle -sR, which grows by 10 each frame whatever the
        // speed.
        bwheel.rotation = Quaternion.Euler(0, 0, -sR);
        fwheel.rotation = Quaternion.Euler(0, 0, -sR);

        sR += 10;
        if (Input.GetKey(KeyCode.W) || GlobalVariable.isRace)
        {
            GetComponent<Rigidbody2D>().AddForce(force * power);
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, zoom, Time.deltaTime * smooth);
        }
        else
        {
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, normal, Time.deltaTime * smooth);

        }
        if (GlobalVariable.isBoast)
        {
            GetComponent<Rigidbody2D>().AddForce(force * power * 20);
        }
        // When reversing without forward input, the camera eases toward normal above and then
        // toward zoom here in the same frame.
        if (Input.GetKey(KeyCode.S) || GlobalVariable.isReverse)
        {
            GetComponent<Rigidbody2D>().AddForce(force * (-reverse));
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, zoom, Time.deltaTime * smooth);
        }
        else if (!Input.GetKey(KeyCode.W) && !GlobalVariable.isRace)
        {
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, normal, Time.deltaTime * smooth);

        }

        if (!isgrounded && Input.GetKey(KeyCode.A))
        {
            GetComponent<Rigidbody2D>().AddTorque(Rotation);
        }
        if (!isgrounded && Input.GetKey(KeyCode.D))
        {
            GetComponent<Rigidbody2D>().AddTorque(-Rotation);
        }
        // Zeroing rotation and lifting 3 units rights a flipped car.
        if (on_roof && Input.GetKeyDown(KeyCode.R))
        {
            transform.eulerAngles = Vector3.zero;
            transform.Translate(0, 3, 0);
        }
        // airTime grows by 10 per airborne frame; on landing, pause or failure it is added to
        // totTime and reset.
        if (!GlobalVariable.isTouchGround &&!GlobalVariable.levelFailed && !GlobalVariable.gamePause)
            airTime += 10;
        else
        {
            totTime += airTime;
            airTime = 0;
        }
        // carHealth of 100 or more fails the level.
        if (GlobalVariable.carHealth >= 100)
        {
            GlobalVariable.levelFailed = true;
        }
    }
    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name == "Bottom")
        {
            if (!GlobalVariable.isTouchGround)
                GlobalVariable.isTouchGround = true;
            // Child 0 is shown only while touching Bottom.
            transform.GetChild(0).gameObject.SetActive(true);
        }

    }
    public void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.name == "Bottom")
        {
            GlobalVariable.isTouchGround = false;
            transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    public void FixedUpdate()
    {
        // Scales velocity down to maxSpeed, keeping direction: (300,400) with max 200 becomes
        // (120,160).
        if (GetComponent<Rigidbody2D>().velocity.magnitude > maxSpeed)
            GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity.normalized * maxSpeed;
    }
}
