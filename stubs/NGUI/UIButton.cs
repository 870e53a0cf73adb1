// Stand-in for NGUI's UIButton: a button that can be switched off (a switched-off button takes no
// clicks, see UIButtonTween).
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
}
