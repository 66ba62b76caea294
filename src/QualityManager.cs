using UnityEngine;

// Picks the graphics quality on a device; the stand-in engine has one quality, so it does nothing.
public class QualityManager : MonoBehaviour {
}
