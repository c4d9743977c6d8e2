// Stand-in for the Control Freak input asset's CFInput: axes and buttons that the host sets
// through Engine.SetAxis and Engine.Press.
using UnityEngine;

public static class CFInput {
	public static float GetAxis(string axisName) {
		return Engine.Axis(axisName);
	}

	public static bool GetButtonDown(string buttonName) {
		return Engine.Down(buttonName);
	}
}
