// Stand-in for NGUI's UIDraggableCamera (the real NGUI is not available here).
using UnityEngine;

public class UIDraggableCamera : MonoBehaviour
{
}
