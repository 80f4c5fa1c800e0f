/*
 * Covers exporting and importing templates, binary round trips of Models, the search region kinds,
 * the match parameters, result sorting, what the display draws, a learn with no region and copies
 * at the image edge. Each test builds its images and forms the way JobTests does and asserts on
 * result rows or tool fields. The file-based test writes to a unique temp path and answers the
 * file dialog before each menu click.
 */
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Controls;
using Xunit;

namespace ZenviNo.Tests
{
    /// <summary>Export and import, the search region, the match parameters, the display and the results.</summary>
    public class ResultTests
    {
        /// <summary>
        /// Serializes to memory and reads it back. Resetting Position to 0 is needed, or
        /// Deserialize would start reading at the end of the stream.
        /// </summary>
        private static Models RoundTrip(Models model)
        {
            var stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, model);
            stream.Position = 0;
            return (Models)new BinaryFormatter().Deserialize(stream);
        }

        [Fact]
        public void ExportImport_TemplatesRoundTrip_AndAnUnlearnedOneLosesItsEmptyModel()
        {
            var form = UI.Open(UI.Image((150, 200, 0)));
            UI.Learn(form, 100, 150, 200, 250);
            var tool = UI.Tool(form);
            string file = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid() + ".model");
            // The answer is queued before each menu click. Item 0 writes the file and item 1 reads
            // it back, which adds a second template.
            UI.AnswerFileDialog(file);
            form.dataGridView1.ContextMenuStrip.Items[0].PerformClick();
            UI.AnswerFileDialog(file);
            form.dataGridView1.ContextMenuStrip.Items[1].PerformClick();
            Assert.Equal(2, tool.Listmodels.Count);
            form.nud_matchNum.Value = 5;
            // With cNumericUpDown2 at 1, both templates may report the same copy, so the rows
            // carry template indices 0 and 1 at row 150.
            form.cNumericUpDown2.Value = 1;
            var rows = UI.Test(form);
            Assert.Equal(new object[] { 0, 1 }, rows.Select(r => r[1]).OrderBy(i => i));
            Assert.All(rows, r => Assert.Equal(150, UI.Cell(r, 3), 1));

            // A template that was never learned has a null NmodelID before and after the round
            // trip. After adding it and reloading, the search still returns 2 rows, so it is
            // skipped until it is learned in the dialog, when a third row appears.
            var fresh = new Models(3, tool.standardImage);
            var back = RoundTrip(fresh);
            Assert.Null(fresh.NmodelID);
            Assert.Null(back.NmodelID);
            tool.Listmodels.Add(back);
            form.LoadVariable();
            Assert.Equal(2, UI.Test(form).Length);
            var dialog = UI.OpenDialog(form, 2);
            UI.Click(dialog, "button6");
            UI.Drag(dialog.hWindow_Final1, 100, 150, 200, 250);
            UI.Click(dialog, "button13");
            Assert.Equal("成功", dialog.label14.Text);
            Assert.Equal(3, UI.Test(form).Length);

            // A template holding an unknown ROI subclass is written and imported; the template
            // count must stay at 3, so the import is refused.
            var foreign = new Models(4, tool.standardImage);
            foreign.M_regions.Add(new ForeignROI());
            using (var stream = File.Create(file)) new BinaryFormatter().Serialize(stream, foreign);
            UI.AnswerFileDialog(file);
            form.dataGridView1.ContextMenuStrip.Items[1].PerformClick();
            Assert.Equal(3, tool.Listmodels.Count);
            form.Close();
        }

        /// <summary>A region type that the tool doesn't know, as a template file from elsewhere may hold.</summary>
        [System.Serializable]
        private class ForeignROI : ViewWindow.Model.ROI
        {
            /// <summary>
            /// Returns an empty region and ignores drags; only the type matters to the test.
            /// </summary>
            public override HalconDotNet.HRegion getRegion() => new HalconDotNet.HRegion();

            internal override void FromDrag(double row0, double column0, double row1, double column1) { }
        }

        [Theory]
        [InlineData(RegionType.Rect)]
        [InlineData(RegionType.RectRote)]
        [InlineData(RegionType.Circle)]
        [InlineData(RegionType.Mulitypoint)]
        public void SearchRegion_EachKindLimitsTheSearchToWhatWasDrawn(RegionType kind)
        {
            var form = UI.Open(UI.Image((150, 200, 0), (330, 480, 0)));
            UI.Learn(form, 100, 150, 200, 250);
            var tool = UI.Tool(form);
            var window = form.hWindow_Final1;
            form.nud_matchNum.Value = 5;
            // The combo index is cast from the enum, so the combo's order must follow RegionType,
            // and index 0 clears the region.
            form.cbx_searchRegionType.SelectedIndex = (int)kind;
            if (kind == RegionType.Mulitypoint)
            {
                // Three single-point drags add the corners (280,430), (280,540) and (390,480), and
                // a right-button release closes the polygon around (330,480).
                foreach (var (row, column) in new[] { (280, 430), (280, 540), (390, 480) })
                    UI.Drag(window, row, column, row, column);
                UI.Mouse(window, "MouseUp", 390, 480, MouseButtons.Right);
            }
            else if (kind == RegionType.Rect)
                UI.Drag(window, 280, 430, 380, 530);
            else
                UI.Drag(window, 330, 480, 330, 550);
            Assert.Equal(kind, tool.searchRegionType);
            Assert.Single(tool.L_regions);
            Assert.NotNull(tool.SearchRegion);
            var rows = UI.Test(form);
            Assert.Single(rows);
            Assert.Equal(330, UI.Cell(rows[0], 3), 1);
            form.cbx_searchRegionType.SelectedIndex = 0;
            Assert.Null(tool.SearchRegion);
            Assert.Equal(2, UI.Test(form).Length);
            form.Close();
        }

        [Fact]
        public void MatchParameters_NumberScoreOverlapAndSubpixel()
        {
            var form = UI.Open(UI.Image((150, 200, 0)));
            UI.Learn(form, 100, 150, 200, 250);
            // The copy at (150,270) overlaps the one at (150,200) (columns 220 to 320 against 150
            // to 250), so one copy is partly covered and scores between 0.5 and 0.9.
            UI.Publish(UI.Image((150, 200, 0), (150, 270, 0), (350, 480, 0)));
            Assert.Single(UI.Test(form));
            form.nud_matchNum.Value = 5;
            var rows = UI.Test(form);
            Assert.Equal(3, rows.Length);
            double occluded = rows.Min(r => UI.Cell(r, 2));
            Assert.InRange(occluded, 0.5, 0.9);
            form.nud_minScore.Value = 0.9;
            // A minimum score of 0.9 drops the covered copy. With 0.5 and an overlap limit of 0.1,
            // only one of the overlapping pair is kept, which again gives 2.
            Assert.Equal(2, UI.Test(form).Length);
            form.nud_minScore.Value = 0.5;
            form.cNumericUpDown2.Value = 0.1;
            Assert.Equal(2, UI.Test(form).Length);
            // Index 1 of cbx_polarity must set subpixel to "false" and leave the hit count alone.
            form.cbx_polarity.SelectedIndex = 1;
            Assert.Equal("false", UI.Tool(form).subpixel);
            Assert.Equal(2, UI.Test(form).Length);
            form.Close();
        }

        [Fact]
        public void Sort_ByPositionThenColumn_OrByRisingScore()
        {
            var form = UI.Open(UI.Image((100, 450, 0), (330, 300, 8), (100, 150, 0)));
            UI.Learn(form, 50, 400, 150, 500, d => d.nud_angleRange.Value = 60);
            form.nud_matchNum.Value = 5;
            form.nud_angleRange.Value = 60;
            var rows = UI.Test(form);
            // Rows are sorted by row, then by column: (100,150), (100,450), (330,300), numbered 0,
            // 1 and 2.
            Assert.Equal(new[] { 100.0, 100, 330 }, rows.Select(r => System.Math.Round(UI.Cell(r, 3))));
            Assert.Equal(new[] { 150.0, 450, 300 }, rows.Select(r => System.Math.Round(UI.Cell(r, 4))));
            Assert.Equal(new object[] { 0, 1, 2 }, rows.Select(r => r[0]));
            // Choosing this entry sets sortMode to PPFSDLFDG. The copy turned by 8 scores lowest
            // and moves to the front, and scores then rise.
            form.comboBox1.TextStr = "匹配分数从低到高";
            Assert.Equal(SortMode.PPFSDLFDG, UI.Tool(form).sortMode);
            rows = UI.Test(form);
            Assert.Equal(330, UI.Cell(rows[0], 3), 0);
            Assert.True(UI.Cell(rows[0], 2) <= UI.Cell(rows[1], 2) && UI.Cell(rows[1], 2) <= UI.Cell(rows[2], 2));
            form.Close();
        }

        [Fact]
        public void DisplayFlags_AndAClickedResult_ShowInTheWindow()
        {
            // Colour tests on single pixels with fixed RGB margins, used by UI.Shows.
            bool Red(System.Drawing.Color c) => c.R > 200 && c.G < 80;
            bool Green(System.Drawing.Color c) => c.G > c.R + 20 && c.G > c.B + 20;
            bool Yellow(System.Drawing.Color c) => c.R > c.B + 40 && c.G > c.B + 40;
            bool Blue(System.Drawing.Color c) => c.B > c.R + 20;
            var form = UI.Open(UI.Image((150, 200, 0), (330, 480, 0)));
            UI.Learn(form, 100, 150, 200, 250);
            var window = form.hWindow_Final1;
            form.nud_matchNum.Value = 5;
            form.cbx_searchRegionType.SelectedIndex = 1;
            // The search rectangle from (60,60) to (420,600) covers both copies, and its edge near
            // row 60 is where blue is checked at (62,100).
            UI.Drag(window, 60, 60, 420, 600);
            UI.Test(form);
            // After a test the cross shows red at the centre and the template outline green, with
            // no yellow yet.
            Assert.True(UI.Shows(window, 150, 200, Red));
            Assert.True(UI.Shows(window, 120, 180, Green));
            Assert.True(UI.Shows(window, 62, 100, Blue));
            Assert.False(UI.Shows(window, 140, 210, Yellow));
            // Clicking result row 0 turns that copy's outline yellow, while the other copy's
            // outline stays green.
            UI.Raise(form.dgv_matchResult, "OnCellClick", new DataGridViewCellEventArgs(0, 0));
            Assert.True(UI.Shows(window, 120, 180, Yellow));
            Assert.True(UI.Shows(window, 300, 460, Green));

            // Turning off the cross, the template and checkBox2 hides red, green and blue, while
            // checkBox1 brings a bright yellow colour near (155,205).
            UI.Find<CCheckBox>(form, "ckb_showCross").Checked = false;
            form.cbx_showTemplate.Checked = false;
            UI.Find<CCheckBox>(form, "checkBox2").Checked = false;
            UI.Find<CCheckBox>(form, "checkBox1").Checked = true;
            UI.Test(form);
            Assert.False(UI.Shows(window, 150, 200, Red));
            Assert.False(UI.Shows(window, 120, 180, Green));
            Assert.False(UI.Shows(window, 62, 100, Blue));
            Assert.True(UI.Shows(window, 155, 205, c => c.R > 200 && c.G > 200 && c.B < 100));
            form.Close();
        }

        [Fact]
        public void Learn_WithoutARegionFails_AndIsNotSearched()
        {
            var form = UI.Open(UI.Image((150, 200, 0)));
            var dialog = UI.AddAndOpen(form);
            UI.Click(dialog, "button6");
            UI.Click(dialog, "button13");
            // With no rectangle drawn, learning leaves the failure text in label14 and the
            // template yields no hits.
            Assert.Equal("失败", dialog.label14.Text);
            Assert.Empty(UI.Test(form));
            form.Close();
        }

        [Fact]
        public void Test_FindsOnlyCopiesWhollyInsideTheImage()
        {
            var form = UI.Open(UI.Image((150, 200, 0)));
            UI.Learn(form, 100, 150, 200, 250);
            form.nud_matchNum.Value = 5;
            // A 101-pixel template reaches 50 from its centre, so (30,300) crosses the top edge
            // and (200,600) crosses the 640-pixel width; only (300,300) is found.
            UI.Publish(UI.Image((30, 300, 0), (200, 600, 0), (300, 300, 0)));
            var rows = UI.Test(form);
            Assert.Single(rows);
            Assert.Equal(300, UI.Cell(rows[0], 3), 1);
            form.Close();
        }
    }
}
