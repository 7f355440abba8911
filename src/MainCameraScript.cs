using UnityEngine;

[System.Serializable]
public class MainCameraScript : MonoBehaviour {
	
	public GUIStyle style;
	
	// Use this for initialization
	public virtual void Start() {
	}
	
	// Update is called once per frame
	public virtual void Update() {
	}
	
	//FixedUpdate is called once per physics step
	public virtual void FixedUpdate() {
		//Send input messages to InputMovementScript
		InputMovementScript input = (InputMovementScript)GetComponent(typeof(InputMovementScript));
		// The menu scene also polls input each physics step, so the planet there can rotate like
		// in play.
		input.updateInputMovement();
	}
	
	/// <summary>
	/// Left empty; all menu drawing is done by MainMenuScript.
	/// </summary>
	public virtual void OnGUI() {
	}
}
