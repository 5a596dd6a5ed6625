/*
 * When a Bullet-tagged collider enters this trigger, spawns a particle effect, plays the audio
 * source and destroys the bullet. Enemy-tagged objects also get a bullet hole, and Brick-tagged
 * ones are replaced by a crate.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class OnCollision : MonoBehaviour
{

    public Transform crate;
    public Transform bullethole;
    public AudioClip bulletClip;
    public GameObject particaleObj;
    public AudioSource audioController;
    public IEnumerator OnTriggerEnter2D(Collider2D hit)
    {
        GameObject g = hit.gameObject;

        if (g.tag == "Bullet")
        {
            Instantiate(particaleObj.transform, transform.position, transform.rotation);
            audioController.Play();
            Destroy(g);
            if (tag == "Enemy")
            {
                // The hole sits one unit left of the bullet and is removed after ten seconds.
                Transform hole = Instantiate(bullethole, new Vector2(hit.transform.position.x - 1, hit.transform.position.y), Quaternion.identity);
                Destroy(hole.gameObject, 10.0f);
            }
            if (tag == "Brick")
            {
                // After 0.1 s the brick is hidden and its collider disabled, then it is destroyed
                // one second after the crate spawns.
                yield return new WaitForSeconds(0.1f);
                GetComponent<Renderer>().enabled = false;
                GetComponent<BoxCollider2D>().enabled = false;
                crate = Instantiate(crate, transform.position, Quaternion.identity);
                yield return new WaitForSeconds(1);
                Destroy(gameObject);
            }
            yield break;
        }
    }
}
