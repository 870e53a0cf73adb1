// Stand-in for NGUI's UIButtonColor and UIButton: a button that can be switched off (a switched-off
// button takes no clicks, see UIButtonTween).
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
}

public class UIButton : UIButtonColor
{
    public bool isEnabled = true;
}
