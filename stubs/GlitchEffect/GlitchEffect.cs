// Stand-in for the glitch screen effect on PerspectiveUICamera: nothing is drawn here, so it is a
// component that is only switched on and off.
using UnityEngine;

public class GlitchEffect : MonoBehaviour
{
}
