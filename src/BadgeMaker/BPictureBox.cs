using System;
using System.Drawing;
using System.Windows.Forms;

namespace BadgeMaker
{
    /// <summary>
    /// BPictureBox control: shows its whole image in its box.
    /// </summary>
    class BPictureBox : PictureBox, CtrlBase
    {
        public bool Active { get; set; }

        /// <summary>
        /// Kept so a click can select this picture box by name on the main form.
        /// </summary>
        private Form1 myform;

        /// <summary>
        /// Initializes a new instance of the BPictureBox class.
        /// </summary>
        public BPictureBox(Form1 form)
            : base()
        {
            myform = form;
            Active = true;
            this.BackColor = System.Drawing.Color.LightGray;
            this.Size = new System.Drawing.Size(100, 100);
            this.SizeMode = PictureBoxSizeMode.Zoom;
        }

        /// <summary>
        /// Selects the picture box in the main form and marks it active, as BRectangle does.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            Active = true;
            myform.SetSelection(this.Name);
            ControlMgr.SetAsActive(this);
            this.Enabled = true;
        }
    }
}
