using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    [SerializeField]
    Submarine playerSub;
    public float cameraHorizontalSpeed;
    public float cameraVerticalSpeed;
    Vector3 cameraSpeed;
    public float cameraSmooth;

    Vector3 cameraNewPos;

    // Start is called before the first frame update
    void Start()
    {
        cameraSpeed = new Vector3(cameraHorizontalSpeed, cameraVerticalSpeed, 1f);
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // The camera keeps its own z so it stays in front of the 2D scene.
        cameraNewPos = new Vector3(playerSub.transform.position.x, playerSub.transform.position.y, transform.position.z);
        // SmoothDamp treats cameraSpeed as current velocity and rewrites it each frame, so the
        // seeded values only shape the first frames.
        transform.position = Vector3.SmoothDamp(transform.position, cameraNewPos, ref cameraSpeed, cameraSmooth);
    }
}
