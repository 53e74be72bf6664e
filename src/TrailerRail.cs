/*
 * Manual camera dolly. Start disables the player's MovePlayerScript and any CameraPattern on this
 * object. Each frame, Q and D then move a 0 to 100 progress value, the arrow keys rotate the
 * camera in local space, and the camera is placed on the straight line between point1 and point2.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Assertions;
public class TrailerRail : MonoBehaviour
{
    public Transform point1, point2;

    [Range(0.0f, 100.0f)] public float Progressing;

    public float Strength = 1.0f;

    public float ProgressingStrengh = 0.5f;

    // Use this for initialization
    void Start() {

        Progressing = 0;
        GameObject Player = GameObject.FindGameObjectWithTag("Player");
        if (Player != null)
            Player.GetComponent<MovePlayerScript>().enabled = false;
        if (GetComponent<CameraPattern>() != null)
            GetComponent<CameraPattern>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Q))
        {
            // Steps are per frame, not per second: at 0.5, a held key crosses the full 0 to 100
            // range in 200 frames.
            Progressing -= ProgressingStrengh;
        }
        if (Input.GetKey(KeyCode.D))
        {
            Progressing += ProgressingStrengh;
        }
        if (Progressing <= 0)
        {
            Progressing = 0;
        }
        if (Progressing >= 100)
        {
            Progressing = 100;

        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            transform.Rotate(Vector3.up, -0.5f * Strength);
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            transform.Rotate(Vector3.up, 0.5f * Strength);
        }
        if (Input.GetKey(KeyCode.UpArrow))
        {
            transform.Rotate(Vector3.right, -0.5f * Strength);
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            transform.Rotate(Vector3.right, 0.5f * Strength);
        }
        // Progress is a percentage of the segment: 0 puts the camera on point1, 50 at the midpoint
        // and 100 on point2.
        transform.position = Vector3.Lerp(point1.position, point2.position, Progressing / 100);
    }
}
