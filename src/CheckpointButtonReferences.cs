using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The parts of the results' checkpoint button: its cost or "free".
/// </summary>
public class CheckpointButtonReferences : MonoBehaviour {

	public GameObject costObject;
	public GameObject freeObject;
	public Text checkpointCostText;
}
