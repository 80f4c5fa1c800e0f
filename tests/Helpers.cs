using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ChoiceTech.Halcon.Control;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZenviNo.Tests
{
    /// <summary>Drives the windows as a user does: synthetic images, clicks, mouse drags in the image window.</summary>
    internal static class UI
    {
        public const int Width = 640, Height = 480;

        /// <summary>A 100×100 plate with a dark disc, a dark bar and a light triangle, centred at (row, column), turned counter-clockwise.</summary>
        private static void Pattern(Graphics g, double row, double column, double degree, bool inverted)
        {
            Brush Gray(int v) => new SolidBrush(Color.FromArgb(inverted ? 255 - v : v, inverted ? 255 - v : v, inverted ? 255 - v : v));
            var state = g.Save();
            g.TranslateTransform((float)column + 0.5f, (float)row + 0.5f);
            g.RotateTransform((float)-degree);
            g.FillRectangle(Gray(170), -50, -50, 100, 100);
            g.FillEllipse(Gray(40), -40, -40, 30, 30);
            g.FillRectangle(Gray(60), 0, 10, 40, 15);
            g.FillPolygon(Gray(250), new[] { new PointF(-30, 5), new PointF(-5, 40), new PointF(-40, 40) });
            g.Restore(state);
        }

        /// <summary>Writes a PNG with the pattern at each (row, column, degree) and returns its path.</summary>
        public static string Image(bool inverted, params (double row, double column, double degree)[] at)
        {
            using (var bmp = new Bitmap(Width, Height))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(inverted ? Color.FromArgb(165, 165, 165) : Color.FromArgb(90, 90, 90));
                g.SmoothingMode = SmoothingMode.AntiAlias;
                foreach (var (row, column, degree) in at) Pattern(g, row, column, degree, inverted);
                string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
                bmp.Save(path);
                return path;
            }
        }

        public static string Image(params (double row, double column, double degree)[] at) => Image(false, at);

        /// <summary>Opens the tool's window as the start does, and links the published image.</summary>
        public static UI_FindNccs Open(string image, bool link = true)
        {
            FindNccs.Changename = null;
            var form = Program.Open(image);
            form.Show();
            Application.DoEvents();
            if (link) Link(form);
            return form;
        }

        public static void Link(UI_FindNccs form)
        {
            ((Button)form.linkControls1.Controls.Find("pick", false)[0]).PerformClick();
            form.linkControls1.ContextMenuStrip.Items[0].PerformClick();
            form.linkControls1.ContextMenuStrip.Close();
        }

        public static FindNccs Tool(Form form) => (FindNccs)((dynamic)form).ModuleObjBase;

        public static T Find<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        public static void Click(Control form, string name) => ((dynamic)Find<Control>(form, name)).PerformClick();

        /// <summary>Raises a protected On… event method of a control, as the mouse does.</summary>
        public static void Raise(Control control, string method, EventArgs e) =>
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });

        public static void Mouse(HWindow_Final window, string what, double row, double column, MouseButtons button = MouseButtons.Left)
        {
            float scale = Math.Min(window.ClientSize.Width / (float)window.Image.Width, window.ClientSize.Height / (float)window.Image.Height);
            float x = (window.ClientSize.Width - window.Image.Width * scale) / 2 + (float)(column + 0.5) * scale;
            float y = (window.ClientSize.Height - window.Image.Height * scale) / 2 + (float)(row + 0.5) * scale;
            Raise(window, "On" + what, new MouseEventArgs(button, 1, (int)Math.Round(x), (int)Math.Round(y), 0));
        }

        public static void Drag(HWindow_Final window, double row0, double column0, double row1, double column1)
        {
            Mouse(window, "MouseDown", row0, column0);
            Mouse(window, "MouseUp", row1, column1);
        }

        /// <summary>Opens a template's dialog with a double-click on its row, and returns the dialog.</summary>
        public static UI_SetModels OpenDialog(UI_FindNccs form, int row)
        {
            Raise(form.dataGridView1, "OnCellDoubleClick", new DataGridViewCellEventArgs(1, row));
            Application.DoEvents();
            return UI_SetModels.Instance;
        }

        /// <summary>Adds a template and opens its dialog.</summary>
        public static UI_SetModels AddAndOpen(UI_FindNccs form)
        {
            Click(form, "button5");
            return OpenDialog(form, form.dataGridView1.Rows.Count - 1);
        }

        /// <summary>Learns a new template from the rectangle (row0, column0)–(row1, column1); setup sets the dialog's parameters first.</summary>
        public static UI_SetModels Learn(UI_FindNccs form, double row0, double column0, double row1, double column1, Action<UI_SetModels> setup = null)
        {
            var dialog = AddAndOpen(form);
            setup?.Invoke(dialog);
            Click(dialog, "button6");
            Drag(dialog.hWindow_Final1, row0, column0, row1, column1);
            Click(dialog, "button13");
            return dialog;
        }

        /// <summary>Answers the next file dialog as a user does: types path as the file name and clicks Open or Save.</summary>
        public static void AnswerFileDialog(string path)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (dialog == null) return;
                timer.Dispose();
                // Mono's file dialog: the first plain combo box holds the filter, the second the file name.
                dialog.Controls.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).ElementAt(1).Text = path;
                dialog.Controls.OfType<Button>().Single(b => b.Text == "Open" || b.Text == "Save").PerformClick();
            };
            timer.Start();
        }

        /// <summary>Publishes another image under the link, as the image acquisition tool does on its next run.</summary>
        public static void Publish(string image) =>
            Kintai.Vision.Links.Publish("图像采集.图像", Kintai.VisionandPlc.DataType.image, new HalconDotNet.HImage(image));

        /// <summary>Runs 测试 and returns the result grid.</summary>
        public static object[][] Test(UI_FindNccs form)
        {
            Click(form, "button3");
            return Results(form);
        }

        public static object[][] Results(UI_FindNccs form) =>
            form.dgv_matchResult.Rows.Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray()).ToArray();

        /// <summary>Whether a pixel of the window near the image point (row, column) fits the test, as the window shows it.</summary>
        public static bool Shows(HWindow_Final window, double row, double column, Func<Color, bool> test)
        {
            using (var bmp = new Bitmap(window.Width, window.Height))
            {
                window.DrawToBitmap(bmp, new Rectangle(0, 0, window.Width, window.Height));
                float scale = Math.Min(window.ClientSize.Width / (float)window.Image.Width, window.ClientSize.Height / (float)window.Image.Height);
                int x = (int)((window.ClientSize.Width - window.Image.Width * scale) / 2 + (column + 0.5) * scale);
                int y = (int)((window.ClientSize.Height - window.Image.Height * scale) / 2 + (row + 0.5) * scale);
                for (int i = -3; i <= 3; i++)
                    for (int j = -3; j <= 3; j++)
                        if (test(bmp.GetPixel(x + j, y + i))) return true;
                return false;
            }
        }

        public static double Cell(object[] row, int column) => Convert.ToDouble(row[column]);
    }
}
