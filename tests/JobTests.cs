/*
 * Exercises the template-matching tool end to end through its forms: each test opens the main form
 * on a synthetic image, learns templates in the template dialog, publishes new images, runs a test
 * and checks grid rows, tool state, region areas or label texts. The tuples passed to UI.Image are
 * the row, column and angle that later show up in result cells 3, 4 and 5. Result rows start with
 * the result index and the template index, then score, row, column and angle. Tests share no
 * state, and each closes the forms it opened.
 */
using System.Linq;
using System.Windows.Forms;
using Controls;
using HalconDotNet;
using Xunit;

namespace ZenviNo.Tests
{
    /// <summary>One test a job, through the windows as the start joins them.</summary>
    public class JobTests
    {
        /// <summary>
        /// Keeps only the area from AreaCenter and drops the row and column outputs; an empty
        /// region is expected to give 0 (see the mask test).
        /// </summary>
        private static double Area(HRegion region) => region.AreaCenter(out HTuple row, out HTuple column).D;

        /// <summary>
        /// Reads column 1 of the template grid, the name column; column 0 holds the running index
        /// checked later in this file.
        /// </summary>
        private static string[] Names(UI_FindNccs form) =>
            form.dataGridView1.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value).ToArray();

        [Fact]
        public void Start_OpensTheWindowAndLinksTheImage()
        {
            // With link: false no image is linked yet, so the window's h_Image stays null until
            // UI.Link runs.
            var form = UI.Open(UI.Image((150, 200, 0)), link: false);
            Assert.True(form.Visible);
            Assert.Null(form.hWindow_Final1.h_Image);
            UI.Link(form);
            var tool = UI.Tool(form);
            Assert.Equal("图像采集.图像", form.linkControls1.Text);
            Assert.Equal("图像采集.图像", tool.Linkstring);
            // Checks identity, not equality: the window must show the tool's own standardImage
            // object.
            Assert.Same(tool.standardImage, form.hWindow_Final1.h_Image);
            Assert.Equal(640, form.hWindow_Final1.Image.Width);
            form.Close();
        }

        [Fact]
        public void Templates_AddSelectAndDelete_KeepTheIndexRules()
        {
            var form = UI.Open(UI.Image((150, 200, 0)));
            var tool = UI.Tool(form);
            // Each button5 click adds one template, named by count, giving "1", "2" and "3".
            for (int i = 0; i < 3; i++) UI.Click(form, "button5");
            Assert.Equal(new[] { "1", "2", "3" }, Names(form));
            // Clicking grid row 1 selects the second template, and Selectindex is expected to be
            // 2, one more than the row.
            UI.Raise(form.dataGridView1, "OnCellClick", new DataGridViewCellEventArgs(0, 1));
            Assert.Equal(2, tool.Selectindex);
            // Deleting removes template "2". Names keep "1" and "3" while the index column is
            // renumbered to 0 and 1, and the selection falls back to 1.
            UI.Click(form, "button6");
            Assert.Equal(new[] { "1", "3" }, Names(form));
            Assert.Equal(new object[] { 0, 1 }, form.dataGridView1.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));
            Assert.Equal(1, tool.Selectindex);
            // Further deletes remove "1", then "3". Selectindex stays 1 while a template is left
            // and becomes -1 once the list is empty.
            UI.Click(form, "button6");
            Assert.Equal(new[] { "3" }, Names(form));
            Assert.Equal(1, tool.Selectindex);
            UI.Click(form, "button6");
            Assert.Empty(Names(form));
            Assert.Equal(-1, tool.Selectindex);
            // A delete on the empty grid must neither throw nor change the grid.
            UI.Click(form, "button6");
            Assert.Empty(Names(form));
            form.Close();
        }

        [Fact]
        public void DoubleClick_OpensTheTemplateDialog()
        {
            var form = UI.Open(UI.Image((150, 200, 0)));
            // The dialog must hold the very same tool object as the form, so edits made in the
            // dialog are seen by the form without copying.
            var dialog = UI.AddAndOpen(form);
            Assert.True(dialog.Visible);
            Assert.Same(UI.Tool(form), UI.Tool(dialog));
            Assert.Equal(1, UI.Tool(form).Selectindex);
            Assert.Equal("1", UI.Find<CTextBox>(dialog, "cTextBox1").TextStr);
            Assert.Same(UI.Tool(form).standardImage, dialog.hWindow_Final1.h_Image);
            dialog.Close();
            form.Close();
        }

        [Fact]
        public void Learn_ThenTestFindsTheShiftedAndTurnedCopy()
        {
            var form = UI.Open(UI.Image((150, 200, 0)));
            // Learns the rectangle from (100,150) to (200,250); the callback sets the dialog's
            // angle range to 60 before learning.
            var dialog = UI.Learn(form, 100, 150, 200, 250, d => d.nud_angleRange.Value = 60);
            Assert.Equal("成功", dialog.label14.Text);
            // Both corners are inclusive, so the contour is (200-100+1) × (250-150+1) = 101 × 101
            // = 10201 pixels.
            Assert.Equal(101 * 101, Area(UI.Tool(form).Listmodels[0].contour));
            // Adds a copy at (330,480) turned by 20. The form's own angle range must also cover
            // it, and a match count of 5 lets more than one hit through.
            UI.Publish(UI.Image((150, 200, 0), (330, 480, 20)));
            form.nud_angleRange.Value = 60;
            form.nud_matchNum.Value = 5;
            var rows = UI.Test(form);
            // label8 must show the elapsed time as digits followed by "ms".
            Assert.Matches(@"^\d+ms$", form.label8.Text);
            Assert.Equal(2, rows.Length);
            // Both hits carry template index 0 and are numbered 0 and 1 in order.
            Assert.Equal(new object[] { 0, 0 }, rows[0].Take(2));
            Assert.Equal(new object[] { 1, 0 }, rows[1].Take(2));
            Assert.Equal(150, UI.Cell(rows[0], 3), 1);
            Assert.Equal(200, UI.Cell(rows[0], 4), 1);
            Assert.Equal(0, UI.Cell(rows[0], 5), 1);
            Assert.Equal(330, UI.Cell(rows[1], 3), 1);
            Assert.Equal(480, UI.Cell(rows[1], 4), 1);
            Assert.InRange(UI.Cell(rows[1], 5), 19.5, 20.5);
            // Cell 2 is the score; both the upright and the turned copy must score above 0.95.
            Assert.All(rows, r => Assert.True(UI.Cell(r, 2) > 0.95));
            form.Close();
        }

        [Fact]
        public void Relearn_UsesTheTemplatesOwnImage()
        {
            var form = UI.Open(UI.Image((150, 200, 0)));
            var dialog = UI.Learn(form, 100, 150, 200, 250);
            var model = UI.Tool(form).Listmodels[0];
            var image = model.Modelimage;
            // Publishing and relinking replaces the tool's image. Relearning with button14 must
            // still use the model's stored Modelimage, so the template cut at (150,200) finds the
            // copy at (300,420).
            UI.Publish(UI.Image((300, 420, 0)));
            UI.Link(form);
            // Clearing the label makes sure the expected text is written again by this relearn,
            // not left over from the first one.
            dialog.label14.Text = "";
            UI.Click(dialog, "button14");
            Assert.Equal("成功", dialog.label14.Text);
            Assert.Same(image, model.Modelimage);
            var rows = UI.Test(form);
            Assert.Single(rows);
            Assert.Equal(300, UI.Cell(rows[0], 3), 1);
            Assert.Equal(420, UI.Cell(rows[0], 4), 1);
            form.Close();
        }

        [Fact]
        public void Rename_ReachesTheListWhenTheDialogCloses()
        {
            var form = UI.Open(UI.Image((150, 200, 0)));
            UI.Click(UI.Learn(form, 100, 150, 200, 250), "button4");
            var dialog = UI.OpenDialog(form, 0);
            // Typing the new name alone must not change the grid; the name only reaches the list
            // on the button4 click.
            UI.Find<CTextBox>(dialog, "cTextBox1").TextStr = "圆板";
            Assert.Equal(new[] { "1" }, Names(form));
            UI.Click(dialog, "button4");
            Assert.Equal(new[] { "圆板" }, Names(form));
            form.Close();
        }

        [Fact]
        public void Polarity_IgnoredFindsTheInvertedCopy()
        {
            var form = UI.Open(UI.Image((150, 200, 0)));
            var dialog = UI.Learn(form, 100, 150, 200, 250);
            // The first argument true asks for an inverted copy at (250,350), which the default
            // polarity setting must not find.
            UI.Publish(UI.Image(true, (250, 350, 0)));
            Assert.Empty(UI.Test(form));
            // After picking this combo entry and relearning, the model must store the polarity
            // string "ignore_global_polarity".
            dialog.cComboBox1.TextStr = "忽略全局极性";
            UI.Click(dialog, "button14");
            Assert.Equal("ignore_global_polarity", UI.Tool(form).Listmodels[0].polarity);
            var rows = UI.Test(form);
            Assert.Single(rows);
            Assert.Equal(250, UI.Cell(rows[0], 3), 1);
            Assert.True(UI.Cell(rows[0], 2) > 0.95);
            form.Close();
        }

        [Fact]
        public void Angles_TheTemplatesRangeBoundsTheSearch()
        {
            var form = UI.Open(UI.Image((150, 200, 0)));
            var dialog = UI.Learn(form, 100, 150, 200, 250);
            // With the template learned at its default angles, only the upright copy passes a form
            // range of 60 and a minimum score of 0.9.
            UI.Publish(UI.Image((150, 200, 0), (330, 480, 20)));
            form.nud_angleRange.Value = 60;
            form.nud_matchNum.Value = 5;
            form.nud_minScore.Value = 0.9;
            Assert.Single(UI.Test(form));
            // Relearning over -10 to 30 (start -10, range 40) takes in the 20° copy, so it is
            // found as the second row.
            dialog.nud_angleStart.Value = -10;
            dialog.nud_angleRange.Value = 40;
            UI.Click(dialog, "button14");
            var rows = UI.Test(form);
            Assert.Equal(2, rows.Length);
            Assert.InRange(UI.Cell(rows[1], 5), 19.5, 20.5);
            // Narrowing the form's search to 0 to 10 drops the 20° copy again, so both the
            // template's range and the form's range bound the search.
            form.nud_angleStart.Value = 0;
            form.nud_angleRange.Value = 10;
            Assert.Single(UI.Test(form));
            form.Close();
        }

        [Fact]
        public void StepAndLevels_LearnWithTheirValues_AndCustomLevelsShowStartAndEnd()
        {
            var form = UI.Open(UI.Image((150, 200, 0)));
            // Unchecking stepangle switches to a manual step of 0.2, and the text "3" sets the
            // pyramid level to 3; both must be stored on the model.
            var dialog = UI.Learn(form, 100, 150, 200, 250, d =>
            {
                d.nud_angleRange.Value = 60;
                d.stepangle.Checked = false;
                UI.Find<CNumericUpDown>(d, "Anglestep").Value = 0.2;
                d.cNumleve.TextStr = "3";
            });
            var model = UI.Tool(form).Listmodels[0];
            Assert.Equal("成功", dialog.label14.Text);
            Assert.False(model.Autoanglestep);
            Assert.Equal(0.2, model.angleStep, 6);
            Assert.Equal(3, model.numlevel);
            UI.Publish(UI.Image((330, 480, 20)));
            form.nud_angleRange.Value = 60;
            var rows = UI.Test(form);
            Assert.Single(rows);
            Assert.Equal(330, UI.Cell(rows[0], 3), 0);
            // Tolerances are looser here (column to whole pixels, angle 17 to 23) than with the
            // automatic step.
            Assert.InRange(UI.Cell(rows[0], 5), 17, 23);
            // Choosing this level entry must set Numtype to true. After closing and reopening,
            // panel4 shows and the min contrast of 2 and cNumericUpDown1 value of -1 are restored.
            dialog.cNumleve.TextStr = "自定义";
            Assert.True(model.Numtype);
            dialog.cMinContrast.Value = 2;
            dialog.cNumericUpDown1.Value = -1;
            UI.Click(dialog, "button4");
            dialog = UI.OpenDialog(form, 0);
            Assert.True(dialog.panel4.Visible);
            Assert.Equal(2, dialog.cMinContrast.Value);
            Assert.Equal(-1, dialog.cNumericUpDown1.Value);
            form.Close();
        }

        [Fact]
        public void Mask_PaintEraseClearAndBrushSizes_ApplyAtTheNextLearn()
        {
            var form = UI.Open(UI.Image((150, 200, 0)));
            var dialog = UI.AddAndOpen(form);
            var model = UI.Tool(form).Listmodels[0];
            var window = dialog.hWindow_Final1;
            // Tab 1 holds the mask tools; radioButton2 paints, radioButton3 erases, and button8,
            // button7 and button9 pick the brush.
            UI.Find<TabControl>(dialog, "tabControl1").SelectedIndex = 1;
            UI.Click(dialog, "radioButton2");
            UI.Click(dialog, "button8");
            UI.Mouse(window, "MouseDown", 150, 200);
            // A single press paints 780 to 830 pixels, which fits a disc of about 16 radius (π·16²
            // ≈ 804).
            Assert.InRange(Area(model.final_region), 780, 830);
            UI.Click(dialog, "radioButton3");
            UI.Mouse(window, "MouseDown", 150, 200);
            // Erasing at the same point must remove the whole painted disc.
            Assert.Equal(0, Area(model.final_region));
            UI.Click(dialog, "radioButton2");
            UI.Click(dialog, "button7");
            UI.Mouse(window, "MouseDown", 120, 170);
            UI.Mouse(window, "MouseMove", 120, 230);
            // A press at (120,170) and one move to (120,230) must paint an area between 200 and
            // 250.
            Assert.InRange(Area(model.final_region), 2 * 100, 2 * 125);
            // button12 clears the whole mask to area 0.
            UI.Click(dialog, "button12");
            Assert.Equal(0, Area(model.final_region));
            UI.Click(dialog, "button9");
            UI.Mouse(window, "MouseDown", 150, 200);
            UI.Click(dialog, "radioButton1");
            UI.Mouse(window, "MouseDown", 120, 120);
            double mask = Area(model.final_region);
            // After both presses the mask is 4000 to 4140 pixels, about one disc of radius 36
            // (π·36² ≈ 4072).
            Assert.InRange(mask, 4000, 4140);
            UI.Find<TabControl>(dialog, "tabControl1").SelectedIndex = 0;
            UI.Click(dialog, "button6");
            UI.Drag(window, 100, 150, 200, 250);
            UI.Click(dialog, "button13");
            // The disc centred at (150,200) with radius about 36 lies wholly inside the drawn
            // rectangle, so the learned contour must be exactly 10201 minus the mask area.
            Assert.Equal(101 * 101 - mask, Area(model.contour));
            form.Close();
        }

        [Fact]
        public void MaskedTemplate_KeepsItsOutlineWhenTheDialogIsReopened()
        {
            var form = UI.Open(UI.Image((150, 200, 0)));
            var dialog = UI.Learn(form, 100, 150, 200, 250);
            var model = UI.Tool(form).Listmodels[0];
            UI.Find<TabControl>(dialog, "tabControl1").SelectedIndex = 1;
            UI.Click(dialog, "button9");
            UI.Click(dialog, "radioButton2");
            UI.Mouse(dialog.hWindow_Final1, "MouseDown", 120, 170);
            UI.Click(dialog, "radioButton1");
            UI.Click(dialog, "button14");
            // Painting a mask and relearning makes the contour smaller than the full 101 × 101
            // rectangle.
            double area = model.contour.AreaCenter(out HTuple row, out HTuple column).D;
            Assert.True(area < 101 * 101);
            // Two close-and-reopen rounds must each leave the contour's area and centre unchanged,
            // to 6 decimals.
            for (int i = 0; i < 2; i++)
            {
                UI.Click(dialog, "button4");
                dialog = UI.OpenDialog(form, 0);
                Assert.Equal(area, model.contour.AreaCenter(out HTuple reopenedRow, out HTuple reopenedColumn).D);
                Assert.Equal(row.D, reopenedRow.D, 6);
                Assert.Equal(column.D, reopenedColumn.D, 6);
            }
            form.Close();
        }
    }
}
