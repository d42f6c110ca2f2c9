// Stand-in for CNControls' on-screen joystick: its settings only (the host sets Inputs). Global namespace, as ControlsSettings uses it.
public class CNJoystick : UnityEngine.MonoBehaviour
{
	public float DragRadius;
	public bool SnapsToFinger;
	public bool IsHiddenIfNotTweaking;
}
