/*
 * Edits one template entry of a FindNccs module: the entry at `Listmodels[Selectindex - 1]`, where
 * `Selectindex` counts from 1. On load, the form takes the module from `ModuleObjBase` and copies
 * the entry's settings into the controls. It then runs an NCC search on the entry's model image
 * and shifts the stored contour to the match, so the preview window shows it in green. After that,
 * each control's change handler writes its value straight back into the same entry. The buttons
 * and radio buttons hand region drawing, template creation and brush painting over to FindNccs.
 * The last constructed form is also reachable through the static `Instance`.
 */
using ChoiceTech.Halcon.Control;
using HalconDotNet;
using Kintai.Vision;
using plugins;
using QT.VisionWindow;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZenviNo
{
    public class UI_SetModels : UI_Basewin
    {
        /// <summary>
        /// Set by every constructor call and never cleared here, so `Instance` returns the most
        /// recently built form, even after it has been closed.
        /// </summary>
        private static UI_SetModels m_instance;

        /// <summary>
        /// Null until the Load handler assigns it, so any handler that reaches it before Load would
        /// throw `NullReferenceException`.
        /// </summary>
        private FindNccs s_FindModels;

        private Panel panel2;

        private TableLayoutPanel tableLayoutPanel1;

        private TableLayoutPanel tableLayoutPanel2;

        private TabControl tabControl1;

        private TabPage tabPage1;

        private Panel panel7;

        private Label label1;

        private Panel panel3;

        private Button button4;

        private Panel panel6;

        public Panel panel4;

        public Controls.CNumericUpDown cNumericUpDown1;

        public Controls.CNumericUpDown cMinContrast;

        private Panel panel10;

        private Label label8;

        private Label label7;

        public Controls.CComboBox cNumleve;

        private Label label2;

        public Controls.CComboBox cComboBox1;

        public Controls.CNumericUpDown nud_angleRange;

        public Controls.CNumericUpDown nud_angleStart;

        public Label label23;

        public Label label90;

        private Panel panel5;

        private Label label5;

        private Button button5;

        private Button button6;

        private TabPage tabPage2;

        public Button button12;

        public Panel panel17;

        private Label label10;

        internal RadioButton radioButton2;

        public RadioButton radioButton1;

        internal RadioButton radioButton3;

        public Button button7;

        public Button button8;

        public Button button9;

        public Button button10;

        private Panel panel11;

        private Label label11;

        /// <summary>
        /// True only while Load fills the controls. Only the template-name handler checks it, so
        /// filling the name box does not write the name back into the entry.
        /// </summary>
        private bool loadfrom = false;

        /// <summary>
        /// Sits at the same location as `Createpand` and starts hidden. The learn button on
        /// `Createpand` shows it, and its own learn and cancel buttons hide it again.
        /// </summary>
        public Panel ModelPanl;

        private Button button11;

        private Button button13;

        private Label label16;

        private Panel panel12;

        internal HWindow_Final hWindow_Final1;

        internal Panel Createpand;

        private Label label13;

        internal Label label14;

        public CheckBox stepangle;

        private Controls.CNumericUpDown Anglestep;

        public Label label30;

        private Button button14;

        private Panel panel13;

        public Label label15;

        private Controls.CTextBox cTextBox1;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Returns the static reference set in the constructor. It is null until the first form is
        /// created.
        /// </summary>
        public static UI_SetModels Instance
        {
            get
            {
                return m_instance;
            }
        }

        public UI_SetModels()
        {
            InitializeComponent();
            // Assigned after `InitializeComponent`, so a control event raised during designer
            // setup cannot reach this form through `Instance`.
            m_instance = this;
        }

        /// <summary>
        /// Clears `OpendModel` before asking FindNccs to draw a region, then shows the panel whose
        /// learn button calls `CreateAndShow`.
        /// </summary>
        private void button6_Click(object sender, EventArgs e)
        {
            s_FindModels.OpendModel = false;
            this.ModelPanl.Visible = true;
            s_FindModels.DrawRegion();
            this.Createpand.Visible = true;
        }

        private void button3_Click(object sender, EventArgs e)
        {
        }

        private void UI_SetModels_Load(object sender, EventArgs e)
        {
            loadfrom = true;

            // The cast throws `InvalidCastException` if the attached module is not a FindNccs, and
            // every later handler depends on this field.
            s_FindModels = (FindNccs)base.ModuleObjBase;
            hWindow_Final1.HobjectToHimage(s_FindModels.standardImage);
            if (s_FindModels.ModelRegion != null)
            {
            }
            // `Selectindex` is used as a 1-based position. A value of 0, or one above the list
            // count, makes every access in this form throw.
            cTextBox1.TextStr = s_FindModels.Listmodels[s_FindModels.Selectindex - 1].Modelname;
            // Maps the stored polarity string to its display text. A stored value outside these
            // four cases leaves the combo box on its designer default.
            switch (s_FindModels.Listmodels[s_FindModels.Selectindex - 1].polarity)
            {
                case "use_polarity":
                    cComboBox1.TextStr = "使用极性";
                    break;
                case "ignore_global_polarity":
                    cComboBox1.TextStr = "忽略全局极性";
                    break;
                case "ignore_local_polarity":
                    cComboBox1.TextStr = "忽略局部极性";
                    break;
                case "ignore_color_polarity":
                    cComboBox1.TextStr = "忽略颜色极性";
                    break;
            }
            nud_angleStart.Value = s_FindModels.Listmodels[s_FindModels.Selectindex - 1].startAngle;
            nud_angleRange.Value = s_FindModels.Listmodels[s_FindModels.Selectindex - 1].angleRange;

            // `Numtype` false means a single fixed pyramid level, which is shown in the combo box.
            // True means the custom start and end levels, which are edited in `panel4` and only
            // visible in that case.
            if (!s_FindModels.Listmodels[s_FindModels.Selectindex-1].Numtype)
            {
                panel4.Visible = false;
                cNumleve.TextStr = s_FindModels.Listmodels[s_FindModels.Selectindex-1].numlevel.ToString();
            }
            else
            {
                panel4.Visible = true;
                cNumleve.TextStr = "自定义";
                cMinContrast.Value = s_FindModels.Listmodels[s_FindModels.Selectindex-1].starnum;
                cNumericUpDown1.Value = s_FindModels.Listmodels[s_FindModels.Selectindex-1].endnum;

            }

            Anglestep.Value = s_FindModels.Listmodels[s_FindModels.Selectindex-1].angleStep;
            stepangle.Checked = s_FindModels.Listmodels[s_FindModels.Selectindex-1].Autoanglestep;

            HTuple Ro, Column, Angle, Scale;
            // Asks for one match with subpixel refinement, using the entry's angle range and
            // minimum score. The first two outputs are the match row and column, in that order.
            s_FindModels.Listmodels[s_FindModels.Selectindex - 1].Modelimage.FindNccModel(s_FindModels.Listmodels[s_FindModels.Selectindex - 1].NmodelID, s_FindModels.Listmodels[s_FindModels.Selectindex - 1].startAngle, s_FindModels.Listmodels[s_FindModels.Selectindex - 1].angleRange, s_FindModels.Listmodels[s_FindModels.Selectindex - 1].minScore, 1, 0.5, "true", 0, out Column, out Ro, out Angle, out Scale);
            HHomMat2D homMat2D = new HHomMat2D();
            homMat2D.HomMat2dIdentity();
            HTuple Column2 = new HTuple();
            HTuple Row2 = new HTuple();
            // A contour that is missing or uninitialised is replaced by the first region of
            // `M_regions`, so at least one region must exist in that case.
            if (s_FindModels.Listmodels[s_FindModels.Selectindex - 1].contour != null && s_FindModels.Listmodels[s_FindModels.Selectindex - 1].contour.IsInitialized())
            {
                s_FindModels.Listmodels[s_FindModels.Selectindex - 1].contour.AreaCenter(out Column2, out Row2);
            }
            else
            {
                s_FindModels.Listmodels[s_FindModels.Selectindex - 1].M_regions[0].getRegion().AreaCenter(out Column2, out Row2);
                s_FindModels.Listmodels[s_FindModels.Selectindex - 1].contour = s_FindModels.Listmodels[s_FindModels.Selectindex - 1].M_regions[0].getRegion();
            }
            // Two pure shifts applied to the identity matrix. The first subtracts the centre chosen
            // above, the second adds the position returned by the search.
            homMat2D = homMat2D.HomMat2dTranslate(-Column2, -Row2);
            // `AreaCenter` also yields the row first, so both translations keep rows with rows.
            // Example: a centre at (100, 200) and a match at (150, 260) give a net shift of +50
            // rows and +60 columns. Because the current centre is subtracted first, the result
            // depends only on the match position, however often Load runs.
            homMat2D = homMat2D.HomMat2dTranslate(Column, Ro);
            // The shifted region replaces the stored contour.
            s_FindModels.Listmodels[s_FindModels.Selectindex - 1].contour = homMat2D.AffineTransRegion(s_FindModels.Listmodels[s_FindModels.Selectindex - 1].contour, "nearest_neighbor");

            // Draws over the image loaded into the window at the start of Load.
            hWindow_Final1.DispObj(s_FindModels.Listmodels[s_FindModels.Selectindex - 1].contour, "green");

            // Cleared at the very end, so an exception earlier in Load leaves it true and the name
            // box stops writing names back.
            loadfrom = false;
        }

        /// <summary>
        /// Builds the template from the drawn region through FindNccs, then hides the confirm
        /// panel. `OpendModel` keeps whatever value was set last, false when this path started from
        /// the learn button.
        /// </summary>
        private void button13_Click(object sender, EventArgs e)
        {
            s_FindModels.CreateAndShow();
            this.ModelPanl.Visible = false;
        }

        private void button4_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Only hides the confirm panel. Any region already drawn stays as FindNccs left it.
        /// </summary>
        private void button11_Click(object sender, EventArgs e)
        {
            ModelPanl.Visible = false;
        }

        private void button5_Click(object sender, EventArgs e)
        {

        }

        private void cbx_searchRegionType_SelectedIndexChanged()
        {

            s_FindModels.DrawSearchRegion();
        }

        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Highlights the draw choice in bold and colour, turns on FindNccs draw mode and passes
        /// the clicked radio button to `Work`. Afterwards it redisplays the model image with the
        /// contour. Errors are logged rather than raised.
        /// </summary>
        private void radioButton2_Click(object sender, EventArgs e)
        {
            try
            {
                radioButton2.ForeColor = Color.FromArgb(18, 150, 219);
                radioButton1.ForeColor = Color.Black;
                radioButton3.ForeColor = Color.Black;

                radioButton2.Font = new Font(radioButton2.Font.Name, radioButton2.Font.Size, FontStyle.Bold);
                radioButton1.Font = new Font(radioButton1.Font.Name, radioButton1.Font.Size, FontStyle.Regular);
                radioButton3.Font = new Font(radioButton3.Font.Name, radioButton3.Font.Size, FontStyle.Regular);

                s_FindModels.drawMode = true;
                s_FindModels.Work(sender);
                hWindow_Final1.HobjectToHimage(s_FindModels.Listmodels[s_FindModels.Selectindex-1].Modelimage);
                hWindow_Final1.DispObj(s_FindModels.Listmodels[s_FindModels.Selectindex - 1].contour, "green");


            }
            catch (Exception ex)
            {
                Log.SaveError(ex);
            }
        }

        /// <summary>
        /// Same sequence as the draw choice, but with the erase radio button as the sender passed
        /// to `Work`, so FindNccs receives the erase control.
        /// </summary>
        private void radioButton3_Click(object sender, EventArgs e)
        {
            try
            {
                radioButton3.ForeColor = Color.FromArgb(18, 150, 219);
                radioButton1.ForeColor = Color.Black;
                radioButton2.ForeColor = Color.Black;
                radioButton2.ForeColor = Color.Black;

                radioButton3.Font = new Font(radioButton3.Font.Name, radioButton3.Font.Size, FontStyle.Bold);
                radioButton1.Font = new Font(radioButton1.Font.Name, radioButton1.Font.Size, FontStyle.Regular);
                radioButton2.Font = new Font(radioButton2.Font.Name, radioButton2.Font.Size, FontStyle.Regular);
                radioButton2.Font = new Font(radioButton2.Font.Name, radioButton2.Font.Size, FontStyle.Regular);


                s_FindModels.drawMode = true;

                s_FindModels.Work(sender);
                hWindow_Final1.HobjectToHimage(s_FindModels.Listmodels[s_FindModels.Selectindex - 1].Modelimage);
                hWindow_Final1.DispObj(s_FindModels.Listmodels[s_FindModels.Selectindex - 1].contour, "green");
            }
            catch (Exception ex)
            {
                Log.SaveError(ex);
            }
        }

        /// <summary>
        /// Returns to plain display. It clears draw mode without calling `Work`, and it has no
        /// exception handling.
        /// </summary>
        private void radioButton1_Click(object sender, EventArgs e)
        {
            radioButton1.ForeColor = Color.FromArgb(18, 150, 219);
            radioButton2.ForeColor = Color.Black;
            radioButton3.ForeColor = Color.Black;

            radioButton1.Font = new Font(radioButton1.Font.Name, radioButton1.Font.Size, FontStyle.Bold);
            radioButton2.Font = new Font(radioButton2.Font.Name, radioButton2.Font.Size, FontStyle.Regular);
            radioButton3.Font = new Font(radioButton3.Font.Name, radioButton3.Font.Size, FontStyle.Regular);

            s_FindModels.drawMode = false;
        }

        /// <summary>
        /// Sets `OpendModel` to true before `CreateAndShow`, unlike the learn path, which sets it
        /// to false. Failures are logged.
        /// </summary>
        private void button14_Click(object sender, EventArgs e)
        {
            try
            {
                s_FindModels.OpendModel = true;
                s_FindModels.CreateAndShow();
            }
            catch (Exception ex)
            {
                Log.SaveError(ex);
            }
        }

        /// <summary>
        /// Notifies the static `Changename` subscribers, if any, after the form closes, for example
        /// so that a renamed template can be picked up elsewhere.
        /// </summary>
        private void UI_SetModels_FormClosed(object sender, FormClosedEventArgs e)
        {
            FindNccs.Changename?.Invoke();
        }

        private void cTextBox1_TextStrChanged(string textStr)
        {
            // Skipped while Load is filling the box. Otherwise each text change renames the entry
            // immediately.
            if(!loadfrom)
            s_FindModels.Listmodels[s_FindModels.Selectindex - 1].Modelname = cTextBox1.TextStr;
        }

        private void nud_minScore_ValueChanged(double value)
        {
            s_FindModels.Listmodels[s_FindModels.Selectindex - 1].minScore = value;
        }

        private void nud_matchNum_ValueChanged(double value)
        {
            s_FindModels.Listmodels[s_FindModels.Selectindex - 1].matchNum = (int)value;
        }

        private void fNumGreed_ValueChanged(double value)
        {
            s_FindModels.Listmodels[s_FindModels.Selectindex - 1].m_greediness = value;
        }

        private void cNumericUpDown2_ValueChanged(double value)
        {
            s_FindModels.Listmodels[s_FindModels.Selectindex - 1].m_maxover = value;
        }

        /// <summary>
        /// The reverse of the mapping in Load. Any other text falls back to `use_polarity`.
        /// </summary>
        private void cComboBox1_SelectedIndexChanged()
        {
            string option = cComboBox1.TextStr;
            switch (option)
            {
                case "使用极性":
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].polarity = "use_polarity";
                    break;
                case "忽略全局极性":
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].polarity = "ignore_global_polarity";
                    break;
                case "忽略局部极性":
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].polarity = "ignore_local_polarity";
                    break;
                case "忽略颜色极性":
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].polarity = "ignore_color_polarity";
                    break;
                default:
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].polarity = "use_polarity";
                    break;
            }
        }

        private void nud_angleStart_ValueChanged(double value)
        {
            try
            {
                s_FindModels.Listmodels[s_FindModels.Selectindex - 1].startAngle = value;
            }
            catch (Exception ex)
            {
                Log.SaveError(ex);
            }
        }

        private void nud_angleRange_ValueChanged(double value)
        {
            try
            {
                s_FindModels.Listmodels[s_FindModels.Selectindex - 1].angleRange = value;
            }
            catch (Exception ex)
            {
                Log.SaveError(ex);
            }
        }

        private void numericUpDown1_ValueChanged(double value)
        {
            s_FindModels.Listmodels[s_FindModels.Selectindex - 1].minScale = value;
        }

        private void numericUpDown2_ValueChanged(double value)
        {
            s_FindModels.Listmodels[s_FindModels.Selectindex - 1].maxScale = value;
        }

        private void Anglestep_ValueChanged(double value)
        {
            try
            {
                s_FindModels.Listmodels[s_FindModels.Selectindex - 1].angleStep = value;
            }
            catch (Exception ex)
            {
                Log.SaveError(ex);
            }
        }

        private void stepangle_CheckedChanged(object sender, EventArgs e)
        {
            s_FindModels.Listmodels[s_FindModels.Selectindex - 1].Autoanglestep = stepangle.Checked;
        }

        /// <summary>
        /// Each numeric item sets a fixed level and hides the custom panel. The custom item only
        /// shows the panel and sets `Numtype`, so `starnum` and `endnum` keep their last values.
        /// </summary>
        private void cNumleve_SelectedIndexChanged()
        {
            string option = cNumleve.TextStr;
            switch (option)
            {
                case "自定义":
                    panel4.Visible = true;
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].Numtype = true;
                    break;

                case "0":
                    panel4.Visible = false;
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].Numtype = false;
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].numlevel = 0;
                    break;

                case "1":
                    panel4.Visible = false;
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].Numtype = false;
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].numlevel = 1;
                    break;

                case "2":
                    panel4.Visible = false;
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].Numtype = false;
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].numlevel = 2;
                    break;

                case "3":
                    panel4.Visible = false;
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].Numtype = false;
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].numlevel = 3;
                    break;

                case "4":
                    panel4.Visible = false;
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].Numtype = false;
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].numlevel = 4;
                    break;
                case "5":
                    panel4.Visible = false;
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].Numtype = false;
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].numlevel = 5;
                    break;
                case "6":
                    panel4.Visible = false;
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].Numtype = false;
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].numlevel = 6;
                    break;
                case "7":
                    panel4.Visible = false;
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].Numtype = false;
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].numlevel = 7;
                    break;
                case "8":
                    panel4.Visible = false;
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].Numtype = false;
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].numlevel = 8;
                    break;
                case "9":
                    panel4.Visible = false;
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].Numtype = false;
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].numlevel = 9;
                    break;
                case "10":
                    panel4.Visible = false;
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].Numtype = false;
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].numlevel = 10;
                    break;
                // The auto item stores the same state as "0": `Numtype` false and level 0.
                case "自动":
                    panel4.Visible = false;
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].Numtype = false;
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].numlevel = 0;
                    break;
                // Unknown text resets only the level. `Numtype` and the panel's visibility stay as
                // they were.
                default:
                    s_FindModels.Listmodels[s_FindModels.Selectindex - 1].numlevel = 0;
                    break;

            }
        }

        private void cMinContrast_ValueChanged(double value)
        {
            // Truncates toward zero, so 3.9 would be stored as 3. These controls are set to 0
            // decimal places.
            s_FindModels.Listmodels[s_FindModels.Selectindex - 1].starnum = (int)value;
        }

        private void cNumericUpDown1_ValueChanged(double value)
        {
            s_FindModels.Listmodels[s_FindModels.Selectindex - 1].endnum = (int)value;
        }

        /// <summary>
        /// Empties the existing `final_region` object in place rather than assigning a new region,
        /// so other holders of the same object also see it empty.
        /// </summary>
        private void button12_Click(object sender, EventArgs e)
        {
            s_FindModels.Listmodels[s_FindModels.Selectindex - 1].final_region.GenEmptyRegion();
        }

        /// <summary>
        /// The four brush buttons differ only in radius: 6, 16, 26 and 36, for `button7`,
        /// `button8`, `button10` and `button9`. That matches their left-to-right order in the
        /// layout. The circle is centred at (50, 50).
        /// </summary>
        private void button7_Click(object sender, EventArgs e)
        {
            HRegion region = new HRegion();
            region.GenCircle(50, 50, 6);
            // Both fields receive the same `HRegion` instance, so a later change made through one
            // field is visible through the other.
            s_FindModels.Listmodels[s_FindModels.Selectindex - 1].brush_region = region;
            s_FindModels.Listmodels[s_FindModels.Selectindex - 1].brush_region111 = region;
        }

        private void button8_Click(object sender, EventArgs e)
        {
            HRegion region = new HRegion();
            region.GenCircle(50, 50, 16);
            s_FindModels.Listmodels[s_FindModels.Selectindex - 1].brush_region = region;
            s_FindModels.Listmodels[s_FindModels.Selectindex - 1].brush_region111 = region;
        }

        private void button10_Click(object sender, EventArgs e)
        {
            HRegion region = new HRegion();
            region.GenCircle(50, 50, 26);
            s_FindModels.Listmodels[s_FindModels.Selectindex - 1].brush_region = region;
            s_FindModels.Listmodels[s_FindModels.Selectindex - 1].brush_region111 = region;
        }

        private void button9_Click(object sender, EventArgs e)
        {
            HRegion region = new HRegion();
            region.GenCircle(50, 50, 36);
            s_FindModels.Listmodels[s_FindModels.Selectindex - 1].brush_region = region;
            s_FindModels.Listmodels[s_FindModels.Selectindex - 1].brush_region111 = region;
        }

        /// <summary>
        /// Releases the designer's component container when disposing from code, then lets the base
        /// form dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each handler is attached after its control's initial value is set, so these defaults
        /// never reach `s_FindModels`, which is still null here. The decimal arrays use the
        /// `System.Decimal` bit layout: a high word of `int.MinValue` makes the value negative, and
        /// 65536 sets one decimal place. So `cNumericUpDown1` spans -10 to 10, `nud_angleStart`
        /// spans -180 to 0, and `Anglestep` spans 0.1 to 100. The form is fixed at 762 by 558.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UI_SetModels));
            panel2 = new Panel();
            tableLayoutPanel1 = new TableLayoutPanel();
            tableLayoutPanel2 = new TableLayoutPanel();
            tabControl1 = new TabControl();
            tabPage1 = new TabPage();
            stepangle = new CheckBox();
            panel4 = new Panel();
            cNumericUpDown1 = new Controls.CNumericUpDown();
            cMinContrast = new Controls.CNumericUpDown();
            panel10 = new Panel();
            label8 = new Label();
            label7 = new Label();
            cNumleve = new Controls.CComboBox();
            Anglestep = new Controls.CNumericUpDown();
            label30 = new Label();
            label15 = new Label();
            cTextBox1 = new Controls.CTextBox();
            label2 = new Label();
            panel13 = new Panel();
            ModelPanl = new Panel();
            button11 = new Button();
            button13 = new Button();
            label16 = new Label();
            panel5 = new Panel();
            label5 = new Label();
            cComboBox1 = new Controls.CComboBox();
            nud_angleRange = new Controls.CNumericUpDown();
            nud_angleStart = new Controls.CNumericUpDown();
            label23 = new Label();
            label90 = new Label();
            panel7 = new Panel();
            label1 = new Label();
            Createpand = new Panel();
            button6 = new Button();
            button5 = new Button();
            tabPage2 = new TabPage();
            panel11 = new Panel();
            label11 = new Label();
            button12 = new Button();
            panel17 = new Panel();
            label10 = new Label();
            radioButton2 = new RadioButton();
            radioButton1 = new RadioButton();
            radioButton3 = new RadioButton();
            button7 = new Button();
            button8 = new Button();
            button9 = new Button();
            button10 = new Button();
            panel12 = new Panel();
            hWindow_Final1 = new HWindow_Final();
            panel3 = new Panel();
            label14 = new Label();
            label13 = new Label();
            button4 = new Button();
            button14 = new Button();
            panel6 = new Panel();
            panel2.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            panel4.SuspendLayout();
            ModelPanl.SuspendLayout();
            panel5.SuspendLayout();
            panel7.SuspendLayout();
            Createpand.SuspendLayout();
            tabPage2.SuspendLayout();
            panel11.SuspendLayout();
            panel17.SuspendLayout();
            panel12.SuspendLayout();
            panel3.SuspendLayout();
            SuspendLayout();
            lbl_title.Size = new Size(56, 17);
            lbl_title.Text = "模板设置";
            panel2.BackColor = Color.White;
            panel2.Controls.Add(tableLayoutPanel1);
            panel2.Location = new Point(2, 25);
            panel2.Name = "panel2";
            panel2.Size = new Size(759, 531);
            panel2.TabIndex = 2;
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 0);
            tableLayoutPanel1.Controls.Add(panel3, 0, 1);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 87.3823F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 12.6177F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new Size(759, 531);
            tableLayoutPanel1.TabIndex = 0;
            tableLayoutPanel2.ColumnCount = 2;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 66.66666F));
            tableLayoutPanel2.Controls.Add(tabControl1, 0, 0);
            tableLayoutPanel2.Controls.Add(panel12, 1, 0);
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Location = new Point(3, 3);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel2.Size = new Size(753, 458);
            tableLayoutPanel2.TabIndex = 0;
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage2);
            tabControl1.Dock = DockStyle.Fill;
            tabControl1.Location = new Point(3, 3);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new Size(245, 452);
            tabControl1.TabIndex = 1;
            tabPage1.Controls.Add(stepangle);
            tabPage1.Controls.Add(panel4);
            tabPage1.Controls.Add(cNumleve);
            tabPage1.Controls.Add(Anglestep);
            tabPage1.Controls.Add(label30);
            tabPage1.Controls.Add(label15);
            tabPage1.Controls.Add(cTextBox1);
            tabPage1.Controls.Add(label2);
            tabPage1.Controls.Add(panel13);
            tabPage1.Controls.Add(ModelPanl);
            tabPage1.Controls.Add(panel5);
            tabPage1.Controls.Add(cComboBox1);
            tabPage1.Controls.Add(nud_angleRange);
            tabPage1.Controls.Add(nud_angleStart);
            tabPage1.Controls.Add(label23);
            tabPage1.Controls.Add(label90);
            tabPage1.Controls.Add(panel7);
            tabPage1.Controls.Add(Createpand);
            tabPage1.Location = new Point(4, 22);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new Padding(3);
            tabPage1.Size = new Size(237, 426);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "基本参数";
            tabPage1.UseVisualStyleBackColor = true;
            stepangle.AutoSize = true;
            stepangle.Checked = true;
            stepangle.CheckState = CheckState.Checked;
            stepangle.Cursor = Cursors.Hand;
            stepangle.Location = new Point(177, 261);
            stepangle.Margin = new Padding(2);
            stepangle.Name = "stepangle";
            stepangle.Size = new Size(48, 16);
            stepangle.TabIndex = 259;
            stepangle.Text = "自动";
            stepangle.UseVisualStyleBackColor = true;
            stepangle.CheckedChanged += stepangle_CheckedChanged;
            panel4.Controls.Add(cNumericUpDown1);
            panel4.Controls.Add(cMinContrast);
            panel4.Controls.Add(panel10);
            panel4.Controls.Add(label8);
            panel4.Controls.Add(label7);
            panel4.Location = new Point(12, 317);
            panel4.Name = "panel4";
            panel4.Size = new Size(213, 62);
            panel4.TabIndex = 243;
            cNumericUpDown1.BackColor = Color.White;
            cNumericUpDown1.DecimalPlaces = 0;
            cNumericUpDown1.Font = new Font("微软雅黑", 9F);
            cNumericUpDown1.Incremeent = new decimal(new int[] { 1, 0, 0, 0 });
            cNumericUpDown1.Location = new Point(87, 29);
            cNumericUpDown1.Margin = new Padding(3, 4, 3, 4);
            cNumericUpDown1.MaximumSize = new Size(300, 28);
            cNumericUpDown1.MaxValue = new decimal(new int[] { 10, 0, 0, 0 });
            cNumericUpDown1.MinimumSize = new Size(50, 28);
            cNumericUpDown1.MinValue = new decimal(new int[] { 10, 0, 0, int.MinValue });
            cNumericUpDown1.Name = "cNumericUpDown1";
            cNumericUpDown1.Size = new Size(116, 28);
            cNumericUpDown1.TabIndex = 229;
            cNumericUpDown1.Value = 0D;
            cNumericUpDown1.ValueChanged += cNumericUpDown1_ValueChanged;
            cMinContrast.BackColor = Color.White;
            cMinContrast.DecimalPlaces = 0;
            cMinContrast.Font = new Font("微软雅黑", 9F);
            cMinContrast.Incremeent = new decimal(new int[] { 1, 0, 0, 0 });
            cMinContrast.Location = new Point(87, 3);
            cMinContrast.Margin = new Padding(3, 4, 3, 4);
            cMinContrast.MaximumSize = new Size(300, 28);
            cMinContrast.MaxValue = new decimal(new int[] { 10, 0, 0, 0 });
            cMinContrast.MinimumSize = new Size(50, 28);
            cMinContrast.MinValue = new decimal(new int[] { 0, 0, 0, 0 });
            cMinContrast.Name = "cMinContrast";
            cMinContrast.Size = new Size(116, 28);
            cMinContrast.TabIndex = 228;
            cMinContrast.Value = 0D;
            cMinContrast.ValueChanged += cMinContrast_ValueChanged;
            panel10.BackColor = Color.FromArgb(26, 106, 175);
            panel10.Location = new Point(6, 57);
            panel10.Name = "panel10";
            panel10.Size = new Size(200, 1);
            panel10.TabIndex = 227;
            label8.AutoSize = true;
            label8.Location = new Point(6, 38);
            label8.Name = "label8";
            label8.Size = new Size(65, 12);
            label8.TabIndex = 226;
            label8.Text = "结束层数：";
            label7.AutoSize = true;
            label7.Location = new Point(6, 11);
            label7.Name = "label7";
            label7.Size = new Size(77, 12);
            label7.TabIndex = 225;
            label7.Text = "金字塔层数：";
            cNumleve.BackColor = Color.White;
            cNumleve.CanEdit = false;
            cNumleve.Font = new Font("微软雅黑", 9F);
            cNumleve.Items = new string[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "自动", "自定义" };
            cNumleve.Location = new Point(87, 286);
            cNumleve.Margin = new Padding(3, 4, 3, 4);
            cNumleve.Name = "cNumleve";
            cNumleve.SelectedIndex = 4;
            cNumleve.Size = new Size(130, 26);
            cNumleve.TabIndex = 244;
            cNumleve.TextStr = "4";
            cNumleve.SelectedIndexChanged += cNumleve_SelectedIndexChanged;
            Anglestep.BackColor = Color.White;
            Anglestep.DecimalPlaces = 1;
            Anglestep.Font = new Font("微软雅黑", 9F);
            Anglestep.Incremeent = new decimal(new int[] { 1, 0, 0, 65536 });
            Anglestep.Location = new Point(57, 249);
            Anglestep.Margin = new Padding(3, 4, 3, 4);
            Anglestep.MaximumSize = new Size(300, 28);
            Anglestep.MaxValue = new decimal(new int[] { 100, 0, 0, 0 });
            Anglestep.MinimumSize = new Size(50, 28);
            Anglestep.MinValue = new decimal(new int[] { 1, 0, 0, 65536 });
            Anglestep.Name = "Anglestep";
            Anglestep.Size = new Size(104, 28);
            Anglestep.TabIndex = 258;
            Anglestep.Value = 0.1D;
            Anglestep.ValueChanged += Anglestep_ValueChanged;
            label30.AutoSize = true;
            label30.Font = new Font("微软雅黑", 9F);
            label30.Location = new Point(12, 254);
            label30.Name = "label30";
            label30.Size = new Size(44, 17);
            label30.TabIndex = 257;
            label30.Text = "步长：";
            label15.AutoSize = true;
            label15.Font = new Font("微软雅黑", 9F);
            label15.Location = new Point(3, 134);
            label15.Name = "label15";
            label15.Size = new Size(68, 17);
            label15.TabIndex = 252;
            label15.Text = "模板名称：";
            cTextBox1.BackColor = Color.White;
            cTextBox1.DefaultText = "";
            cTextBox1.Font = new Font("微软雅黑", 9F);
            cTextBox1.Location = new Point(75, 129);
            cTextBox1.Margin = new Padding(3, 4, 3, 4);
            cTextBox1.MaximumSize = new Size(400, 22);
            cTextBox1.MinimumSize = new Size(20, 22);
            cTextBox1.Name = "cTextBox1";
            cTextBox1.PasswordChar = false;
            cTextBox1.Size = new Size(155, 22);
            cTextBox1.TabIndex = 251;
            cTextBox1.TextStr = "";
            cTextBox1.TextStrChanged += cTextBox1_TextStrChanged;
            label2.AutoSize = true;
            label2.Location = new Point(12, 292);
            label2.Name = "label2";
            label2.Size = new Size(65, 12);
            label2.TabIndex = 245;
            label2.Text = "精细程度：";
            panel13.BackColor = Color.FromArgb(26, 106, 175);
            panel13.Location = new Point(3, 167);
            panel13.Name = "panel13";
            panel13.Size = new Size(234, 1);
            panel13.TabIndex = 6;
            ModelPanl.Controls.Add(button11);
            ModelPanl.Controls.Add(button13);
            ModelPanl.Controls.Add(label16);
            ModelPanl.Location = new Point(3, 28);
            ModelPanl.Name = "ModelPanl";
            ModelPanl.Size = new Size(231, 65);
            ModelPanl.TabIndex = 249;
            ModelPanl.Visible = false;
            button11.FlatStyle = FlatStyle.Flat;
            button11.Location = new Point(133, 27);
            button11.Name = "button11";
            button11.Size = new Size(78, 34);
            button11.TabIndex = 8;
            button11.Text = "取消";
            button11.UseVisualStyleBackColor = true;
            button11.Click += button11_Click;
            button13.FlatStyle = FlatStyle.Flat;
            button13.Location = new Point(18, 27);
            button13.Name = "button13";
            button13.Size = new Size(78, 34);
            button13.TabIndex = 7;
            button13.Text = "学习";
            button13.UseVisualStyleBackColor = true;
            button13.Click += button13_Click;
            label16.AutoSize = true;
            label16.Location = new Point(39, 5);
            label16.Name = "label16";
            label16.Size = new Size(161, 12);
            label16.TabIndex = 0;
            label16.Text = "请点击学习后完成模板创建：";
            panel5.BackColor = Color.FromArgb(26, 106, 175);
            panel5.Controls.Add(label5);
            panel5.Location = new Point(3, 93);
            panel5.Name = "panel5";
            panel5.Size = new Size(230, 24);
            panel5.TabIndex = 248;
            label5.AutoSize = true;
            label5.ForeColor = Color.White;
            label5.Location = new Point(10, 6);
            label5.Name = "label5";
            label5.Size = new Size(53, 12);
            label5.TabIndex = 0;
            label5.Text = "参数设置";
            cComboBox1.BackColor = Color.White;
            cComboBox1.CanEdit = false;
            cComboBox1.Font = new Font("微软雅黑", 9F);
            cComboBox1.Items = new string[] { "使用极性", "忽略全局极性", "忽略局部极性", "忽略颜色极性" };
            cComboBox1.Location = new Point(54, 179);
            cComboBox1.Margin = new Padding(3, 4, 3, 4);
            cComboBox1.Name = "cComboBox1";
            cComboBox1.SelectedIndex = 0;
            cComboBox1.Size = new Size(166, 26);
            cComboBox1.TabIndex = 235;
            cComboBox1.TextStr = "使用极性";
            cComboBox1.SelectedIndexChanged += cComboBox1_SelectedIndexChanged;
            nud_angleRange.BackColor = Color.White;
            nud_angleRange.DecimalPlaces = 0;
            nud_angleRange.Font = new Font("微软雅黑", 9F);
            nud_angleRange.Incremeent = new decimal(new int[] { 1, 0, 0, 0 });
            nud_angleRange.Location = new Point(143, 213);
            nud_angleRange.Margin = new Padding(3, 4, 3, 4);
            nud_angleRange.MaximumSize = new Size(300, 28);
            nud_angleRange.MaxValue = new decimal(new int[] { 180, 0, 0, 0 });
            nud_angleRange.MinimumSize = new Size(50, 28);
            nud_angleRange.MinValue = new decimal(new int[] { 0, 0, 0, 0 });
            nud_angleRange.Name = "nud_angleRange";
            nud_angleRange.Size = new Size(80, 28);
            nud_angleRange.TabIndex = 230;
            nud_angleRange.Value = 30D;
            nud_angleRange.ValueChanged += nud_angleRange_ValueChanged;
            nud_angleStart.BackColor = Color.White;
            nud_angleStart.DecimalPlaces = 0;
            nud_angleStart.Font = new Font("微软雅黑", 9F);
            nud_angleStart.Incremeent = new decimal(new int[] { 1, 0, 0, 0 });
            nud_angleStart.Location = new Point(57, 213);
            nud_angleStart.Margin = new Padding(3, 4, 3, 4);
            nud_angleStart.MaximumSize = new Size(300, 28);
            nud_angleStart.MaxValue = new decimal(new int[] { 0, 0, 0, 0 });
            nud_angleStart.MinimumSize = new Size(50, 28);
            nud_angleStart.MinValue = new decimal(new int[] { 180, 0, 0, int.MinValue });
            nud_angleStart.Name = "nud_angleStart";
            nud_angleStart.Size = new Size(80, 28);
            nud_angleStart.TabIndex = 229;
            nud_angleStart.Value = -30D;
            nud_angleStart.ValueChanged += nud_angleStart_ValueChanged;
            label23.AutoSize = true;
            label23.Font = new Font("微软雅黑", 9F);
            label23.Location = new Point(12, 221);
            label23.Name = "label23";
            label23.Size = new Size(44, 17);
            label23.TabIndex = 226;
            label23.Text = "角度：";
            label90.AutoSize = true;
            label90.Font = new Font("微软雅黑", 9F);
            label90.Location = new Point(12, 186);
            label90.Name = "label90";
            label90.Size = new Size(44, 17);
            label90.TabIndex = 225;
            label90.Text = "极性：";
            panel7.BackColor = Color.FromArgb(26, 106, 175);
            panel7.Controls.Add(label1);
            panel7.Dock = DockStyle.Top;
            panel7.Location = new Point(3, 3);
            panel7.Name = "panel7";
            panel7.Size = new Size(231, 24);
            panel7.TabIndex = 1;
            label1.AutoSize = true;
            label1.ForeColor = Color.White;
            label1.Location = new Point(10, 6);
            label1.Name = "label1";
            label1.Size = new Size(53, 12);
            label1.TabIndex = 0;
            label1.Text = "模板设置";
            Createpand.Controls.Add(button6);
            Createpand.Controls.Add(button5);
            Createpand.Location = new Point(3, 28);
            Createpand.Name = "Createpand";
            Createpand.Size = new Size(231, 55);
            Createpand.TabIndex = 250;
            button6.FlatStyle = FlatStyle.Flat;
            button6.Location = new Point(8, 8);
            button6.Name = "button6";
            button6.Size = new Size(98, 38);
            button6.TabIndex = 246;
            button6.Text = "学习";
            button6.UseVisualStyleBackColor = true;
            button6.Click += button6_Click;
            button5.FlatStyle = FlatStyle.Flat;
            button5.Location = new Point(123, 8);
            button5.Name = "button5";
            button5.Size = new Size(98, 38);
            button5.TabIndex = 247;
            button5.Text = "复位";
            button5.UseVisualStyleBackColor = true;
            button5.Click += button5_Click;
            tabPage2.Controls.Add(panel11);
            tabPage2.Controls.Add(button12);
            tabPage2.Controls.Add(panel17);
            tabPage2.Location = new Point(4, 22);
            tabPage2.Name = "tabPage2";
            tabPage2.Size = new Size(237, 426);
            tabPage2.TabIndex = 3;
            tabPage2.Text = "参数设置";
            tabPage2.UseVisualStyleBackColor = true;
            panel11.BackColor = Color.FromArgb(26, 106, 175);
            panel11.Controls.Add(label11);
            panel11.Dock = DockStyle.Top;
            panel11.Location = new Point(0, 0);
            panel11.Name = "panel11";
            panel11.Size = new Size(237, 24);
            panel11.TabIndex = 223;
            label11.AutoSize = true;
            label11.ForeColor = Color.White;
            label11.Location = new Point(10, 6);
            label11.Name = "label11";
            label11.Size = new Size(53, 12);
            label11.TabIndex = 0;
            label11.Text = "区域涂抹";
            button12.BackColor = Color.FromArgb(18, 150, 219);
            button12.BackgroundImageLayout = ImageLayout.Center;
            button12.Cursor = Cursors.Hand;
            button12.FlatAppearance.BorderSize = 0;
            button12.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            button12.FlatAppearance.MouseOverBackColor = Color.LightGray;
            button12.FlatStyle = FlatStyle.Flat;
            button12.ForeColor = Color.White;
            button12.Location = new Point(0, 162);
            button12.Name = "button12";
            button12.Size = new Size(225, 25);
            button12.TabIndex = 216;
            button12.Text = "清除涂抹";
            button12.UseVisualStyleBackColor = false;
            button12.Click += button12_Click;
            panel17.Controls.Add(label10);
            panel17.Controls.Add(radioButton2);
            panel17.Controls.Add(radioButton1);
            panel17.Controls.Add(radioButton3);
            panel17.Controls.Add(button7);
            panel17.Controls.Add(button8);
            panel17.Controls.Add(button9);
            panel17.Controls.Add(button10);
            panel17.Location = new Point(3, 30);
            panel17.Name = "panel17";
            panel17.Size = new Size(222, 126);
            panel17.TabIndex = 217;
            label10.AutoSize = true;
            label10.Location = new Point(4, 104);
            label10.Name = "label10";
            label10.Size = new Size(65, 12);
            label10.TabIndex = 200;
            label10.Text = "笔画大小：";
            radioButton2.AutoSize = true;
            radioButton2.Cursor = Cursors.Hand;
            radioButton2.Location = new Point(6, 37);
            radioButton2.Name = "radioButton2";
            radioButton2.Size = new Size(71, 16);
            radioButton2.TabIndex = 128;
            radioButton2.TabStop = true;
            radioButton2.Text = "绘制涂抹";
            radioButton2.UseVisualStyleBackColor = true;
            radioButton2.Click += radioButton2_Click;
            radioButton1.AutoSize = true;
            radioButton1.Checked = true;
            radioButton1.Cursor = Cursors.Hand;
            radioButton1.Font = new Font("微软雅黑", 9F, FontStyle.Bold);
            radioButton1.ForeColor = Color.FromArgb(18, 150, 219);
            radioButton1.Location = new Point(6, 4);
            radioButton1.Name = "radioButton1";
            radioButton1.Size = new Size(74, 21);
            radioButton1.TabIndex = 127;
            radioButton1.TabStop = true;
            radioButton1.Text = "正常显示";
            radioButton1.UseVisualStyleBackColor = true;
            radioButton1.Click += radioButton1_Click;
            radioButton3.AutoSize = true;
            radioButton3.Cursor = Cursors.Hand;
            radioButton3.Location = new Point(6, 67);
            radioButton3.Name = "radioButton3";
            radioButton3.Size = new Size(71, 16);
            radioButton3.TabIndex = 129;
            radioButton3.TabStop = true;
            radioButton3.Text = "擦除涂抹";
            radioButton3.UseVisualStyleBackColor = true;
            radioButton3.Click += radioButton3_Click;
            button7.BackColor = Color.FromArgb(18, 150, 219);
            button7.BackgroundImage = (Image)resources.GetObject("button7.BackgroundImage");
            button7.BackgroundImageLayout = ImageLayout.Stretch;
            button7.Cursor = Cursors.Hand;
            button7.FlatAppearance.BorderSize = 0;
            button7.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            button7.FlatAppearance.MouseOverBackColor = Color.LightGray;
            button7.FlatStyle = FlatStyle.Flat;
            button7.ForeColor = Color.White;
            button7.Location = new Point(86, 98);
            button7.Name = "button7";
            button7.Size = new Size(25, 25);
            button7.TabIndex = 196;
            button7.UseVisualStyleBackColor = false;
            button7.Click += button7_Click;
            button8.BackColor = Color.FromArgb(18, 150, 219);
            button8.BackgroundImage = (Image)resources.GetObject("button8.BackgroundImage");
            button8.BackgroundImageLayout = ImageLayout.Stretch;
            button8.Cursor = Cursors.Hand;
            button8.FlatAppearance.BorderSize = 0;
            button8.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            button8.FlatAppearance.MouseOverBackColor = Color.LightGray;
            button8.FlatStyle = FlatStyle.Flat;
            button8.ForeColor = Color.White;
            button8.Location = new Point(119, 98);
            button8.Name = "button8";
            button8.Size = new Size(25, 25);
            button8.TabIndex = 197;
            button8.UseVisualStyleBackColor = false;
            button8.Click += button8_Click;
            button9.BackColor = Color.FromArgb(18, 150, 219);
            button9.BackgroundImage = (Image)resources.GetObject("button9.BackgroundImage");
            button9.BackgroundImageLayout = ImageLayout.Stretch;
            button9.Cursor = Cursors.Hand;
            button9.FlatAppearance.BorderSize = 0;
            button9.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            button9.FlatAppearance.MouseOverBackColor = Color.LightGray;
            button9.FlatStyle = FlatStyle.Flat;
            button9.Font = new Font("微软雅黑", 10.5F);
            button9.ForeColor = Color.White;
            button9.Location = new Point(185, 98);
            button9.Name = "button9";
            button9.Size = new Size(25, 25);
            button9.TabIndex = 198;
            button9.UseVisualStyleBackColor = false;
            button9.Click += button9_Click;
            button10.BackColor = Color.FromArgb(18, 150, 219);
            button10.BackgroundImage = (Image)resources.GetObject("button10.BackgroundImage");
            button10.BackgroundImageLayout = ImageLayout.Stretch;
            button10.Cursor = Cursors.Hand;
            button10.FlatAppearance.BorderSize = 0;
            button10.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            button10.FlatAppearance.MouseOverBackColor = Color.LightGray;
            button10.FlatStyle = FlatStyle.Flat;
            button10.ForeColor = Color.White;
            button10.Location = new Point(152, 98);
            button10.Name = "button10";
            button10.Size = new Size(25, 25);
            button10.TabIndex = 199;
            button10.UseVisualStyleBackColor = false;
            button10.Click += button10_Click;
            panel12.Controls.Add(hWindow_Final1);
            panel12.Dock = DockStyle.Fill;
            panel12.Location = new Point(254, 3);
            panel12.Name = "panel12";
            panel12.Size = new Size(496, 452);
            panel12.TabIndex = 2;
            hWindow_Final1.BackColor = Color.Transparent;
            hWindow_Final1.BorderStyle = BorderStyle.FixedSingle;
            hWindow_Final1.ControlVision = IsVision.ImageLab;
            hWindow_Final1.DefaultText = "";
            hWindow_Final1.Dock = DockStyle.Fill;
            hWindow_Final1.DrawModel = false;
            hWindow_Final1.EditModel = true;
            hWindow_Final1.h_Image = null;
            hWindow_Final1.Image = null;
            hWindow_Final1.Location = new Point(0, 0);
            hWindow_Final1.Margin = new Padding(0);
            hWindow_Final1.Name = "hWindow_Final1";
            hWindow_Final1.Size = new Size(496, 452);
            hWindow_Final1.TabIndex = 0;
            hWindow_Final1.TextStr = "";
            panel3.Controls.Add(label14);
            panel3.Controls.Add(label13);
            panel3.Controls.Add(button4);
            panel3.Controls.Add(button14);
            panel3.Controls.Add(panel6);
            panel3.Dock = DockStyle.Fill;
            panel3.Location = new Point(3, 467);
            panel3.Name = "panel3";
            panel3.Size = new Size(753, 61);
            panel3.TabIndex = 1;
            label14.AutoSize = true;
            label14.ForeColor = Color.Black;
            label14.Location = new Point(80, 26);
            label14.Name = "label14";
            label14.Size = new Size(29, 12);
            label14.TabIndex = 5;
            label14.Text = "成功";
            label13.AutoSize = true;
            label13.ForeColor = Color.Black;
            label13.Location = new Point(8, 26);
            label13.Name = "label13";
            label13.Size = new Size(65, 12);
            label13.TabIndex = 5;
            label13.Text = "状态结果：";
            button4.FlatStyle = FlatStyle.Flat;
            button4.Location = new Point(642, 9);
            button4.Name = "button4";
            button4.Size = new Size(103, 47);
            button4.TabIndex = 4;
            button4.Text = "取消";
            button4.UseVisualStyleBackColor = true;
            button4.Click += button4_Click;
            button14.FlatStyle = FlatStyle.Flat;
            button14.Location = new Point(521, 9);
            button14.Name = "button14";
            button14.Size = new Size(103, 47);
            button14.TabIndex = 3;
            button14.Text = "重新学习";
            button14.UseVisualStyleBackColor = true;
            button14.Click += button14_Click;
            panel6.BackColor = Color.FromArgb(26, 106, 175);
            panel6.Location = new Point(-10, 4);
            panel6.Name = "panel6";
            panel6.Size = new Size(772, 1);
            panel6.TabIndex = 2;
            base.AutoScaleDimensions = new SizeF(6F, 12F);
            base.AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(26, 106, 175);
            base.ClientSize = new Size(762, 558);
            base.Controls.Add(panel2);
            MaximumSize = new Size(762, 558);
            MinimumSize = new Size(762, 558);
            base.Name = "UI_SetModels";
            Text = "UI_SetModels";
            base.FormClosed += UI_SetModels_FormClosed;
            base.Load += UI_SetModels_Load;
            base.Controls.SetChildIndex(panel2, 0);
            panel2.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tabPage1.PerformLayout();
            panel4.ResumeLayout(false);
            panel4.PerformLayout();
            ModelPanl.ResumeLayout(false);
            ModelPanl.PerformLayout();
            panel5.ResumeLayout(false);
            panel5.PerformLayout();
            panel7.ResumeLayout(false);
            panel7.PerformLayout();
            Createpand.ResumeLayout(false);
            tabPage2.ResumeLayout(false);
            panel11.ResumeLayout(false);
            panel11.PerformLayout();
            panel17.ResumeLayout(false);
            panel17.PerformLayout();
            panel12.ResumeLayout(false);
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            ResumeLayout(false);
        }
    }
}
