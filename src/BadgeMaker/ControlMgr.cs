using System;
using System.Collections.Generic;

namespace BadgeMaker
{
    /// <summary>
    /// Keeps the controls placed on the canvas and which one of them is active.
    /// </summary>
    static class ControlMgr
    {
        private static List<CtrlBase> controls = new List<CtrlBase>();

        /// <summary>
        /// The active control, or null when none is.
        /// </summary>
        public static CtrlBase Active { get; private set; }

        public static void AddTextBox(BTextBox t)
        {
            Add(t);
        }

        public static void AddRectangle(BRectangle r)
        {
            Add(r);
        }

        public static void AddCircleBox(BCircle c)
        {
            Add(c);
        }

        public static void AddPictureBox(BPictureBox p)
        {
            Add(p);
        }

        /// <summary>
        /// Registers a control and makes it the active one, as it is the last one placed.
        /// </summary>
        private static void Add(CtrlBase c)
        {
            controls.Add(c);
            SetAsActive(c);
        }

        /// <summary>
        /// Makes control the only active one. Passing null leaves none active.
        /// </summary>
        public static void SetAsActive(CtrlBase control)
        {
            Active = control;
            foreach (CtrlBase c in controls)
            {
                c.Active = c == control;
            }
        }
    }
}
