/*
 * Makes this object's collider ignore the collider on the Player-tagged object, set once at start.
 */
using UnityEngine;

[System.Serializable]
public class BulletIgnoreVehicles : MonoBehaviour
{
    // Use this for initialization
    public void Start ()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        Physics2D.IgnoreCollision(player.GetComponent<Collider2D>(), GetComponent<Collider2D>());
        
    }
}
