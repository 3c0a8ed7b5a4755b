/*
 * Gray PictureBox used as a rectangle badge element. It keeps the owning Form1 so that a click can
 * mark it active, select its name on the form and report it to ControlMgr.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BadgeMaker
{
    /// <summary>
    /// BRectangle control
    /// </summary>    
    class BRectangle : PictureBox, CtrlBase
    {
        public bool Active { get; set; }

        private Form1 myform;
     
        /// <summary>
        /// Initializes a new instance of the BRectangle class.  
        /// </summary>
        public BRectangle(Form1 form)
            : base()
        {
            myform = form;
            Active = true;
            this.BackColor = System.Drawing.Color.Gray;
            this.Location = new System.Drawing.Point(0, 0);
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Size = new System.Drawing.Size(100, 100);
            this.TabIndex = 0;
            this.Text = "";

        }

       

        protected override void OnClick(EventArgs e)
        {
            Active = true;
            // The form is told the control's Name, which FormSerialisor sets from the saved file
            // when a rectangle is loaded.
            myform.SetSelection(this.Name);
            ControlMgr.SetAsActive(this);
            this.Enabled = true;
        }

    }
}
