// Stand-in for the machine-vision platform that hosts this tool, which can't be had here: its base forms,
// log, jobs, tool tree, output pane, the links that it publishes, and its link control. Only what the
// tool's windows call.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Kintai.Vision;
using Kintai.VisionandPlc;
using plugins;
using ZenviNo;

/// <summary>The base of a tool's main window: a borderless form with a title bar label.</summary>
public class UI_Base : Form
{
    protected Label lbl_title = new Label { Location = new Point(8, 5), AutoSize = true, ForeColor = Color.White };
    protected PictureBox pictureBox1 = new PictureBox { Size = new Size(0, 0) };

    public UI_Base()
    {
        FormBorderStyle = FormBorderStyle.None;
        StartPosition = FormStartPosition.CenterScreen;
        Controls.Add(lbl_title);
        Controls.Add(pictureBox1);
    }

    /// <summary>The tool that the platform hands to its window.</summary>
    public ModuleObjBase ModuleObjBase { get; set; }
}

public static class Log
{
    public static void SaveError(Exception ex) => Console.Error.WriteLine(ex);
}

public static class Project
{
    public static bool loadProject;
}

/// <summary>The tree of jobs; its selected node names the current job.</summary>
public class UI_Tool
{
    public static UI_Tool M_instance;

    public TreeView jobView = new TreeView();
}

/// <summary>The platform's message pane.</summary>
public class UI_Out
{
    public static UI_Out M_instance;

    public void OutputMsg(string msg, Color color) => Console.WriteLine(msg);
}

/// <summary>A job: a named list of tools.</summary>
public class Cthread
{
    public static List<Cthread> jobs = new List<Cthread>();

    public string Name;
    public List<ModuleObjBase> tools = new List<ModuleObjBase>();

    public static Cthread FindJobByName(string name) => jobs.Find(j => j.Name == name);

    /// <summary>Opens the settings dialog of the tool of that name, without blocking the caller.</summary>
    public void Serialtoollist(string toolName) =>
        new UI_SetModels { ModuleObjBase = tools.Find(t => t.Name == toolName) }.Show();
}

namespace plugins
{
    /// <summary>The base class of tools.</summary>
    public class ModuleObjBase
    {
        public string Name;
    }
}

namespace QT.VisionWindow
{
    /// <summary>The base of a tool's dialogs.</summary>
    public class UI_Basewin : UI_Base
    {
        /// <summary>As on the platform's host, a failure while loading is logged and the dialog still opens.</summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Log.SaveError(ex);
            }
        }
    }
}

namespace Kintai.Vision
{
    /// <summary>The values that the platform publishes, by link name and data type.</summary>
    public static class Links
    {
        private static readonly Dictionary<string, (DataType type, object value)> values = new Dictionary<string, (DataType, object)>();

        public static void Publish(string name, DataType type, object value) => values[name] = (type, value);

        public static IEnumerable<string> Names(DataType type) => values.Where(v => v.Value.type == type).Select(v => v.Key);

        public static object Get(string name) => name != null && values.TryGetValue(name, out var v) ? v.value : null;
    }
}

namespace Kintai.VisionandPlc
{
    public enum DataType { image }
}

namespace VisionCore.Component
{
    public enum EControlType { TextBox }

    /// <summary>Lets the user pick one of the links of its DataType; shows the chosen one as its Text.</summary>
    public class LinkControls : UserControl
    {
        private readonly TextBox box = new TextBox { ReadOnly = true, Dock = DockStyle.Fill };
        private readonly Button pick = new Button { Name = "pick", Text = "…", Dock = DockStyle.Right, Width = 30 };

        public event EventHandler LinkChanged;

        public LinkControls()
        {
            Controls.Add(box);
            Controls.Add(pick);
            ContextMenuStrip = new ContextMenuStrip();
            pick.Click += (s, e) =>
            {
                ContextMenuStrip.Items.Clear();
                foreach (string name in Links.Names(DataType))
                    ContextMenuStrip.Items.Add(name, null, (s2, e2) =>
                    {
                        Text = name;
                        LinkChanged?.Invoke(this, EventArgs.Empty);
                    });
                ContextMenuStrip.Show(pick, 0, pick.Height);
            };
        }

        public EControlType ControlType { get; set; }
        public DataType DataType { get; set; }
        public string DefaultText { get; set; }

        public override string Text
        {
            get { return box.Text; }
            set { box.Text = value; }
        }
    }
}
