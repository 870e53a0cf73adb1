/*
 * Holds an interaction flag that starts false. Callers set it through the write-only
 * InteractionEnabled, and subclasses read it through CanInteract.
 */
using UnityEngine;

public class VisualBase : MonoBehaviour
{
    #region Constants

    #endregion

    #region Types

    #endregion

    #region Instance Variables

    private bool _interactionEnabled;

    #endregion

    #region Events

    #endregion

    #region Properties

    public bool InteractionEnabled
    {
        set { _interactionEnabled = value; }
    }

    public bool CanInteract
    {
        get { return _interactionEnabled; }
    }

    #endregion
}
