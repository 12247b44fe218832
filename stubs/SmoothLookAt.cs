// Stand-in for the camera script SmoothLookAt: the game only declares fields of this type.
public class SmoothLookAt : UnityEngine.MonoBehaviour { }
