using System;
using System.Drawing;
using System.Windows.Forms;
using FormSerialisation;

namespace BadgeMaker
{
    /// <summary>
    /// The main window: the canvas in a work area of its own, the list of control names, and a
    /// button for each action.
    /// </summary>
    public class Form1 : Form
    {
        /// <summary>
        /// Holds the canvas alone, so saving it writes the canvas and its controls and nothing of
        /// the form's own buttons or list.
        /// </summary>
        internal Panel workArea = new Panel();
        internal Canvas canvas = new Canvas();
        internal ListBox list = new ListBox();
        private FlowLayoutPanel buttons = new FlowLayoutPanel();

        /// <summary>
        /// Initializes a new instance of the Form1 class.
        /// </summary>
        public Form1()
        {
            this.Text = "BadgeMaker";
            this.ClientSize = new Size(860, 520);

            this.canvas.Name = "Canvas";
            this.canvas.BackColor = Color.White;
            this.canvas.Size = new Size(500, 320);
            this.workArea.Dock = DockStyle.Fill;
            this.workArea.AutoScroll = true;
            this.workArea.BackColor = Color.DarkGray;
            this.workArea.Controls.Add(this.canvas);

            this.list.Dock = DockStyle.Right;
            this.list.Width = 160;

            this.buttons.Dock = DockStyle.Top;
            this.buttons.AutoSize = true;
            AddButton("Add text", this.AddText);
            AddButton("Add rectangle", this.AddRectangle);
            AddButton("Add circle", this.AddCircle);
            AddButton("Add picture", this.AddPicture);
            AddButton("Back colour", () => Ask(new ColorDialog(), d => this.SetBackColour(d.Color)));
            AddButton("Fore colour", () => Ask(new ColorDialog(), d => this.SetForeColour(d.Color)));
            AddButton("Font", () => Ask(new FontDialog(), d => this.SetTextFont(d.Font)));
            AddButton("Image", () => Ask(new OpenFileDialog { Filter = "Images|*.png;*.jpg;*.jpeg;*.bmp;*.gif" },
                d => this.SetImage(Image.FromFile(d.FileName))));
            AddButton("Save", () => Ask(new SaveFileDialog { Filter = "Layout|*.xml" }, d => this.Save(d.FileName)));
            AddButton("Open", () => Ask(new OpenFileDialog { Filter = "Layout|*.xml" }, d => this.Open(d.FileName)));

            // The fill comes first so that it takes what the docked list and buttons leave.
            this.Controls.Add(this.workArea);
            this.Controls.Add(this.list);
            this.Controls.Add(this.buttons);
        }

        private void AddButton(string text, Action click)
        {
            Button b = new Button();
            b.Text = text;
            b.AutoSize = true;
            b.Click += (sender, e) => click();
            this.buttons.Controls.Add(b);
        }

        /// <summary>
        /// Shows the dialog and, when the user accepts it, applies its result.
        /// </summary>
        private void Ask<T>(T dialog, Action<T> apply) where T : CommonDialog
        {
            using (dialog)
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    apply(dialog);
                }
            }
        }

        /// <summary>
        /// Selects the control's name in the list.
        /// </summary>
        public void SetSelection(string name)
        {
            this.list.SelectedItem = name;
        }

        internal void AddText()
        {
            BTextBox t = new BTextBox(this);
            Place(t, "TextBox", true);
            ControlMgr.AddTextBox(t);
        }

        internal void AddRectangle()
        {
            BRectangle r = new BRectangle(this);
            Place(r, "Rectangle", true);
            ControlMgr.AddRectangle(r);
        }

        internal void AddCircle()
        {
            BCircle c = new BCircle();
            Place(c, "Circle", false);
            ControlMgr.AddCircleBox(c);
        }

        internal void AddPicture()
        {
            BPictureBox p = new BPictureBox(this);
            Place(p, "Picture", true);
            ControlMgr.AddPictureBox(p);
        }

        /// <summary>
        /// Names c after kind with the first number no control on the canvas has, lists the name
        /// when listed is true, and puts c on the canvas to be moved and resized, as
        /// FormSerialisor does with a loaded control.
        /// </summary>
        private void Place(Control c, string kind, bool listed)
        {
            int n = 1;
            while (this.canvas.Controls.ContainsKey(kind + n))
            {
                n++;
            }
            c.Name = kind + n;
            if (listed)
            {
                this.list.Items.Insert(0, c.Name);
                this.list.SetSelected(0, true);
            }
            this.canvas.Controls.Add(c);
            ControlMoverOrResizer.Init(c);
            ControlMoverOrResizer.WorkType = ControlMoverOrResizer.MoveOrResize.MoveAndResize;
            c.Anchor = AnchorStyles.Right | AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Top;
        }

        /// <summary>
        /// The active control, or the canvas when none is active.
        /// </summary>
        private Control Styled
        {
            get { return ControlMgr.Active as Control ?? this.canvas; }
        }

        internal void SetBackColour(Color color)
        {
            this.Styled.BackColor = color;
        }

        internal void SetForeColour(Color color)
        {
            this.Styled.ForeColor = color;
        }

        /// <summary>
        /// Sets the font of the active control when it is a text box.
        /// </summary>
        internal void SetTextFont(Font font)
        {
            if (ControlMgr.Active is BTextBox)
            {
                ((BTextBox)ControlMgr.Active).Font = font;
            }
        }

        /// <summary>
        /// Sets the image of the active control when it is a circle or a picture box.
        /// </summary>
        internal void SetImage(Image image)
        {
            if (ControlMgr.Active is BCircle || ControlMgr.Active is BPictureBox)
            {
                ((PictureBox)ControlMgr.Active).Image = image;
            }
        }

        internal void Save(string file)
        {
            FormSerialisor.Serialise(this.workArea, file);
        }

        internal void Open(string file)
        {
            FormSerialisor.Deserialise(this.canvas, file, this, this.list);
        }
    }
}
