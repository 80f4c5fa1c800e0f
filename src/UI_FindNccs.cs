/*
 * Edits a FindNccs module through its controls. On load, the form takes the module from
 * ModuleObjBase and copies its settings into the controls, and from then on most control handlers
 * write their new value straight back into that module. A grid lists the module's Listmodels
 * entries. Adding, deleting and importing change Listmodels and then call LoadVariable, which
 * renumbers the entries and rebuilds the grid. The grid selection lives in the module's
 * Selectindex as a 1-based row number, and zero or below means no row is selected. The loadfrom
 * flag marks the load phase so that filling the region-type combo box does not start drawing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using ViewWindow.Model;

namespace ZenviNo
{
	public partial class UI_FindNccs : UI_Base
	{
		/// <summary>
		/// After load, and only when SearchRegion is set, this holds the module's own L_regions
		/// list object, so the form and the module see the same ROI items.
		/// </summary>
		internal List<ROI> regions = new List<ROI>();

		/// <summary>
		/// Assigned in the Load handler, so every handler that uses it depends on Load having run
		/// first.
		/// </summary>
		private FindNccs m_findModels;

		/// <summary>
		/// True only while UI_FindModels_Load copies module values into the controls.
		/// </summary>
		private bool loadfrom = false;

		/// <summary>
		/// Holds the most recently constructed form, which Instance returns.
		/// </summary>
		private static UI_FindNccs m_instance;

		public DataGridView dataGridView1;

		internal DataGridView dgv_matchResult;

		internal ChoiceTech.Halcon.Control.HWindow_Final hWindow_Final1;

		private IContainer components = null;

		private Panel panel2;

		private TableLayoutPanel tableLayoutPanel1;

		private TableLayoutPanel tableLayoutPanel2;

		private Panel panel4;

		private Panel panel5;

		private Panel panel3;

		private Button button4;

		private Button button3;

		private Panel panel6;

		private TabControl tabControl1;

		private TabPage tabPage1;

		private TabPage tabPage3;

		private Panel panel7;

		private Label label1;

		public VisionCore.Component.LinkControls linkControls1;

		private Panel panel9;

		private Label label3;

		private Button button6;

		private Button button5;

		private ContextMenuStrip contextMenuStrip1;

		private ToolStripMenuItem 导出ToolStripMenuItem;

		private ToolStripMenuItem 导入ToolStripMenuItem;

		private TabPage tabPage2;

		private Panel panel10;

		private Label label4;

		public Controls.CComboBox cbx_searchRegionType;

		public Label label21;

		private Controls.CCheckBox checkBox1;

		private Controls.CCheckBox ckb_showCross;

		private Controls.CCheckBox checkBox2;

		public Controls.CCheckBox cbx_showTemplate;

		private Panel panel11;

		private Label label9;

		private Label label17;

		public Controls.CComboBox comboBox1;

		private Panel panel8;

		private Label label2;

		private Panel panel12;

		private Label label5;

		public Label label20;

		public Label label18;

		public Controls.CNumericUpDown nud_matchNum;

		public Controls.CNumericUpDown nud_minScore;

		public Controls.CComboBox cbx_polarity;

		public Label label6;

		public Controls.CNumericUpDown cNumericUpDown2;

		public Label label7;

		public Controls.CNumericUpDown nud_angleRange;

		public Controls.CNumericUpDown nud_angleStart;

		public Label label23;

		private DataGridViewTextBoxColumn Column6;

		private DataGridViewTextBoxColumn Column9;

		private DataGridViewTextBoxColumn Column7;

		private DataGridViewTextBoxColumn Column1;

		private DataGridViewTextBoxColumn Column8;

		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;

		private DataGridViewTextBoxColumn Column10;

		private DataGridViewTextBoxColumn Column12;

		public Label label25;

		private Label label24;

		public Label label8;

		private Label label22;

		public static UI_FindNccs Instance
		{
			get
			{
				return m_instance;
			}
		}

		public UI_FindNccs()
		{
			InitializeComponent();
			m_instance = this;
		}

		private void button4_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void button3_Click(object sender, EventArgs e)
		{
			// Times only the ExeModule call and shows the elapsed whole milliseconds in label8,
			// e.g. "12ms".
			Stopwatch stopwatch = new Stopwatch();
			stopwatch.Start();
			m_findModels.ExeModule();
			long elapsedMilliseconds = stopwatch.ElapsedMilliseconds;
			label8.Text = string.Format("{0}ms", elapsedMilliseconds.ToString());
		}

		private void linkControls1_LinkChanged(object sender, EventArgs e)
		{
			// The new link text is stored on the module before GETIMAGE runs, so GETIMAGE sees the
			// updated Linkstring.
			m_findModels.Linkstring = linkControls1.Text;
			m_findModels.GETIMAGE();
		}

		private void UI_FindModels_Load(object sender, EventArgs e)
		{
			// Set before any control is filled so that cbx_searchRegionType_SelectedIndexChanged
			// ignores the selection made here. It is cleared again at the end.
			loadfrom = true;
			m_findModels = (FindNccs)base.ModuleObjBase;
			linkControls1.Text = m_findModels.Linkstring;
			m_findModels.GETIMAGE();
			// Maps each region type to its combo index in the order ALL, Rect, RectRote, Circle,
			// Mulitypoint, from 0 to 4. Any other value leaves the selection as it was.
			switch (m_findModels.searchRegionType)
			{
			case RegionType.ALL:
				cbx_searchRegionType.SelectedIndex = 0;
				break;
			case RegionType.Rect:
				cbx_searchRegionType.SelectedIndex = 1;
				break;
			case RegionType.RectRote:
				cbx_searchRegionType.SelectedIndex = 2;
				break;
			case RegionType.Circle:
				cbx_searchRegionType.SelectedIndex = 3;
				break;
			case RegionType.Mulitypoint:
				cbx_searchRegionType.SelectedIndex = 4;
				break;
			}
			switch (m_findModels.sortMode)
			{
			case SortMode.TXTL:
				comboBox1.TextStr = "从上至下且从左至右";
				break;
			case SortMode.MatchCount:
				comboBox1.TextStr = "从上至下且从左至右";
				break;
			case SortMode.XFDLFDG:
				comboBox1.TextStr = "从上至下且从左至右";
				break;
			case SortMode.SGDXX:
				comboBox1.TextStr = "从上至下且从左至右";
				break;
			case SortMode.PPFSDLFDG:
				comboBox1.TextStr = "匹配分数从低到高";
				break;
			}
			nud_minScore.Value = m_findModels.minScore;
			nud_matchNum.Value = m_findModels.matchNum;
			nud_angleStart.Value = m_findModels.startAngle;
			nud_angleRange.Value = m_findModels.angleRange;
			cNumericUpDown2.Value = m_findModels.m_maxover;
			cbx_polarity.TextStr = m_findModels.subpixel;
			cbx_showTemplate.Checked = m_findModels.showTemplate;
			checkBox2.Checked = m_findModels.showSearchRegion;
			ckb_showCross.Checked = m_findModels.showCross;
			checkBox1.Checked = m_findModels.showIndex;
			// The ROIs are displayed and shared only when SearchRegion is set. The list used is
			// L_regions, not SearchRegion itself.
			if (m_findModels.SearchRegion != null)
			{
				hWindow_Final1.viewWindow.displayROI(m_findModels.L_regions);
				regions = m_findModels.L_regions;
			}
			// Subscribes to a static event so the module can make this form rebuild its model grid
			// through changestr. The handler is added again on every load.
			FindNccs.Changename += new Action(changestr);
			LoadVariable();
			loadfrom = false;
		}

		private void changestr()
		{
			LoadVariable();
		}

		private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// RowIndex is -1 for the header row, which keeps the current selection. A data row
			// maps to the 1-based Selectindex, so row 2 gives 3.
			if (e.RowIndex >= 0)
			{
				m_findModels.Selectindex = e.RowIndex + 1;
			}
			// These two steps run even when the header is double-clicked: loadProject is cleared,
			// then Serialtoollist is called on the job found by the text of the selected job-tree
			// node.
			Project.loadProject = false;
			Cthread.FindJobByName(UI_Tool.M_instance.jobView.SelectedNode.Text).Serialtoollist("灰度匹配");
		}

		private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex >= 0)
			{
				m_findModels.Selectindex = e.RowIndex + 1;
			}
		}

		private void button5_Click(object sender, EventArgs e)
		{
			// The first argument is one past the current row count (2 rows give 3). LoadVariable
			// then overwrites each entry's index with its 0-based list position.
			Models item = new Models(dataGridView1.Rows.Count + 1, m_findModels.standardImage);
			if (m_findModels.Listmodels == null)
			{
				m_findModels.Listmodels = new List<Models>();
			}
			m_findModels.Listmodels.Add(item);
			LoadVariable();
		}

		internal void LoadVariable(int variableType = 1)
		{
			try
			{
				dataGridView1.Rows.Clear();
				if (m_findModels.Listmodels == null)
				{
					m_findModels.Listmodels = new List<Models>();
				}
				// Renumbering closes gaps: removing the first of three entries turns indexes 1 and
				// 2 into 0 and 1. Column 0 therefore shows one less than that row's 1-based
				// Selectindex.
				for (int i = 0; i < m_findModels.Listmodels.Count; i++)
				{
					m_findModels.Listmodels[i].index = i;
				}
				for (int j = 0; j < m_findModels.Listmodels.Count; j++)
				{
					int index = dataGridView1.Rows.Add();
					dataGridView1.Rows[index].Cells[0].Value = m_findModels.Listmodels[j].index;
					dataGridView1.Rows[index].Cells[1].Value = m_findModels.Listmodels[j].Modelname;
				}
				// Runs after the renumbering. An exception here or above is logged, and the grid
				// stays as far as it was filled.
				m_findModels.Structuremodels();
			}
			catch (Exception ex)
			{
				Log.SaveError(ex);
			}
		}

		private void button6_Click(object sender, EventArgs e)
		{
			// With the 1-based Selectindex, a value of 1 removes Listmodels[0]. Afterwards the
			// selection falls to the first entry, or to -1 when the list is empty.
			if (m_findModels.Selectindex > 0)
			{
				m_findModels.Listmodels.RemoveAt(m_findModels.Selectindex - 1);
				LoadVariable();
				if (m_findModels.Listmodels.Count > 0)
				{
					m_findModels.Selectindex = 1;
				}
				else
				{
					m_findModels.Selectindex = -1;
				}
			}
		}

		private void nud_minScore_ValueChanged(double value)
		{
			m_findModels.minScore = value;
		}

		private void nud_matchNum_ValueChanged(double value)
		{
			// The spinner value arrives as a double and is truncated toward zero for the integer
			// count, so 2.9 becomes 2.
			m_findModels.matchNum = (int)value;
		}

		private void nud_angleStart_ValueChanged(double value)
		{
			m_findModels.startAngle = value;
		}

		private void nud_angleRange_ValueChanged(double value)
		{
			m_findModels.angleRange = value;
		}

		private void numericUpDown1_ValueChanged(double value)
		{
			m_findModels.minScale = value;
		}

		private void numericUpDown2_ValueChanged(double value)
		{
			m_findModels.maxScale = value;
		}

		private void fNumGreed_ValueChanged(double value)
		{
			m_findModels.m_greediness = value;
		}

		private void cNumericUpDown2_ValueChanged(double value)
		{
			m_findModels.m_maxover = value;
		}

		private void cbx_polarity_SelectedIndexChanged()
		{
			m_findModels.subpixel = cbx_polarity.TextStr;
		}

		private void cbx_showTemplate_CheckChanged(bool Checked)
		{
			m_findModels.showTemplate = Checked;
		}

		private void checkBox2_CheckChanged(bool Checked)
		{
			m_findModels.showSearchRegion = Checked;
		}

		private void ckb_showFeature_CheckChanged(bool Checked)
		{
		}

		private void checkBox1_CheckChanged(bool Checked)
		{
			m_findModels.showIndex = Checked;
		}

		private void ckb_showCross_CheckChanged(bool Checked)
		{
			m_findModels.showCross = Checked;
		}

		private void cbx_searchRegionType_SelectedIndexChanged()
		{
			// Skipped during load, so only a user change of the region type calls
			// DrawSearchRegion.
			if (!loadfrom)
			{
				m_findModels.DrawSearchRegion();
			}
		}

		private void dgv_matchResult_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			m_findModels.ClickResultDgv(e);
		}

		private void 导出ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
				// Selectindex - 1 picks the selected entry. With no selection (0 or -1) the index
				// is out of range, and the exception goes to the catch, which logs it.
				string fileName = m_findModels.Listmodels[m_findModels.Selectindex - 1].Modelname;
				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.FileName = fileName;
				saveFileDialog.Title = "请选择模板保存路径";
				saveFileDialog.Filter = "模板文件|*.model";
				saveFileDialog.InitialDirectory = folderPath;
				if (saveFileDialog.ShowDialog() == DialogResult.OK)
				{
					// The entry is renamed to the chosen file name without its extension before it
					// is serialized, so saving to part1.model stores and keeps the name part1.
					m_findModels.Listmodels[m_findModels.Selectindex - 1].Modelname = Path.GetFileNameWithoutExtension(saveFileDialog.FileName);
					IFormatter formatter = new BinaryFormatter();
					Stream stream = new FileStream(saveFileDialog.FileName, FileMode.Create, FileAccess.Write, FileShare.None);
					formatter.Serialize(stream, m_findModels.Listmodels[m_findModels.Selectindex - 1]);
					stream.Close();
					UI_Out.M_instance.OutputMsg("模板导出成功", Color.Green);
				}
			}
			catch (Exception ex)
			{
				Log.SaveError(ex);
			}
		}

		private void 导入ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				OpenFileDialog openFileDialog = new OpenFileDialog();
				openFileDialog.FileName = "";
				openFileDialog.Title = "请选择模板文件";
				openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
				openFileDialog.Filter = "模板文件(*.model)|*.model";
				// The dialog result is not checked. A cancel leaves FileName empty, which ends the
				// import here.
				openFileDialog.ShowDialog();
				if (openFileDialog.FileName == string.Empty)
				{
					return;
				}
				try
				{
					if (m_findModels.Listmodels == null)
					{
						m_findModels.Listmodels = new List<Models>();
					}
					// A disallowed type makes the binder throw inside Deserialize, and the inner
					// catch logs it and reports that no template was loaded.
					IFormatter formatter = new BinaryFormatter { Binder = new ModelsBinder() };
					Models models;
					using (Stream stream = new FileStream(openFileDialog.FileName, FileMode.Open, FileAccess.Read, FileShare.None))
					{
						models = (Models)formatter.Deserialize(stream);
					}
					// Only a non-null result is appended, so the imported entry goes to the end of
					// the list and LoadVariable gives it the next 0-based index.
					if (models != null)
					{
						m_findModels.Listmodels.Add(models);
						LoadVariable();
					}
					else
					{
						UI_Out.M_instance.OutputMsg("未加载模板", Color.Red);
					}
				}
				catch (Exception ex)
				{
					Log.SaveError(ex);
					UI_Out.M_instance.OutputMsg("未加载模板", Color.Red);
				}
			}
			catch (Exception ex)
			{
				Log.SaveError(ex);
			}
		}

		private void comboBox1_SelectedIndexChanged()
		{
			// Only these two texts change sortMode. Any other text leaves the current mode.
			switch (comboBox1.TextStr)
			{
			case "从上至下且从左至右":
				m_findModels.sortMode = SortMode.TXTL;
				break;
			case "匹配分数从低到高":
				m_findModels.sortMode = SortMode.PPFSDLFDG;
				break;
			}
		}

		private void dgv_matchResult_CellClick_1(object sender, DataGridViewCellEventArgs e)
		{
			m_findModels.ClickResultDgv(e);
		}

		/// <summary>
		/// 导入模板时只还原模板用到的类型：本程序、HALCON 与 ROI 所在程序集中的类型，及元素为这些类型或基本类型的 List；其余类型抛出异常。
		/// </summary>
		private sealed class ModelsBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// Passing true makes Type.GetType throw when the type cannot be resolved, so an
				// unknown name fails before the check.
				Type type = Type.GetType(typeName + ", " + assemblyName, true);
				if (!Allowed(type))
				{
					throw new SerializationException("模板文件含有不允许的类型：" + type.FullName);
				}
				return type;
			}

			private static bool Allowed(Type type)
			{
				// A List<T> is judged by its element type, recursively: List<List<int>> unwraps
				// twice to int, which is primitive and therefore allowed.
				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				{
					return Allowed(type.GetGenericArguments()[0]);
				}
				return type.IsPrimitive || type.Assembly == typeof(Models).Assembly
					|| type.Assembly == typeof(HalconDotNet.HObject).Assembly || type.Assembly == typeof(ROI).Assembly;
			}
		}
	}
}
