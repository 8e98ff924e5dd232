// Stand-in for NGUI's UIWidget, the base of its drawn widgets (the real NGUI is not available here).
using UnityEngine;

// As in NGUI 2, a widget's size is its transform's localScale.
public class UIWidget : MonoBehaviour
{
}
