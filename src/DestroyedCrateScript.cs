/*
 * Start runs as a coroutine: it waits one second, plays CrateDisappear on the right, left and
 * center pieces, then destroys the whole object half a second later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DestroyedCrateScript : MonoBehaviour
{
    public Transform right;
    public Transform left;
    public Transform center;


    // Use this for initialization
    public IEnumerator Start()
    {
        yield return new WaitForSeconds(1.0f);
        right.GetComponent<Animation>().Play("CrateDisappear");
        left.GetComponent<Animation>().Play("CrateDisappear");
        center.GetComponent<Animation>().Play("CrateDisappear");
        yield return new WaitForSeconds(.5f);
        Destroy(gameObject);
    }

}
