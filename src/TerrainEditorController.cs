/*
 * Sets up and runs tile selection for the terrain editor scene. Awake instantiates the database,
 * config and level prefabs, with the level in editor mode under the canvas. It also creates the
 * selection marker, scaled to the tile size read from ConfigDatabase.Instance. Update turns a
 * pointer release into world coordinates, then into a grid column and row. SetSelectItemPosition
 * clamps negative values, records the position in selectedTileData, and only on a change raises
 * NewPositionSelectedEvent and moves the marker. Selection is skipped while the camera controller
 * reports a drag or selectActive is off.
 */
using UnityEngine;
using System.Collections.Generic;

public class TerrainEditorController : MonoBehaviour
{
    private static TerrainEditorController instance;

    public static TerrainEditorController Instance
    {
        get { return instance; }
    }

    public Database databasePrefab;
    public ConfigDatabase configDatabasePrefab;

    public GameObject selectObjectPrefab;

    public Level levelPrefab;

    public Camera mainCamera;

    public Canvas gameObjectCanvas;

    [HideInInspector]
    public GameObject selectObject;

    [HideInInspector]
    public Database database;

    [HideInInspector]
    public ConfigDatabase configDatabase;

    public TileData selectedTileData;

    [HideInInspector]
    public Level level;

    private float defaultColumnWidth;
    private float defaultColumnHeight;

    private Camera guiCamera;

    private Vector2 blocker = Vector2.zero;

    /// <summary>
    /// A cached screen position of the panel's block element. Zero means "not yet computed", so a
    /// block at screen origin would be recomputed on every access.
    /// </summary>
    private Vector2 Blocker
    {
        get
        {
            if (blocker == Vector2.zero)
            {
                blocker = RectTransformUtility.WorldToScreenPoint(guiCamera, TerrainEditorPanelController.Instance.block.transform.position);
            }

            return blocker;
        }
    }

    //True elements can get selected from camera
    public bool selectActive = true;

    [HideInInspector]
    public Dictionary<Position, int> checkpointValues = new Dictionary<Position, int>();

    /// <summary>
    /// Starts as an empty lambda, so invoking it with no subscribers does not hit a null delegate.
    /// </summary>
    public System.Action<Position> NewPositionSelectedEvent = (Position) => { };

    void Awake()
    {
        instance = this;

        database = Instantiate(databasePrefab);
        database.transform.parent = transform;
        configDatabase = Instantiate(configDatabasePrefab);
        configDatabase.transform.parent = transform;

        level = Instantiate(levelPrefab);
        level.isInEditor = true;
        level.transform.parent = gameObjectCanvas.transform;
        level.transform.localScale = new Vector3(1, 1, 1);

        checkpointValues = new Dictionary<Position, int>();

        defaultColumnWidth = ConfigDatabase.Instance.levelConfig.tileWidth;

        defaultColumnHeight = ConfigDatabase.Instance.levelConfig.tileHeight;

        selectObject = Instantiate(selectObjectPrefab);
        selectObject.transform.SetParent(gameObjectCanvas.transform);
        selectObject.transform.localScale = new Vector3(defaultColumnWidth, defaultColumnHeight, 1);

        selectedTileData = new TileData();
        selectedTileData.pickupData = null;
    }

    // Use this for initialization
    void Start()
    {
        guiCamera = TerrainEditorGuiController.Instance.GuiCamera;
        this.gameObjectCanvas.transform.localScale = Vector3.one;

        // The initial selection (0,1) puts the marker at half a tile width and half a tile height,
        // the first cell above the origin.
        this.SetSelectItemPosition(new Position(0, 1));
    }

    // Update is called once per frame
    void Update()
    {
      
        // Fires on mouse-up or a touch that ended or was cancelled. The touch must not be part of
        // a camera drag, which keeps cameraMoving true through the release frame.
        if ((Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled))) && this.selectActive && !TerrainEditorCameraController.Instance.cameraMoving)
        {
			Vector3 position = TerrainEditorInput.GetPointerPosition();
            float cameraDistanceFromCanvas = this.gameObjectCanvas.transform.position.z - mainCamera.transform.position.z;
            Vector3 screenPosition = new Vector3(position.x, position.y, cameraDistanceFromCanvas);

            // Only releases below the block's screen y pick tiles, so taps on the panel area above
            // are ignored.
            if (screenPosition.y < Blocker.y)
            {
                screenPosition = mainCamera.ScreenToWorldPoint(screenPosition);

                // Worked example with 100-unit tiles: x=250 gives round(200/100)=2 and y=150 gives
                // round(200/100)=2. SetSelectItemPosition then places the marker at 2*100+50=250
                // and 2*100-50=150, so cells round-trip.
                int column = (int)Mathf.Round((screenPosition.x - defaultColumnWidth / 2) / defaultColumnWidth);
                int row = (int)Mathf.Round((screenPosition.y + defaultColumnHeight / 2) / defaultColumnHeight);

                this.SetSelectItemPosition(new Position(column, row));
            }
        }
    }

    public Position GetSelectItemActualPosition()
    {
        Position position = new Position();
        // Uses truncation instead of Round. For marker positions set by SetSelectItemPosition with
        // non-negative cells, both give the same index and height.
        position.index = (int)((this.selectObject.transform.position.x - defaultColumnWidth / 2) / defaultColumnWidth);
        position.height = (int)((this.selectObject.transform.position.y + defaultColumnHeight / 2) / defaultColumnHeight);

        return position;
    }

    public void SetSelectItemPosition(Position position)
    {
        float cameraDistanceFromCanvas = this.gameObjectCanvas.transform.position.z - mainCamera.transform.position.z;

        int index = position.index;
        int height = position.height;

        // Negative cells clamp to 0 and post a status bar warning. The clamped position is still
        // selected.
        if (index < 0)
        {
            index = 0;
            TerrainEditorPanelController.Instance.WarningToStatusBar("Ez a mező már nem a pálya része. (Mozgasd a kamerát)");
        }

        if (height < 0)
        {
            height = 0;
            TerrainEditorPanelController.Instance.WarningToStatusBar("Ez a mező már nem a pálya része. (Mozgasd a kamerát)");
        }

        Position tempPosition = new Position(index, height);

        // Listeners get the new position before the marker is moved, and reselecting the same cell
        // does nothing.
        if (!tempPosition.Equals(selectedTileData.position))
        {
            selectedTileData.position = tempPosition;
            NewPositionSelectedEvent(tempPosition);
            selectObject.transform.position = new Vector3(index * (defaultColumnWidth) + defaultColumnWidth / 2, height * defaultColumnHeight - defaultColumnHeight / 2, cameraDistanceFromCanvas);
        }
    }
}
