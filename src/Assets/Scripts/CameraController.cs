/*
 * Tilts the camera toward the screen edge the cursor rests on and switches the camera animator
 * between menu and game poses. Each frame, Update times how long the cursor has stayed within
 * bordersSize pixels of an edge and works out an edge angle. After 0.2 s it eases the camera's
 * local rotation toward that angle, and otherwise back to identity. When the game state changes,
 * the animator is switched back on and its IsMenu flag is set; FreeCamera switches it off.
 */
using UnityEngine;

public class CameraController : Singleton<CameraController>
{
    public Animator cameraAnimator;
    public GameObject cameraObject;
    public int bordersSize = 50;
    public float speedRotation = 3;

    /// <summary>
    /// Holds the Time.time at which the cursor entered the border zone, or -1 while it is outside
    /// the zone.
    /// </summary>
    private float timeBorder = -1;

    private void Awake()
    {
        Singleton<GameController>.Instance.onGameStateChanged += OnGameStateChanged;
        cameraAnimator.SetBool("IsMenu", false);
    }

    private void Update()
    {
        if (Input.mousePosition.x < bordersSize ||
            Input.mousePosition.y < bordersSize ||
            Input.mousePosition.x > Screen.width - bordersSize ||
            Input.mousePosition.y > Screen.height - bordersSize)
        {
            // The entry time is recorded only once, so the 0.2 s delay is measured from first
            // contact with the border.
            if (timeBorder <= 0)
            {
                timeBorder = Time.time;
            }
        }
        else
        {
            timeBorder = -1;
        }

        Vector3 angles = new Vector3();
        if (Input.mousePosition.x < bordersSize)
        {
            // Depth into the border becomes an angle, for example x = 20 with bordersSize 50 gives
            // 20 - 50 = -30, or -6 degrees after the division below.
            angles.y = Mathf.Max(0, Input.mousePosition.x) - bordersSize;
        }
        // Tilting from the bottom edge only happens in the menu state.
        if (Input.mousePosition.y < bordersSize && Singleton<GameController>.Instance.GameState == GameStates.Menu)
        {
            angles.x = -(Mathf.Max(0, Input.mousePosition.y) - bordersSize);
        }
        if (Input.mousePosition.x > Screen.width - bordersSize)
        {
            // The right edge mirrors the left: x = width - 20 gives -(20 - 50) = 30, so the yaw
            // has the opposite sign.
            angles.y = -(Mathf.Max(0, Screen.width - Input.mousePosition.x) - bordersSize);
        }
        if (Input.mousePosition.y > Screen.height - bordersSize)
        {
            angles.x = Mathf.Max(0, Screen.height - Input.mousePosition.y) - bordersSize;
        }

        // This is integer division, so bordersSize 50 scales the angles down by 5.
        angles /= (bordersSize / 10);
        Quaternion targetRotation = timeBorder >= 0 && Time.time - timeBorder > 0.2f
            ? Quaternion.Euler(angles) : Quaternion.identity;
        
        // Lerping by deltaTime * speedRotation moves a fixed fraction of the remaining gap each
        // frame, which eases the camera in rather than turning it at a constant rate.
        cameraObject.transform.localRotation = Quaternion.Lerp(
            cameraObject.transform.localRotation, targetRotation, Time.deltaTime * speedRotation);
    }

    public void FreeCamera()
    {
        cameraAnimator.enabled = false;
    }

    private void OnGameStateChanged(GameStates gameState)
    {
        // Turning the animator back on hands the camera back to the animation after FreeCamera has
        // released it.
        cameraAnimator.enabled = true;
        cameraAnimator.SetBool("IsMenu", gameState == GameStates.Menu);
    }
}
