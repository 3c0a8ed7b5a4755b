/*
 * Panel that holds the badge elements; clicking its bare area passes null to
 * ControlMgr.SetAsActive.
 */
using System;
using System.Windows.Forms;

namespace BadgeMaker
{
    class Canvas : Panel
    {
        public int CWidth { get; set; }
        public int CHeight { get; set; }

        protected override void OnClick(EventArgs e)
        {
            ControlMgr.SetAsActive(null);
        }

    }
}
