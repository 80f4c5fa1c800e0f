using System.Windows.Forms;
using Xunit;

namespace ZenviNo.Tests
{
    public class JobTests
    {
        [Fact]
        public void Learn_ThenTestFindsTheShiftedAndTurnedCopies()
        {
            var form = UI.Open(UI.Image((150, 200, 0)));
            var tool = UI.Tool(form);
            var dialog = UI.Learn(form, 100, 150, 200, 250, d => d.nud_angleRange.Value = 60);
            Assert.Equal("成功", dialog.label14.Text);
            Links_Publish(UI.Image((150, 200, 0), (330, 480, 20)));
            tool.matchNum = 5; form.nud_angleRange.Value = 60;
            UI.Click(form, "button3");
            var rows = UI.Results(form);
            foreach (var r in rows) System.Console.WriteLine(string.Join(" ", r));
            System.Console.WriteLine(form.label8.Text);
            Assert.Equal(2, rows.Length);
        }

        private static void Links_Publish(string path) =>
            Kintai.Vision.Links.Publish("图像采集.图像", Kintai.VisionandPlc.DataType.image, new HalconDotNet.HImage(path));
    }
}
