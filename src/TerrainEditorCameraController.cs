/*
 * Pans the terrain editor camera by dragging a pointer and offers step moves and placement
 * helpers. A tap records a start point. Once pointer travel exceeds a quarter of movingSpeed, the
 * tap becomes a drag: selection in TerrainEditorController is switched off and the camera moves
 * against the pointer delta, scaled by orthographicSize. On release, a coroutine clears
 * cameraMoving and turns selection back on only after the end of the frame. Until then the
 * controller's Update, which checks cameraMoving, sees the drag as still active and does not treat
 * the release as a tile pick.
 */
using UnityEngine;
using System.Collections;

public class TerrainEditorCameraController : MonoBehaviour {

    private static TerrainEditorCameraController instance;

    public static TerrainEditorCameraController Instance
    {
        get { return instance; }
    }

    public enum MovingType
    {
        Up,
        Down,
        Left,
        Right,
    }

    [HideInInspector]
    public bool cameraMoving = false;

    private Camera mainCamera;

    private Vector3 beginPosition;
    private Vector3 beginPointEndActualPointDistance;

    private bool cameraMovingWithMouse;
    private bool clickedWithMouse;

    public bool activeController = true;

    /// <summary>
    /// Starts at 1 and is replaced in Start by the average tile size, which sets both the drag
    /// threshold and the step move distance.
    /// </summary>
    private float movingSpeed = 1;

	// Use this for initialization
	void Awake () {
        instance = this;

        mainCamera = gameObject.GetComponent<Camera>();
    }

    void Start()
    {
        InitCameraToSelectedObject();
    }
	// Update is called once per frame
	void Update () {
        if (activeController)
        {
            Vector3 actualPosition = TerrainEditorInput.GetPointerPosition();

            // TapBegin reports only a touch beginning, so a drag can start only from touch input.
            if (TerrainEditorInput.TapBegin())
            {
                beginPosition = actualPosition;
                clickedWithMouse = true;
            }

            if (cameraMovingWithMouse || clickedWithMouse)
            {
                beginPointEndActualPointDistance = actualPosition - beginPosition;
            }

            // Worked threshold: with 100×100 tiles, movingSpeed is 100, so a press becomes a drag
            // once |dx|+|dy| exceeds 25 pixels. Resetting beginPosition here keeps the
            // already-travelled distance from jumping the camera.
            if (clickedWithMouse &&  Mathf.Abs(beginPointEndActualPointDistance.x) + Mathf.Abs(beginPointEndActualPointDistance.y) > movingSpeed / 4)
            {
                beginPosition = actualPosition;
                clickedWithMouse = false;
                cameraMovingWithMouse = true;
                TerrainEditorController.Instance.selectActive = false;
            }

            if (cameraMovingWithMouse && actualPosition != beginPosition)
            {
                beginPosition = actualPosition;
                // The camera moves opposite to the pointer, scaled by zoom. For example, a
                // 10-pixel move right with orthographicSize 300 moves the camera 15.5 units left.
                mainCamera.transform.position -= beginPointEndActualPointDistance * 1.55f * (mainCamera.orthographicSize / 300f);
                cameraMoving = true;
            }

            if (cameraMovingWithMouse || clickedWithMouse)
            {
                if (TerrainEditorInput.TapEnd())
                {
                    clickedWithMouse = cameraMovingWithMouse = false;

                    StartCoroutine(CameraMoving(false));
                }
            }
        }
	}

    IEnumerator CameraMoving(bool active)
    {
        // The wait lets the rest of the release frame run while cameraMoving is still true.
        yield return new WaitForEndOfFrame();
        cameraMoving = active;
        TerrainEditorController.Instance.selectActive = true;
    }

    public void InitCameraToSelectedObject()
    {
        // World position of the screen's bottom-left corner.
        Vector3 firstPosition = mainCamera.ScreenToWorldPoint(new Vector3(0, 0, 0));

        Vector3 selectedObjectPosition = TerrainEditorController.Instance.selectObject.transform.position;

        Vector3 cameraPosition = TerrainEditorController.Instance.mainCamera.transform.position;

        Vector3 pointMiddleToCameraPosition = cameraPosition  - selectedObjectPosition;

        pointMiddleToCameraPosition -= firstPosition;

        Vector3 sum = cameraPosition + selectedObjectPosition + firstPosition;

        // X becomes the camera x minus the selected x minus the corner x. Y becomes the sum of the
        // three y values, and z is forced to 0.
        cameraPosition = new Vector3(pointMiddleToCameraPosition.x, sum.y, 0);
        
        TerrainEditorController.Instance.mainCamera.transform.position = new Vector3(cameraPosition.x, cameraPosition.y, 0);

        movingSpeed = (ConfigDatabase.Instance.levelConfig.tileHeight + ConfigDatabase.Instance.levelConfig.tileWidth) / 2;
    }

    public void CameraToSelected()
    {
        Vector3 position = TerrainEditorController.Instance.selectObject.transform.position;
        // Centres on the selected object's x and places the camera two tile heights above it.
        TerrainEditorController.Instance.mainCamera.transform.position = new Vector3(position.x, position.y + ConfigDatabase.Instance.levelConfig.tileHeight * 2, position.z);

    }

    public void MovingCamera(MovingType type)
    {
        switch (type)
        {
            case MovingType.Up:
                mainCamera.transform.position += Vector3.up * movingSpeed;
                break;
            case MovingType.Down:
                mainCamera.transform.position += Vector3.down * movingSpeed;
                break;
            case MovingType.Left:
                mainCamera.transform.position += Vector3.left * movingSpeed;
                break;
            case MovingType.Right:
                mainCamera.transform.position += Vector3.right * movingSpeed;
                break;
        }
    }
}
