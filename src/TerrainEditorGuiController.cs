/*
 * Registers the static instance and unconditionally shows the mobile editor panel while hiding the
 * Unity editor panel. GuiCamera is what TerrainEditorController uses to place the block.
 */
using UnityEngine;

public class TerrainEditorGuiController : MonoBehaviour 
{
    private static TerrainEditorGuiController instance;

    public static TerrainEditorGuiController Instance
    {
        get { return instance; }
    }

    public RectTransform mobileEditorPanel;
    public RectTransform unityEditorPanel;

    public RectTransform editorPanel;

    public Camera GuiCamera;

    void Awake()
    {
        instance = this;

        mobileEditorPanel.gameObject.SetActive(true);
        unityEditorPanel.gameObject.SetActive(false);
    }
}
