/*
 * Multiline TextBox used as a text badge element, starting with placeholder text on white. A click
 * marks it active, reports its Name to Form1 and to ControlMgr, draws a single-line border as a
 * visible selection mark and makes the caret show through user32.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace BadgeMaker
{
    /// <summary>
    /// BTextBox control
    /// </summary>    
    class BTextBox : TextBox, CtrlBase
    {
        [DllImport("user32")]
        static extern bool ShowCaret(IntPtr hWnd);

        private Form1 myform;
        public bool Active { get; set; }
     
        /// <summary>
        /// Initializes a new instance of the BTextBox class.  
        /// </summary>
        public BTextBox(Form1 form)
            : base()
        {
            myform = form;
            Active = true;

            this.BackColor = System.Drawing.Color.White;
            this.Location = new System.Drawing.Point(0, 0);
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Size = new System.Drawing.Size(100, 100);
            this.TabIndex = 0;
            this.Text = "Your Text";
             this.Multiline = true;
             
        }


        /// <summary>
        /// base.OnClick is not called, so Click event handlers attached to this control are not
        /// raised.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            Active = true;
            myform.SetSelection(this.Name);
            ControlMgr.SetAsActive(this);
            this.BorderStyle = BorderStyle.FixedSingle;
            ShowCaret(this.Handle);
        }

    }
}
