/*
 * Saves a control tree to an XML file and rebuilds badge elements from it. Serialise writes a
 * ChildForm root holding one flat run of Control elements: each child of the given control and,
 * right after a Canvas element, that Canvas's own children, so nesting is not kept. Deserialise
 * walks that run in order. A Canvas entry resizes and recolours the control it was given, and each
 * BTextBox, BRectangle, BCircle or BPictureBox entry becomes a new control added to that same
 * control. Entries are matched on full type-name strings, so renaming or moving these classes
 * breaks loading of existing files.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Drawing;
using BadgeMaker;

namespace FormSerialisation
{
    public static class FormSerialisor
    {
        /// <summary>
        /// An existing file is overwritten. The declaration records Encoding.Default, which
        /// XmlDocument.Load later uses to read the file back.
        /// </summary>
        public static void Serialise(Control c, string XmlFileName)
        {
            //create an xml writer
            XmlTextWriter xmlSerialisedForm = new XmlTextWriter(XmlFileName, Encoding.Default);
            xmlSerialisedForm.Formatting = Formatting.Indented;
            //start
            xmlSerialisedForm.WriteStartDocument();
            //the root Element form
            xmlSerialisedForm.WriteStartElement("ChildForm");
            //add the form's controls recursively
            AddChildControls(xmlSerialisedForm, c);
            //close the root
            xmlSerialisedForm.WriteEndElement();
            //end
            xmlSerialisedForm.WriteEndDocument();
            xmlSerialisedForm.Flush();
            xmlSerialisedForm.Close();
        }
        
        /// <summary>
        /// Recursively add the controls to the XMLWriter stream, including their containers
        /// </summary>
        /// <param name="xmlSerialisedForm"></param>
        /// <param name="c"></param>
        private static void AddChildControls(XmlTextWriter xmlSerialisedForm, Control c)
        {
            ColorConverter myColorconvert;
            string colorName;
            FontConverter converter ;

            // Only direct children of c are visited here; descent happens solely through the
            // Canvas branch below.
            foreach (Control v in c.Controls)
            {
                //add the control's details
                xmlSerialisedForm.WriteStartElement("Control");

                // Attributes for type of control, name, and position data
                xmlSerialisedForm.WriteAttributeString("Type", v.GetType().ToString());
                xmlSerialisedForm.WriteAttributeString("Name", v.Name);
                // Left and Top are relative to the parent, so positions of Canvas children are
                // stored in canvas coordinates.
                xmlSerialisedForm.WriteAttributeString("X", v.Left.ToString());
                xmlSerialisedForm.WriteAttributeString("Y", v.Top.ToString());
                xmlSerialisedForm.WriteAttributeString("W", v.Width.ToString());
                xmlSerialisedForm.WriteAttributeString("H", v.Height.ToString());


                // ColorConverter writes a named colour as its name, such as PaleGreen, and other
                // colours as comma-separated components; ConvertFromString parses either form on
                // load.
                myColorconvert = new ColorConverter();
                colorName = myColorconvert.ConvertToString(v.ForeColor);
                xmlSerialisedForm.WriteAttributeString("FC", colorName);
                colorName = myColorconvert.ConvertToString(v.BackColor);
                xmlSerialisedForm.WriteAttributeString("BC", colorName);

                //additional properties.

                if (v.GetType().ToString() == "BadgeMaker.BTextBox")
                {
                    xmlSerialisedForm.WriteAttributeString("Text", ((TextBox)v).Text);
                    converter = new FontConverter();
                    // FontConverter packs family, size and style into one string that
                    // ConvertFromString parses back in SetControlProperties.
                    xmlSerialisedForm.WriteAttributeString("Font", converter.ConvertToString(((TextBox)v).Font));
                }

                 //close the control element
                xmlSerialisedForm.WriteEndElement();

                //if the control is the canvas, add its child controls recursively
                 if (v.GetType().ToString() == "BadgeMaker.Canvas")
                {
                    // The Canvas element was already closed above, so it is an empty tag and its
                    // children follow it as siblings at the same level.
                    AddChildControls(xmlSerialisedForm, v);
                }
                
            }
        }

        /// <summary>
        /// Returns without changing anything when the file is missing. Otherwise every entry is
        /// applied to c, so c should be the canvas that the loaded elements belong in.
        /// </summary>
        public static void Deserialise(Control c, string XmlFileName, Form1 frm, ListBox list)
      {
            if (File.Exists(XmlFileName) == false)
            {
                return;
            }
            //Load the xml document
            XmlDocument doc = new XmlDocument();
            // With XmlResolver null, external DTDs and entities named in the file are not fetched.
            doc.XmlResolver = null;
            // ChildNodes[0] is the XML declaration written by WriteStartDocument, so ChildNodes[1]
            // is the ChildForm root; anything else placed before the root would shift this index.
            doc.Load(XmlFileName);
            //get the root element - ChildForm
            XmlNode root = doc.ChildNodes[1];
            //for each control in the root recursively add child controls
            foreach (XmlNode n in root.ChildNodes)
            {
                // Entries are applied in file order. A Canvas entry precedes its own children, so
                // c is sized before the anchored elements are added and that resizing does not
                // stretch them.
                SetControlProperties(c, n, frm, list);
            }
        }

        /// <summary>
        /// Each attribute read assumes the entry has it. A missing attribute gives a null node and
        /// a NullReferenceException, and a non-numeric X, Y, W or H makes Convert.ToInt32 throw
        /// FormatException. Types with no case below are skipped.
        /// </summary>
        private static void SetControlProperties(Control currentCtrl, XmlNode n, Form1 frm, ListBox list)
        {
            string controlName = n.Attributes[("Name")].Value;
            string type = n.Attributes[("Type")].Value;
            
            switch (type)
            {
                case ("BadgeMaker.BTextBox"):
                    // The constructor's placeholder text and default colours are replaced by the
                    // saved Text, Font and colours below.
                    BTextBox t1 = new BTextBox(frm);
                    t1.Text = n.Attributes[("Text")].Value;
                    FontConverter converter1 = new FontConverter();
                    string fontName = n.Attributes[("Font")].Value;
                    Font f = converter1.ConvertFromString(fontName) as Font;
                    t1.Font = f;


                    t1.Left = Convert.ToInt32(n.Attributes[("X")].Value);
                    t1.Top = Convert.ToInt32(n.Attributes[("Y")].Value);
                    t1.Width = Convert.ToInt32(n.Attributes[("W")].Value);
                    t1.Height = Convert.ToInt32(n.Attributes[("H")].Value);
                    t1.Name = controlName;
                    // Inserting at index 0 and selecting it puts the newest loaded element at the
                    // top of the list, so loading A then B leaves B first and selected.
                    list.Items.Insert(0, controlName);
                    list.SetSelected(0, true);
                    ControlMgr.AddTextBox(t1);
                    ControlMoverOrResizer.Init(t1);
                    // WorkType is set through the type name, so it is a static value shared by all
                    // elements and is reassigned after each Init.
                    ControlMoverOrResizer.WorkType = ControlMoverOrResizer.MoveOrResize.MoveAndResize;
                    // Anchoring to all four sides makes the element stretch with its parent
                    // whenever the parent is resized after it was added.
                    t1.Anchor =  AnchorStyles.Right | AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Top;
                    currentCtrl.Controls.Add(t1);

                    // Colours are applied after the control is added and replace the constructor's
                    // BackColor.
                    ColorConverter colorconverter1 = new ColorConverter();
                    t1.BackColor = (Color)colorconverter1.ConvertFromString(n.Attributes[("BC")].Value);
                    t1.ForeColor = (Color)colorconverter1.ConvertFromString(n.Attributes[("FC")].Value);

                    break;


                case ("BadgeMaker.BRectangle"):

                    BRectangle t2 = new BRectangle(frm);
                    t2.Left = Convert.ToInt32(n.Attributes[("X")].Value);
                    t2.Top = Convert.ToInt32(n.Attributes[("Y")].Value);
                    t2.Width = Convert.ToInt32(n.Attributes[("W")].Value);
                    t2.Height = Convert.ToInt32(n.Attributes[("H")].Value);
                    t2.Name = controlName;
                    list.Items.Insert(0, controlName);
                    list.SetSelected(0, true);
                    currentCtrl.Controls.Add(t2);
                    ControlMgr.AddRectangle(t2);
                    ControlMoverOrResizer.Init(t2);
                    ControlMoverOrResizer.WorkType = ControlMoverOrResizer.MoveOrResize.MoveAndResize;
                    t2.Anchor = AnchorStyles.Right | AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Top;


                    ColorConverter colorconverter2 = new ColorConverter();
                    t2.BackColor = (Color)colorconverter2.ConvertFromString(n.Attributes[("BC")].Value);
                    t2.ForeColor = (Color)colorconverter2.ConvertFromString(n.Attributes[("FC")].Value);
                    break;
                // Circles are not added to the list.
                case ("BadgeMaker.BCircle"):
                    // BCircle takes no form, so a loaded circle cannot report a selection to
                    // Form1.
                    BCircle t3 = new BCircle();
                    t3.Left = Convert.ToInt32(n.Attributes[("X")].Value);
                    t3.Top = Convert.ToInt32(n.Attributes[("Y")].Value);
                    t3.Width = Convert.ToInt32(n.Attributes[("W")].Value);
                    t3.Height = Convert.ToInt32(n.Attributes[("H")].Value);
                    t3.Name = controlName;
                    currentCtrl.Controls.Add(t3);
                    ControlMgr.AddCircleBox(t3);
                    ControlMoverOrResizer.Init(t3);
                    ControlMoverOrResizer.WorkType = ControlMoverOrResizer.MoveOrResize.MoveAndResize;
                    t3.Anchor = AnchorStyles.Right | AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Top;

                    ColorConverter colorconverter3 = new ColorConverter();
                    t3.BackColor = (Color)colorconverter3.ConvertFromString(n.Attributes[("BC")].Value);
                    t3.ForeColor = (Color)colorconverter3.ConvertFromString(n.Attributes[("FC")].Value);
                    break;
                case ("BadgeMaker.BPictureBox"):
                    // Only the shared attributes exist for a BPictureBox entry, so it is rebuilt
                    // from position, size and colours on top of whatever BPictureBox(frm) sets up.
                    BPictureBox t4 = new BPictureBox(frm);
                    t4.Left = Convert.ToInt32(n.Attributes[("X")].Value);
                    t4.Top = Convert.ToInt32(n.Attributes[("Y")].Value);
                    t4.Width = Convert.ToInt32(n.Attributes[("W")].Value);
                    t4.Height = Convert.ToInt32(n.Attributes[("H")].Value);
                    t4.Name = controlName;
                    list.Items.Insert(0, controlName);
                    list.SetSelected(0, true);
                    currentCtrl.Controls.Add(t4);
                    ControlMgr.AddPictureBox(t4);
                    ControlMoverOrResizer.Init(t4);
                    ControlMoverOrResizer.WorkType = ControlMoverOrResizer.MoveOrResize.MoveAndResize;
                    t4.Anchor = AnchorStyles.Right | AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Top;

                    ColorConverter colorconverter4 = new ColorConverter();
                    t4.BackColor = (Color)colorconverter4.ConvertFromString(n.Attributes[("BC")].Value);
                    t4.ForeColor = (Color)colorconverter4.ConvertFromString(n.Attributes[("FC")].Value);
                    break;

                case "BadgeMaker.Canvas":
                    // A Canvas entry creates nothing. The given control itself is moved to the
                    // origin, sized from W and H and renamed, and the saved X and Y are not read.
                    currentCtrl.Left = 0;
                    currentCtrl.Top = 0;
                    currentCtrl.Width = Convert.ToInt32(n.Attributes[("W")].Value);
                    currentCtrl.Height = Convert.ToInt32(n.Attributes[("H")].Value);
                    currentCtrl.Name = controlName;

                    // Canvas colours round-trip through the same converter strings that
                    // AddChildControls wrote.
                    ColorConverter colorconverter5 = new ColorConverter();
                    currentCtrl.BackColor = (Color)colorconverter5.ConvertFromString(n.Attributes[("BC")].Value);
                    currentCtrl.ForeColor = (Color)colorconverter5.ConvertFromString(n.Attributes[("FC")].Value);
                    break;
            }
        }
    }
}
