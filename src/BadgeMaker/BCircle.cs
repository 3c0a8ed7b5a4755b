/*
 * Draws a PictureBox as an ellipse outlined in black and filled with its Image scaled to fit, or
 * with white when no usable image is available. A click marks it active and reports it to
 * ControlMgr; it holds no form reference, so unlike the other elements it never updates the form's
 * selection.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace BadgeMaker
{
    /// <summary>
    /// BCircle control
    /// </summary>    
    class BCircle : PictureBox, CtrlBase
    {
        public bool Active { get; set; }
     
        /// <summary>
        /// Initializes a new instance of the BCircle class.  
        /// </summary>
        public BCircle()
            : base()
        {
            Active = true;

            this.BackColor = System.Drawing.Color.PaleGreen;
            this.Location = new System.Drawing.Point(0, 0);
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Size = new System.Drawing.Size(100, 100);
            this.TabIndex = 0;
            this.Text = "";

        }

        protected override void OnPaint(PaintEventArgs e)
        {

            Brush brush;
            try
            {
                // Copies Image and scales it to one pixel less than the control each way, so a
                // 100x100 circle gets a 99x99 texture that matches the ellipse bounds.
                using (Bitmap image = new Bitmap(this.Image))
                using (Bitmap bm = new Bitmap(image, new Size(this.Width - 1, this.Height -1)))
                {
                    brush = new TextureBrush(bm);
                }
            }
            catch
            {
                // Any exception while copying, such as having no Image set, lands here, and a
                // plain white 24-bit texture of the same size is used instead.
                using (Bitmap bp = new Bitmap(this.Width - 1, this.Height - 1, PixelFormat.Format24bppRgb))
                {
                    using (Graphics g = Graphics.FromImage(bp))
                    {
                        g.FillRectangle(Brushes.White, 0, 0, this.Width - 1,   this.Height - 1);
                    }
                    brush = new TextureBrush(bp);
                }
            }

            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // This using disposes whichever brush the try or the catch produced.
            using (brush)
            using (GraphicsPath gp = new GraphicsPath())
            {
                // Width-1 and Height-1 keep the right and bottom edges of the outline inside the
                // client area.
                gp.AddEllipse(0, 0, this.Width -1, this.Height -1);
                e.Graphics.FillPath(brush, gp);
                e.Graphics.DrawPath(Pens.Black, gp);
            }
        }
        protected override void OnClick(EventArgs e)
        {
            Active = true;
            ControlMgr.SetAsActive(this);
            this.Enabled = true;
        }

    }
}
