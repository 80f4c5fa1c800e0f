// The start: does the part of the platform that hosts this tool (see stubs/Platform.cs) and opens the
// tool's window on an image file.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Kintai.Vision;
using Kintai.VisionandPlc;
using ZenviNo;

public static class Program
{
    /// <summary>Starts the tool's window on an image file: mono ZenviNo.exe image.png</summary>
    [STAThread]
    public static void Main(string[] args)
    {
        Application.ThreadException += (s, e) => Log.SaveError(e.Exception);
        Application.Run(Open(args[0]));
    }

    /// <summary>Does the platform's part: publishes the image, makes one job with the tool, and its window.</summary>
    public static UI_FindNccs Open(string imagePath)
    {
        Links.Publish("图像采集.图像", DataType.image, new HalconDotNet.HImage(imagePath));
        var tool = new FindNccs { Name = "灰度匹配" };
        var job = new Cthread { Name = "流程1" };
        job.tools.Add(tool);
        Cthread.jobs = new List<Cthread> { job };
        UI_Tool.M_instance = new UI_Tool();
        UI_Tool.M_instance.jobView.SelectedNode = UI_Tool.M_instance.jobView.Nodes.Add(job.Name);
        UI_Out.M_instance = new UI_Out();
        return new UI_FindNccs { ModuleObjBase = tool };
    }
}
