/*
 * Spawns the Cate prefab at this object's position and rotation, detaches the objects named Cam
 * and Canvas, then destroys the spawner.
 */
using UnityEngine;

public class CateSpawn : MonoBehaviour {

    public GameObject Cate;
    private GameObject Cam;
    private GameObject Canvasz;
    // Use this for initialization
    void Start () {

       
        Instantiate(Cate, transform.position, transform.rotation);
        Cam = GameObject.Find("Cam");
        Canvasz = GameObject.Find("Canvas");
        // Both are detached first so they are not destroyed along with this object if they are its
        // children.
        Canvasz.transform.SetParent(null);
        Cam.transform.SetParent(null);
        Destroy(gameObject);


    }
}
