using UnityEngine;

/// <summary>
/// Holds no behaviour; both callbacks are empty.
/// </summary>
public class RaftControl : MonoBehaviour {
    // Use this for initialization
    private void Start() {
    }

    // Update is called once per frame
    private void Update() {
    }
}
