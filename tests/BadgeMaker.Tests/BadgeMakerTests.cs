/*
 * Builds each Form1 the way the program does and calls its action methods directly, standing in
 * for the buttons and dialogs. Clicks and mouse input go through the controls' protected handlers,
 * so overrides such as BPictureBox.OnClick and the handlers ControlMoverOrResizer attaches run as
 * they would for real input. Assertions read the canvas, the name list and ControlMgr.Active.
 * Every Form1 adds to the same static ControlMgr list, so the checks look only at the current
 * form's controls.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BadgeMaker;
using Xunit;

namespace BadgeMaker.Tests
{
    /// <summary>
    /// Uses BadgeMaker through Form1 as the program builds it. One class, so that the tests, which
    /// share ControlMgr and ControlMoverOrResizer, run one at a time.
    /// </summary>
    public class BadgeMakerTests
    {
        /// <summary>
        /// Raises a control's protected On... method, as a click or the mouse would.
        /// </summary>
        private static void Raise(Control c, string method, EventArgs e)
        {
            // The method is found by the runtime type of e, so a MouseEventArgs picks
            // OnMouseDown(MouseEventArgs) and not an overload taking EventArgs. Invoke dispatches
            // virtually, so an override on the control runs.
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null,
                new[] { e.GetType() }, null).Invoke(c, new object[] { e });
        }

        private static void Mouse(Control c, string method, int x, int y)
        {
            // x and y are in the control's own coordinates, as real mouse events give them.
            Raise(c, method, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        /// <summary>
        /// Looks the control up by the name Place or Open gave it.
        /// </summary>
        private static Control Named(Form1 form, string name)
        {
            return form.canvas.Controls[name];
        }

        private static string TempFile()
        {
            // A new GUID each call gives a name nobody uses, so the file does not exist until a
            // test writes it.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
        }

        [Fact]
        public void AddingNamesListsAndActivatesEachKind()
        {
            Form1 form = new Form1();
            form.AddText();
            form.AddRectangle();
            form.AddCircle();
            form.AddPicture();
            form.AddText();

            // The canvas keeps the order controls were added in, and the kind's number counts only
            // controls of that kind.
            Assert.Equal(new[] { "TextBox1", "Rectangle1", "Circle1", "Picture1", "TextBox2" },
                form.canvas.Controls.Cast<Control>().Select(c => c.Name));
            Assert.IsType<BCircle>(Named(form, "Circle1"));
            Assert.IsType<BPictureBox>(Named(form, "Picture1"));
            // Each name is inserted at the top, so the list runs newest first. Circle1 is missing
            // because AddCircle places it with listed set to false.
            Assert.Equal(new[] { "TextBox2", "Picture1", "Rectangle1", "TextBox1" }, form.list.Items.Cast<string>());
            Assert.Equal(0, form.list.SelectedIndex);
            Assert.Same(Named(form, "TextBox2"), ControlMgr.Active);
            // SetAsActive clears the flag on every registered control, including those from
            // earlier forms, so exactly one control on this form stays active.
            Assert.Single(form.canvas.Controls.Cast<CtrlBase>(), c => c.Active);
        }

        [Fact]
        public void ClickSelectsTheNameAndMakesTheOnlyActiveControl()
        {
            Form1 form = new Form1();
            form.AddRectangle();
            form.AddCircle();
            form.AddText();
            Control rectangle = Named(form, "Rectangle1");
            Control circle = Named(form, "Circle1");
            Control text = Named(form, "TextBox1");

            Raise(rectangle, "OnClick", EventArgs.Empty);
            Assert.Equal("Rectangle1", form.list.SelectedItem);
            Assert.Same(rectangle, ControlMgr.Active);
            Assert.Single(form.canvas.Controls.Cast<CtrlBase>(), c => c.Active);

            // A text box click also shows the caret, through the user32 stand-in under Mono.
            Raise(text, "OnClick", EventArgs.Empty);
            Assert.Equal("TextBox1", form.list.SelectedItem);
            Assert.True(((CtrlBase)text).Active);
            Assert.False(((CtrlBase)rectangle).Active);

            Raise(circle, "OnClick", EventArgs.Empty);
            Assert.Same(circle, ControlMgr.Active);
            // The list still shows TextBox1: the circle's click activates it but does not select a
            // name, as the circle has no list entry.
            Assert.Equal("TextBox1", form.list.SelectedItem);

            Raise(form.canvas, "OnClick", EventArgs.Empty);
            // A click on the canvas leaves no control active, which is what makes Styled fall back
            // to the canvas.
            Assert.Null(ControlMgr.Active);
            Assert.DoesNotContain(form.canvas.Controls.Cast<CtrlBase>(), c => c.Active);
        }

        [Fact]
        public void DragInsideMovesAndDragOnAnEdgeOrCornerResizes()
        {
            Form1 form = new Form1();
            form.AddRectangle();
            Control r = Named(form, "Rectangle1");
            r.Bounds = new Rectangle(50, 50, 100, 100);

            Mouse(r, "OnMouseMove", 50, 50);
            Assert.Equal(Cursors.SizeAll, r.Cursor);
            // The press stores start as (50+50, 50+50) = (100, 100) in the parent's coordinates.
            Mouse(r, "OnMouseDown", 50, 50);
            Mouse(r, "OnMouseMove", 80, 70);
            Mouse(r, "OnMouseUp", 50, 50);
            // dx = 50+80−100 = 30 and dy = 50+70−100 = 20, so the whole box is offset by (30, 20).
            Assert.Equal(new Rectangle(80, 70, 100, 100), r.Bounds);

            // Width 100 and X 99 ≥ 100−5 give the right edge only.
            Mouse(r, "OnMouseMove", 99, 50);
            Assert.Equal(Cursors.SizeWE, r.Cursor);
            Mouse(r, "OnMouseDown", 99, 50);
            Mouse(r, "OnMouseMove", 119, 60);
            Mouse(r, "OnMouseUp", 119, 60);
            // start is (179, 120), so dx = 80+119−179 = 20 and only the width grows, to 120.
            Assert.Equal(new Rectangle(80, 70, 120, 100), r.Bounds);

            // The top-left corner moves with the mouse, and the resize stops before the control
            // collapses.
            Mouse(r, "OnMouseMove", 0, 0);
            Assert.Equal(Cursors.SizeNWSE, r.Cursor);
            Mouse(r, "OnMouseDown", 0, 0);
            Mouse(r, "OnMouseMove", 10, -20);
            // dx = 10 and dy = −20: the left edge moves in by 10 and the top moves up by 20, while
            // the right and bottom edges stay where they were.
            Assert.Equal(new Rectangle(90, 50, 110, 120), r.Bounds);
            Mouse(r, "OnMouseMove", 500, 500);
            Mouse(r, "OnMouseUp", 0, 0);
            // dx and dy are measured from the moved Left and Top: dx = 90+500−80 = 510, capped at
            // 120−10 = 110, and dy = 480, capped at 90. That leaves a 10 by 10 box whose
            // bottom-right corner stays at (200, 170).
            Assert.Equal(new Rectangle(190, 160, 10, 10), r.Bounds);
        }

        [Fact]
        public void StylingSetsTheActiveControlOrTheCanvas()
        {
            Form1 form = new Form1();
            form.AddText();
            form.AddCircle();
            form.AddPicture();
            Control text = Named(form, "TextBox1");
            PictureBox circle = (PictureBox)Named(form, "Circle1");
            PictureBox picture = (PictureBox)Named(form, "Picture1");
            Bitmap image = new Bitmap(20, 20);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.Clear(Color.Red);
            }

            // With nothing active, Styled is the canvas.
            Raise(form.canvas, "OnClick", EventArgs.Empty);
            form.SetBackColour(Color.Yellow);
            Assert.Equal(Color.Yellow, form.canvas.BackColor);

            Raise(text, "OnClick", EventArgs.Empty);
            Font font = new Font(FontFamily.GenericSerif, 14, FontStyle.Bold);
            form.SetForeColour(Color.Blue);
            form.SetTextFont(font);
            // The image is ignored because the active control is a text box, not a circle or
            // picture box.
            form.SetImage(image);
            Assert.Equal(Color.Blue, text.ForeColor);
            Assert.Same(font, text.Font);
            Assert.Null(circle.Image);
            Assert.Null(picture.Image);

            // With no image the circle's ellipse is white, whatever its back colour.
            Raise(circle, "OnClick", EventArgs.Empty);
            form.SetBackColour(Color.Blue);
            form.SetTextFont(new Font(FontFamily.GenericMonospace, 20));
            // SetTextFont acts only on a BTextBox, so the circle keeps its font.
            Assert.NotEqual(20, circle.Font.Size);
            Bitmap painted = new Bitmap(100, 100);
            circle.DrawToBitmap(painted, new Rectangle(0, 0, 100, 100));
            Assert.Equal(Color.White.ToArgb(), painted.GetPixel(50, 50).ToArgb());

            form.SetImage(image);
            circle.DrawToBitmap(painted, new Rectangle(0, 0, 100, 100));
            // The centre pixel now shows the red image.
            Assert.Equal(Color.Red.ToArgb(), painted.GetPixel(50, 50).ToArgb());

            Raise(picture, "OnClick", EventArgs.Empty);
            form.SetImage(image);
            Assert.Same(image, picture.Image);
        }

        [Fact]
        public void SavedLayoutOpensTheSameInANewForm()
        {
            Form1 saved = new Form1();
            // Sized first: the controls are anchored to every side of the canvas.
            saved.canvas.Size = new Size(300, 200);
            saved.AddRectangle();
            saved.AddCircle();
            saved.AddPicture();
            saved.AddText();
            Named(saved, "Rectangle1").Bounds = new Rectangle(120, 40, 80, 60);
            Named(saved, "Circle1").Location = new Point(20, 150);
            // The text box was added last, so it is active and takes the fore colour and font.
            saved.SetForeColour(Color.Red);
            saved.SetTextFont(new Font(FontFamily.GenericSerif, 12, FontStyle.Italic));
            Named(saved, "TextBox1").Text = "Jane Doe";
            Raise(Named(saved, "Circle1"), "OnClick", EventArgs.Empty);
            saved.SetBackColour(Color.FromArgb(10, 20, 30));
            // The canvas click clears the active control, so the next back colour goes to the
            // canvas.
            Raise(saved.canvas, "OnClick", EventArgs.Empty);
            saved.SetBackColour(Color.LightYellow);
            string file = TempFile();
            // Save writes the work area, which holds the canvas and its controls.
            saved.Save(file);

            Form1 opened = new Form1();
            opened.Open(file);
            File.Delete(file);

            Assert.Equal(new Size(300, 200), opened.canvas.Size);
            Assert.Equal(Color.LightYellow, opened.canvas.BackColor);
            Assert.Equal(saved.canvas.Controls.Count, opened.canvas.Controls.Count);
            foreach (Control c in saved.canvas.Controls)
            {
                Control o = Named(opened, c.Name);
                Assert.Equal(c.GetType(), o.GetType());
                Assert.Equal(c.Bounds, o.Bounds);
                Assert.Equal(c.BackColor.ToArgb(), o.BackColor.ToArgb());
                Assert.Equal(c.ForeColor.ToArgb(), o.ForeColor.ToArgb());
            }
            Control text = Named(opened, "TextBox1");
            Assert.Equal("Jane Doe", text.Text);
            Assert.Equal(Named(saved, "TextBox1").Font, text.Font);
            // The list comes back in the order it had on the saved form, again without the circle.
            Assert.Equal(new[] { "TextBox1", "Picture1", "Rectangle1" }, opened.list.Items.Cast<string>());

            // What was opened can be dragged, and what is added next takes a new name.
            Control circle = Named(opened, "Circle1");
            Mouse(circle, "OnMouseDown", 50, 50);
            Mouse(circle, "OnMouseMove", 60, 50);
            Mouse(circle, "OnMouseUp", 60, 50);
            // Only dx = 60−50 = 10 applies, moving the circle from (20, 150) to (30, 150). This
            // shows that opened controls respond to dragging.
            Assert.Equal(new Point(30, 150), circle.Location);
            opened.AddText();
            // TextBox1 is already on the opened canvas, so the new text box is numbered 2.
            Assert.Equal("TextBox2", opened.list.Items[0]);
        }

        [Fact]
        public void OpeningAMissingFileChangesNothingAndUnknownElementsAreSkipped()
        {
            Form1 form = new Form1();
            Size size = form.canvas.Size;
            // The file does not exist, so opening it must leave the canvas at its size and empty.
            form.Open(TempFile());
            Assert.Equal(size, form.canvas.Size);
            Assert.Empty(form.canvas.Controls);

            string file = TempFile();
            File.WriteAllText(file, "<?xml version=\"1.0\"?><ChildForm>"
                + "<Control Type=\"System.Windows.Forms.Button\" Name=\"button1\" X=\"0\" Y=\"0\" W=\"9\" H=\"9\" />"
                + "<Control Type=\"BadgeMaker.BRectangle\" Name=\"r\" X=\"1\" Y=\"2\" W=\"30\" H=\"40\" FC=\"Black\" BC=\"Red\" />"
                + "</ChildForm>");
            form.Open(file);
            File.Delete(file);
            // The Button element is skipped and only the BRectangle is created, named r.
            Assert.Equal(new[] { "r" }, form.canvas.Controls.Cast<Control>().Select(c => c.Name));
            Assert.Equal(new[] { "r" }, form.list.Items.Cast<string>());
        }
    }
}
