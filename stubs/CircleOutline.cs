// A plain stand-in for the text-outline effect, a renderer: a component that can be enabled.
using UnityEngine;

public class CircleOutline : MonoBehaviour { }
