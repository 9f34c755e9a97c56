using UnityEngine;

public class TimeScaleEditor : MonoBehaviour {
	//1 - normal
	//0 - stop
	public float TimeScale=1;
	
	// Update is called once per frame
	void Update () {
		// Values above 1 are clamped, so this can only slow time, never speed it up.
		TimeScale=Mathf.Clamp01(TimeScale);
		// This runs every frame, so it overrides any other write to Time.timeScale while the
		// component is enabled.
		Time.timeScale=TimeScale;
	}
}
