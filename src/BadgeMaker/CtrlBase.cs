using System;

namespace BadgeMaker
{
    /// <summary>
    /// A control on the canvas that ControlMgr can make the active one.
    /// </summary>
    interface CtrlBase
    {
        bool Active { get; set; }
    }
}
