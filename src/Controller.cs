/*
 * Plain input snapshot of movement axes and button flags; only subclasses that override
 * UpdateInput fill it, and otherwise every field keeps its default.
 */
using UnityEngine;

public class Controller
{
    [HideInInspector]
    public float moveX;
    [HideInInspector]
    public float moveY;
    [HideInInspector]
    public bool attack;
    [HideInInspector]
    public bool charge;
    [HideInInspector]
    public bool blockPress;
    [HideInInspector]
    public bool blockHold;
    [HideInInspector]
    public bool ki;
    [HideInInspector]
    public bool teleport;
    [HideInInspector]
    public bool dash;
    [HideInInspector]
    public bool jumpPress;
    [HideInInspector]
    public bool jump;
    [HideInInspector]
    public bool screenTab;

    /// <summary>
    /// The base version does nothing, so a bare Controller reports zero axes and every flag false.
    /// </summary>
    public virtual void UpdateInput()
    {
    }
}
