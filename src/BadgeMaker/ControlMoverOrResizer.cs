using System;
using System.Drawing;
using System.Windows.Forms;

namespace BadgeMaker
{
    /// <summary>
    /// Lets the mouse move a control by dragging inside it and resize it by dragging an edge or
    /// corner, showing the matching cursor.
    /// </summary>
    static class ControlMoverOrResizer
    {
        public enum MoveOrResize
        {
            MoveAndResize
        }

        /// <summary>
        /// How near an edge, in pixels, a press resizes rather than moves.
        /// </summary>
        private const int EdgeWidth = 5;

        /// <summary>
        /// A resize stops at this width and height, so no control collapses.
        /// </summary>
        private const int MinSize = 10;

        public static MoveOrResize WorkType { get; set; }

        private static bool dragging;

        /// <summary>
        /// The edges being dragged; none means the whole control moves.
        /// </summary>
        private static AnchorStyles edges;

        /// <summary>
        /// Where the press was, in the parent's coordinates, and the control's bounds then.
        /// </summary>
        private static Point start;
        private static Rectangle startBounds;

        public static void Init(Control c)
        {
            c.MouseDown += OnMouseDown;
            c.MouseMove += OnMouseMove;
            c.MouseUp += OnMouseUp;
        }

        /// <summary>
        /// The edges of c within EdgeWidth of p, a point in c's coordinates.
        /// </summary>
        private static AnchorStyles EdgesAt(Control c, Point p)
        {
            AnchorStyles found = AnchorStyles.None;
            if (p.X < EdgeWidth)
            {
                found |= AnchorStyles.Left;
            }
            else if (p.X >= c.Width - EdgeWidth)
            {
                found |= AnchorStyles.Right;
            }
            if (p.Y < EdgeWidth)
            {
                found |= AnchorStyles.Top;
            }
            else if (p.Y >= c.Height - EdgeWidth)
            {
                found |= AnchorStyles.Bottom;
            }
            return found;
        }

        private static Cursor CursorFor(AnchorStyles e)
        {
            switch (e)
            {
                case AnchorStyles.None:
                    return Cursors.SizeAll;
                case AnchorStyles.Left | AnchorStyles.Top:
                case AnchorStyles.Right | AnchorStyles.Bottom:
                    return Cursors.SizeNWSE;
                case AnchorStyles.Right | AnchorStyles.Top:
                case AnchorStyles.Left | AnchorStyles.Bottom:
                    return Cursors.SizeNESW;
                case AnchorStyles.Left:
                case AnchorStyles.Right:
                    return Cursors.SizeWE;
                default:
                    return Cursors.SizeNS;
            }
        }

        private static void OnMouseDown(object sender, MouseEventArgs e)
        {
            Control c = (Control)sender;
            dragging = true;
            edges = EdgesAt(c, e.Location);
            start = new Point(c.Left + e.X, c.Top + e.Y);
            startBounds = c.Bounds;
        }

        private static void OnMouseMove(object sender, MouseEventArgs e)
        {
            Control c = (Control)sender;
            if (!dragging)
            {
                c.Cursor = CursorFor(EdgesAt(c, e.Location));
                return;
            }
            int dx = c.Left + e.X - start.X;
            int dy = c.Top + e.Y - start.Y;
            Rectangle b = startBounds;
            if (edges == AnchorStyles.None)
            {
                b.Offset(dx, dy);
            }
            if ((edges & AnchorStyles.Left) != 0)
            {
                dx = Math.Min(dx, b.Width - MinSize);
                b.X += dx;
                b.Width -= dx;
            }
            if ((edges & AnchorStyles.Right) != 0)
            {
                b.Width = Math.Max(MinSize, b.Width + dx);
            }
            if ((edges & AnchorStyles.Top) != 0)
            {
                dy = Math.Min(dy, b.Height - MinSize);
                b.Y += dy;
                b.Height -= dy;
            }
            if ((edges & AnchorStyles.Bottom) != 0)
            {
                b.Height = Math.Max(MinSize, b.Height + dy);
            }
            c.Bounds = b;
        }

        private static void OnMouseUp(object sender, MouseEventArgs e)
        {
            dragging = false;
        }
    }
}
