/*
 * Mouse look: vertical mouse motion pitches this transform and horizontal motion turns playerBody
 * around its up axis. The cursor is locked in Start.
 */
using UnityEngine;

public class Souris1 : MonoBehaviour
{
    [SerializeField]
    public float sensiSouris = 500f;
    public Transform playerBody;
    float xRotation = 0f;

    public bool canRotate = true;

    // Start is called before the first frame update
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    // Update is called once per frame
    void Update()
    {
        if (canRotate)
        {
            // Input is scaled by sensiSouris and by the frame time.
            float mouseX = Input.GetAxis("Mouse X") * sensiSouris * Time.deltaTime;
            
            float mouseY = Input.GetAxis("Mouse Y") * sensiSouris * Time.deltaTime;

            // Subtracting mouseY makes an upward mouse move tilt the view up.
            xRotation -= mouseY;
            // Pitch is clamped to ±90 degrees so the view cannot flip over the top.
            xRotation = Mathf.Clamp(xRotation, -90f, 90f);
            
            transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);

            playerBody.Rotate(Vector3.up * mouseX);
        }
    }
}
