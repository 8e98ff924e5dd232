// Stand-in for NGUI's UIDragCamera (the real NGUI is not available here).
using UnityEngine;

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}
