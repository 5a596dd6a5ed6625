/*
 * Spawns copies of the rocket body moving along this object's right axis, at most one per fireRate
 * seconds. A flash renderer stays visible while firing. Input comes from Fire1 or a shared flag
 * set by the UI button handlers.
 */
using UnityEngine;

[System.Serializable]
public class BulletScript : MonoBehaviour
{

    public Rigidbody2D rocket;
    public Renderer flash;
    public float speed;
    public float fireRate;
    private float nextFire;
    public BulletScript()
    {
        speed = 10.0f;
        fireRate = 0.5f;
    }
    // Use this for initialization
    public void Start ()
    {
        flash.GetComponent<Renderer>().enabled = false;
    }
	
    public void FireRocket()
    {
        Rigidbody2D rocketInstance = Instantiate(rocket, transform.position, transform.rotation);
        rocketInstance.velocity = transform.right * speed;
    }

	public void Update ()
    {
        // Fires on the frame Fire1 is pressed, or on any frame while the on-screen button
        // holds GlobalVariable.isFire.
        if (Input.GetButtonDown("Fire1") || GlobalVariable.isFire) {
            // nextFire holds the earliest time of the next shot; a shot at 3.0 s with fireRate 0.5
            // blocks firing until after 3.5 s.
            if (Time.time > nextFire)
            {
                nextFire = Time.time + fireRate;
                FireRocket();

                flash.GetComponent<Renderer>().enabled = true;
            }
        }
        else {
            flash.GetComponent<Renderer>().enabled = false;
        }
	}
    public void fireBtnDown()
    {
        GlobalVariable.isFire = true;
    }
    public void fireBtnUp()
    {
        GlobalVariable.isFire = false;
    }
}
