/*
 * Drives a Rigidbody player from an on-screen joystick and orbits a camera pivot by mouse drag.
 * The joystick handlers write horizontal input into move. FixedUpdate turns move into a smoothed
 * velocity, with Groond setting its vertical part, and turns the body toward the pivot's forward,
 * while Update rotates the pivot. Staying in a trigger whose tag is listed in Danger drains Heath.
 * Collecting MaxKolVoOci objects tagged TagIsSvetlichoc stores NextLevel under "LevelEnd" and
 * loads that scene, and other public methods toggle panels, pause, an object, the field of view
 * and the shown PlayerVid entry.
 */
using UnityEngine;

using System.Xml.Serialization;

[System.Serializable]
public class Objects
{
    public GameObject CamPivot;
    public UnityEngine.UI.Image Jostic;
    public UnityEngine.UI.Text OkhiPanel;
    public GameObject PanelUpr;
    public GameObject PanelStopa;
    public GameObject[] PlayerVid;
    public GameObject AL;
    public GameObject Camera;
    public UnityEngine.UI.Slider ZPO;
}
[System.Serializable]
public class Valuei
{
    public string[] Danger;
    public float RotateMove = 3;
    public float SpedPlayer = 20;
    public float TimeOfForce = 3;
    public int KolVoOci = 0;

    public float MinRasToGrond = 2.5f;
    public string TagIsSvetlichoc = "Svetlichoc";
    public string TextOchi = "Очки : ";
    public int MaxKolVoOci = 10;
    public float RotX;
    public float RotY;
    public float Heath = 100;
    public float MinY = -40f;
    public float MaxY = 40f;
    public float SensativeX = 2f;
    public float SensativeY = 2f;
    public int CurentLevel;
    public int NextLevel = 1;
}
public class MyController : MonoBehaviour
{
    Rigidbody Rb;
    Vector3 move;
    Vector3 moveTarget;
    Vector3 moveSmooth;
    Vector2 newposjos;
    Quaternion SmoothRotY;
    Quaternion SmoothRotX;
    Vector3 StartMB;
    public Valuei Val;
    public Objects Objects;
    /// <summary>
    /// Shifting i by one lets a run over 0..Length with a = 0 skipped, so PlayerVid[i] (the
    /// caller's index) is shown and every other entry hidden; for example i = 1 becomes 2, hiding
    /// entry 0, showing entry 1 and hiding entries 2 onward.
    /// </summary>
    public void DrugIgrok(int i)
    {
        i = i + 1;
        for (int a = 0; a < Objects.PlayerVid.Length+1; a++)
        {
            if (a != i)
            {
                if (a > 0)
                {
                    Objects.PlayerVid[a - 1].SetActive(false);
                }
            }
            else
            {
                Objects.PlayerVid[i - 1].SetActive(true);
            }
        }
    }
    /// <summary>
    /// Clamps the pointer to the 100..200 square on both axes and measures it from the centre 150,
    /// so move.x and move.z stay within -50..50; a pointer at (230, 120) gives move.x = 50 and
    /// move.z = -30.
    /// </summary>
    public void OnDragJos()
    {
        newposjos = Input.mousePosition;
        if (newposjos.x > 200)
        {
            newposjos.x = 200f;
        }
        if (newposjos.x < 100)
        {
            newposjos.x = 100f;
        }
        if (newposjos.y > 200)
        {
            newposjos.y = 200f;
        }
        if (newposjos.y < 100)
        {
            newposjos.y = 100f;
        }
        Objects.Jostic.rectTransform.anchoredPosition = newposjos;
        move.x = newposjos.x - 150;
        move.z = newposjos.y - 150;
        
    }
    /// <summary>
    /// Zeroing move makes FixedUpdate's horizontal target zero, so moveSmooth eases the body to a
    /// stop instead of halting it at once.
    /// </summary>
    public void OnUpJos()
    {
        Objects.Jostic.rectTransform.position = new Vector3(150, 150, 0);
        move.x = 0;
        move.z = 0;
    }
    /// <summary>
    /// Both panels are flipped first, then the pause panel's new state decides the time scale:
    /// frozen while it is shown, normal speed once it is hidden.
    /// </summary>
    public void OnStop()
    {
        Objects.PanelStopa.SetActive(!Objects.PanelStopa.activeInHierarchy);
        Objects.PanelUpr.SetActive(!Objects.PanelUpr.activeInHierarchy);
        if (Objects.PanelStopa.activeInHierarchy)
        {
            Time.timeScale = 0.0f;
        }
        else
        {
            Time.timeScale = 1.0f;
        }
    }
    public void MuzonVL()
    {
       Objects.AL.SetActive(!Objects.AL.activeInHierarchy);
    }
    /// <summary>
    /// The slider value is used directly as the vertical field of view in degrees.
    /// </summary>
    public void ZP()
    {
        Objects.Camera.GetComponent<Camera>().fieldOfView = Objects.ZPO.value;
    }
    void Start ()
    {
        Rb = GetComponent<Rigidbody>();
        // Writes into the first slot, so Danger must already have at least one element; the first
        // hazard tag is then Fire whatever was set there.
        Val.Danger[0] = "Fire";
	}
    /// <summary>
    /// Called every physics step for each overlapping trigger, taking 1 for every Danger entry
    /// whose tag matches, so a tag listed twice drains twice as fast.
    /// </summary>
    void OnTriggerStay(Collider col)
    {
        for (int a = 0; a < Val.Danger.Length; a++)
        {
            if (col.CompareTag(Val.Danger[a]))
            {
                Val.Heath -= 1 ;
            }
        }
    }
    void OnCollisionEnter(Collision col)
    {
        if (col.collider.CompareTag(Val.TagIsSvetlichoc))
        {
            Val.KolVoOci += 1;
            Objects.OkhiPanel.text = Val.TextOchi + Val.KolVoOci;
            Destroy(col.collider.gameObject);
            // The load happens when the count equals MaxKolVoOci, so with the default 10 the tenth
            // pickup triggers it.
            if(Val.KolVoOci == Val.MaxKolVoOci)
            {
                PlayerPrefs.SetInt("LevelEnd", Val.NextLevel);
                Application.LoadLevel(Val.NextLevel);
            }
        }
    }
    /// <summary>
    /// Casts straight down up to MinRasToGrond (2.5 by default). With no hit, the vertical target
    /// is the current vertical speed minus 2, so falling speeds up each step; with a hit, it
    /// follows the body's forward tilt scaled by forward input, like the horizontal terms.
    /// </summary>
    void Groond()
    {
        Ray Rai = new Ray(transform.position, -Vector3.up);
        if(!Physics.Raycast(Rai, Val.MinRasToGrond))
        {
            moveTarget.y = Rb.velocity.y - 2;
        }
        if (Physics.Raycast(Rai, Val.MinRasToGrond))
        {
            moveTarget.y = (transform.forward.y * move.z) / Val.SpedPlayer;
        }
    }
	void Update ()
    {
        if (Input.GetMouseButtonDown(0))
        {
            StartMB = Input.mousePosition;
        }
        if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
        {
            // Only drags that began right of x = 260 turn the camera, which keeps presses in the
            // joystick area (100..200) from also rotating the view.
            if(StartMB.x > 260)
            {
           
                Val.RotX += Input.GetAxis("Mouse X") * Val.SensativeX;
                Val.RotY += Input.GetAxis("Mouse Y") * Val.SensativeY;

                Val.RotX = Val.RotX % 360;
                Val.RotY = Val.RotY % 360;

                // Pitch is clamped to MinY..MaxY, -40..40 by default, after wrapping; yaw only
                // wraps.
                Val.RotY = Mathf.Clamp(Val.RotY, Val.MinY, Val.MaxY);

                Quaternion TargetRotX = Quaternion.AngleAxis(Val.RotX, Vector2.up);
                Quaternion TargetRotY = Quaternion.AngleAxis(Val.RotY, Vector2.left);

                // Each frame closes 3 * deltaTime of the remaining angle, about 5% at 60 fps, so
                // the pivot trails the mouse.
                SmoothRotX = Quaternion.Slerp(SmoothRotX, TargetRotX, 3 * Time.deltaTime);
                SmoothRotY = Quaternion.Slerp(SmoothRotY, TargetRotY, 3 * Time.deltaTime);

                Objects.CamPivot.transform.localRotation = SmoothRotX * SmoothRotY;
            }
        }

    }
	/// <summary>
	/// moveTarget is rebuilt here before Groond, because Groond overwrites its y. With move.x = 50 and
	/// SpedPlayer 20, the sideways speed is 2.5 units per second, before smoothing.
	/// </summary>
	void FixedUpdate ()
    {
        moveTarget = transform.right * move.x / Val.SpedPlayer + transform.forward * move.z / Val.SpedPlayer;
        Groond();
        // The pivot follows the body's position with the same lag factor used for velocity.
        Objects.CamPivot.transform.position = Vector3.Lerp(Objects.CamPivot.transform.position, transform.position, Val.TimeOfForce * Time.deltaTime);

        moveSmooth = Vector3.Lerp(moveSmooth, moveTarget, Val.TimeOfForce * Time.deltaTime);
        Rb.velocity = moveSmooth;
        // Turning the body toward the pivot's forward makes joystick input follow the camera
        // direction after a short lag.
        transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.LookRotation(Objects.CamPivot.transform.forward), Val.RotateMove * Time.deltaTime);
    }
}
