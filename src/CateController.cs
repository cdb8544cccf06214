/*
 * Moves a Rigidbody character with an on-screen joystick and turns a camera object by dragging on
 * the right side of the screen. CoordinatJostic turns the knob position into MoveSped, and
 * FixedUpdate turns that into a velocity along the camera's right and forward axes. Update keeps
 * the camera object at the character's position and yaws it by horizontal drags. FixedUpdate also
 * turns the body toward its motion using two helper objects and drives the walk and jump animator
 * flags. Start must run first, since every other method uses Rb, Cam or the helpers.
 */
using UnityEngine;
using UnityEngine.UI;

public class CateController : MonoBehaviour {

    private Rigidbody Rb;
    private Vector3 move;
    private Vector3 NewCoordinat;
    private Vector3 MoveSped;
    private Vector3 StartCameraPos;
    private bool IsMoveCam;
    private GameObject Look;
    private GameObject Look2;
    private GameObject Cam;
    private float spedAnim;

  
    public Image Jostic;



    /// <summary>
    /// Length of the downward ray used as the ground test, both by Jump and by the airborne check
    /// in FixedUpdate.
    /// </summary>
    public float RasToGroond;

    public void Jump(int i)
    {
       // A jump is applied only while the ray hits something within RasToGroond, and i is the
       // force size.
       if(Physics.Raycast(transform.position, -transform.up, RasToGroond))
        {
            Rb.AddForce (transform.up * i);

            GetComponent<Animator>().SetBool("IsJump", true);
        }
    }



    /// <summary>
    /// While dragging, the knob follows the pointer but is clamped to a square from 100 to 200 on
    /// each axis around the rest point 150,150. For example, a pointer at x 230 is clamped to 200,
    /// so MoveSped.x is (200-150)/10 = 5.
    /// </summary>
    public void CoordinatJostic(bool IsDrag)
    {
        if (IsDrag == true)
        {

                    NewCoordinat = Input.mousePosition;
    
           
                    Jostic.rectTransform.position = NewCoordinat;


      
            if (Jostic.rectTransform.position.x >= 200)
            {
                NewCoordinat.x = 200;
            }
            if (Jostic.rectTransform.position.x <= 100)
            {
                NewCoordinat.x = 100;
            }


            if (Jostic.rectTransform.position.y >= 200)
            {
                NewCoordinat.y = 200;
            }
            if (Jostic.rectTransform.position.y <= 100)
            {
                NewCoordinat.y = 100;
            }
            Jostic.rectTransform.position = NewCoordinat;

            MoveSped.x = (NewCoordinat.x - 150) / 10;
            MoveSped.y = (NewCoordinat.y - 150) / 10;

        }

        if(IsDrag==false)
        {

            Jostic.rectTransform.position = new Vector3(150, 150, 0);
            MoveSped.x = 0;
            MoveSped.y = 0;
            
        }
    }

// Use this for initialization
void Start () {

        Rb = GetComponent<Rigidbody>();
        // Look is parented to Look2 so that Look2 can aim at it in FixedUpdate.
        Look = new GameObject("Look");
        Look2 = new GameObject("Look2");
        Look.transform.SetParent(Look2.transform);
        Cam = GameObject.FindGameObjectWithTag("MainCamera");
       
    }

    // Update is called once per frame
    void Update () {
        Cam.transform.position = transform.position;
       
        if (Input.GetMouseButtonDown(0))
        {
            // A press past x 220 starts a camera drag, while presses further left are left to the
            // joystick.
            if (Input.mousePosition.x > 220)
            {
                IsMoveCam = true;
            }
            else
            {
                IsMoveCam = false;
            }
        }
        if (IsMoveCam == true)
        {

            if (Input.GetMouseButtonDown(0))
            {

                StartCameraPos = Input.mousePosition;
            }
            if (Input.GetMouseButton(0))
            {

                Vector3 pos = Input.mousePosition - StartCameraPos;
                pos.y = StartCameraPos.x - Input.mousePosition.x;
              
                // Dragging 8 pixels to the right yaws the camera by +2 degrees.
                Cam.transform.Rotate(0, -pos.y/4, 0);
               
                // The start point is reset each frame so each rotation uses only that frame's
                // movement.
                StartCameraPos = Input.mousePosition;
            }

        }


          




    }

    private void FixedUpdate()
    {
       


        move = Cam.transform.right * MoveSped.x / 3.5f + Cam.transform.forward * MoveSped.y / 3.5f;
        



        
        // Keeps the current vertical speed so gravity and jump forces are not overwritten by the
        // joystick velocity.
        move.y = Rb.velocity.y;
        Rb.velocity = move;



     


        // Look sits one step ahead along the motion, so Look2 at the body faces the direction of
        // travel.
        Look.transform.position = transform.position + move;

      
        Look2.transform.position =  transform.position;
      
        Look2.transform.LookAt(Look.transform);



      





        if ((move.x != 0) || (move.z != 0))
        {

            GetComponent<Animator>().SetBool("IsWalk", true);

            // Turns at most 10 degrees per physics step toward the travel direction.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Look2.transform.rotation,10);
        }
        else
        {
            GetComponent<Animator>().SetBool("IsWalk", false);


        }

        // Zeroes the x and z parts of the rotation, so only the turn about the vertical axis
        // stays.
        transform.rotation = new Quaternion(0, transform.localRotation.y, 0, transform.localRotation.w);




        





            // IsJump stays true for only one physics step after Jump sets it.
            if (GetComponent<Animator>().GetBool("IsJump") == true)
            {
             GetComponent<Animator>().SetBool("IsJump",false);
            }

            if (!Physics.Raycast(transform.position, -transform.up, RasToGroond))
            {
               Rb.AddForce(transform.forward * 10);// naprej pade
               
            }
            


            // The animator plays at half speed while walking.
            if (GetComponent<Animator>().GetBool("IsWalk") == true)
            {
                GetComponent<Animator>().speed = 0.5f;
            }
            else
            {
                GetComponent<Animator>().speed = 1f;
            }
           




       

    }
}
