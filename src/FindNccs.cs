/*
 * Trains normalized-cross-correlation templates and searches a linked image for all of them. A
 * template's training region is its first drawn ROI minus a mask that the user paints. On the
 * setup side, DrawRegion sets the ROI, Work and Paint edit the mask, and CreateAndShow builds the
 * model and refreshes learned through Structuremodels. At run time ExeModule fetches the image
 * with GETIMAGE and searches every learned model inside the optional SearchRegion. It moves each
 * model's contour onto each match, sorts the matches into results, fills the grid, and Show draws
 * them. Selectindex must be 1 or more before any template-side method runs.
 */
using HalconDotNet;
using Kintai.Vision;
using plugins;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ViewWindow.Model;

namespace ZenviNo
{
    /// <summary>
    /// 区域类型：搜索区域用 ALL 至 Mulitypoint（与搜索区域下拉框的顺序相同），模板区域用 Rectangle。
    /// </summary>
    public enum RegionType
    {
        ALL,
        Rect,
        RectRote,
        Circle,
        Mulitypoint,
        Rectangle
    }

    public enum MatchMode
    {
        rigid
    }

    /// <summary>
    /// Only PPFSDLFDG changes ExeModule's order, to ascending score; every other value sorts by
    /// row, then column.
    /// </summary>
    public enum SortMode
    {
        TXTL,
        MatchCount,
        XFDLFDG,
        SGDXX,
        PPFSDLFDG
    }

    /// <summary>
    /// 灰度匹配工具：模板列表、图像来源、搜索区域与匹配参数，供 UI_FindNccs 与 UI_SetModels 调用。
    /// </summary>
    public class FindNccs : ModuleObjBase
    {
        /// <summary>
        /// UI_SetModels 关闭时调用，UI_FindNccs 借此刷新模板名称。
        /// </summary>
        public static Action Changename;

        /// <summary>
        /// Holds every template, trained or not; only those whose NmodelID exists and holds a model
        /// are copied into learned and searched.
        /// </summary>
        public List<Models> Listmodels = new List<Models>();

        /// <summary>
        /// 选中的模板，从 1 开始；-1 表示未选中。
        /// </summary>
        public int Selectindex = -1;

        /// <summary>
        /// Set by GETIMAGE and used as the backdrop for drawing both kinds of region; when
        /// OpendModel is false, CreateAndShow assigns it as the template's Modelimage.
        /// </summary>
        public HImage standardImage;

        public string Linkstring;

        public RegionType searchRegionType = RegionType.ALL;

        /// <summary>
        /// Null means the whole image is searched; it is assigned only in the callback that
        /// DrawSearchRegion hands to DrawROI.
        /// </summary>
        public HRegion SearchRegion;

        public List<ROI> L_regions = new List<ROI>();

        /// <summary>
        /// Passed to FindNccModel by ExeModule, with the angles in degrees converted by Rad: start
        /// -30 and range 30 search from -0.524 rad over an extent of 0.524 rad, that is -30° to 0°.
        /// </summary>
        public double minScore = 0.5;
        public int matchNum = 1;
        public double startAngle = -30;
        public double angleRange = 30;
        public double m_maxover = 0.5;
        public string subpixel = "true";
        public double minScale = 0.8;
        public double maxScale = 1.2;
        public double m_greediness = 0.9;

        /// <summary>
        /// Read by Show on each redraw, so a change appears at the next ExeModule or result click.
        /// </summary>
        public bool showTemplate = true;
        public bool showSearchRegion = true;
        public bool showCross = true;
        public bool showIndex = false;

        public SortMode sortMode = SortMode.TXTL;

        /// <summary>
        /// true：按模板自身的图像与区域重新学习；false：在当前图像上新学习。
        /// </summary>
        public bool OpendModel;

        public HRegion ModelRegion;

        /// <summary>
        /// 涂抹模式：为 true 时，在模板窗口中按住鼠标即绘制或擦除掩膜。
        /// </summary>
        public bool drawMode;

        /// <summary>
        /// Set by Work: true makes Paint subtract the brush from the mask instead of adding it.
        /// </summary>
        private bool erase;

        /// <summary>
        /// Filled only by Structuremodels; ExeModule searches this list, not Listmodels.
        /// </summary>
        private List<Models> learned = new List<Models>();

        /// <summary>
        /// Holds the last ExeModule's matches in sorted order, each with its contour already moved
        /// onto the match; grid row i is entry i, which ClickResultDgv relies on.
        /// </summary>
        private List<(Models model, double row, double column, double angle, double score, HRegion contour)> results =
            new List<(Models, double, double, double, double, HRegion)>();

        /// <summary>
        /// Converts degrees to radians, for example 90 → 1.5708.
        /// </summary>
        private static double Rad(double degree) => degree * Math.PI / 180;

        /// <summary>
        /// 收集已学习的模板，运行时只搜索这些模板。
        /// </summary>
        public void Structuremodels()
        {
            // A handle that was created but never got a model is left out, as is a template never
            // trained.
            learned = Listmodels.Where(m => m.NmodelID != null && m.NmodelID.IsInitialized()).ToList();
        }

        public void GETIMAGE()
        {
            // If the linked object is not an HImage, `as` yields null, and the search in ExeModule
            // can then throw into its catch, which only logs.
            standardImage = Links.Get(Linkstring) as HImage;
            UI_FindNccs.Instance.hWindow_Final1.HobjectToHimage(standardImage);
        }

        private static ROI NewROI(RegionType type)
        {
            switch (type)
            {
                case RegionType.RectRote:
                    return new ROIRectangle2();
                case RegionType.Circle:
                    return new ROICircle();
                case RegionType.Mulitypoint:
                    return new ROIPolygon();
                // Rect, ALL, Rectangle and any out-of-range value all fall through to
                // ROIRectangle1.
                default:
                    return new ROIRectangle1();
            }
        }

        public void DrawSearchRegion()
        {
            var ui = UI_FindNccs.Instance;
            // When nothing is selected, the index -1 casts to a value that is not ALL, so a
            // drawing is still started, with NewROI's default rectangle.
            searchRegionType = (RegionType)ui.cbx_searchRegionType.SelectedIndex;
            L_regions.Clear();
            // Cleared before drawing, so until the new ROI is finished the search covers the whole
            // image rather than the old region.
            SearchRegion = null;
            ui.hWindow_Final1.HobjectToHimage(standardImage);
            if (searchRegionType != RegionType.ALL)
            {
                // SearchRegion is assigned in the callback with the finished ROI's region, not by
                // this call.
                ui.hWindow_Final1.viewWindow.DrawROI(NewROI(searchRegionType), L_regions, roi => SearchRegion = roi.getRegion());
            }
        }

        public void DrawRegion()
        {
            // Selectindex is 1-based; with the initial -1 this index is -2 and the list access
            // throws.
            Models model = Listmodels[Selectindex - 1];
            var window = UI_SetModels.Instance.hWindow_Final1;
            // The old ROI is dropped first, so M_regions[0], which CreateAndShow reads, is the
            // newly drawn one.
            model.M_regions.Clear();
            window.HobjectToHimage(standardImage);
            window.viewWindow.DrawROI(NewROI(model.ModelRegionType), model.M_regions, roi => ModelRegion = roi.getRegion());
        }

        /// <summary>
        /// 以模板区域减去涂抹掩膜创建 NCC 模板，显示图像与轮廓，并在 label14 写入结果。
        /// </summary>
        public void CreateAndShow()
        {
            var ui = UI_SetModels.Instance;
            Models model = Listmodels[Selectindex - 1];
            try
            {
                // With OpendModel set, the template keeps its stored image and is retrained from
                // it; otherwise the current image replaces it.
                if (!OpendModel)
                {
                    model.Modelimage = standardImage;
                }
                // The training region is the first drawn ROI minus the painted mask; an empty
                // M_regions throws here, and the catch reports failure.
                HRegion region = model.M_regions[0].getRegion().Difference(model.final_region);
                // The handle is created once and reused, so retraining replaces the model in the
                // same object that learned refers to.
                if (model.NmodelID == null)
                {
                    model.NmodelID = new HNCCModel();
                }
                // When Numtype is set, starnum is used as is; otherwise numlevel 0 becomes 'auto'
                // and any other value is used, so numlevel 4 gives 4 levels.
                HTuple numLevels = model.Numtype ? model.starnum : model.numlevel == 0 ? "auto" : (HTuple)model.numlevel;
                HTuple angleStep = model.Autoanglestep ? "auto" : (HTuple)model.angleStep;
                model.NmodelID.CreateNccModel(model.Modelimage.ReduceDomain(region), numLevels, Rad(model.startAngle), Rad(model.angleRange), angleStep, model.polarity);
                // The contour is kept so that ExeModule can move it onto each match; it is exactly
                // the region the model was trained on.
                model.contour = region;
                ui.hWindow_Final1.HobjectToHimage(model.Modelimage);
                ui.hWindow_Final1.DispObj(model.contour, "green");
                ui.label14.Text = "成功";
            }
            catch (Exception ex)
            {
                ui.label14.Text = "失败";
                Log.SaveError(ex);
            }
            // Runs after both success and failure, so learned always reflects which handles hold a
            // model.
            Structuremodels();
        }

        /// <summary>
        /// sender 为 radioButton2 时绘制涂抹，为 radioButton3 时擦除涂抹。
        /// </summary>
        public void Work(object sender)
        {
            var ui = UI_SetModels.Instance;
            // Any sender other than radioButton3 means painting rather than erasing.
            erase = sender == ui.radioButton3;
            // Removing the handler before adding it keeps Paint subscribed once, however often
            // Work runs, so each mouse event paints only once.
            ui.hWindow_Final1.ImageMouseHeld -= Paint;
            ui.hWindow_Final1.ImageMouseHeld += Paint;
        }

        private void Paint(double row, double column)
        {
            if (!drawMode)
            {
                return;
            }
            Models model = Listmodels[Selectindex - 1];
            // The brush is moved so that its centre of gravity lands on the mouse point: a brush
            // centred at (5, 5) and a mouse at (100, 200) give a shift of (95, 195).
            model.brush_region111.AreaCenter(out HTuple brushRow, out HTuple brushColumn);
            HHomMat2D homMat2D = new HHomMat2D();
            model.brush_region = homMat2D.HomMat2dTranslate(row - brushRow.D, column - brushColumn.D).AffineTransRegion(model.brush_region111, "nearest_neighbor");
            // Each held-mouse event adds to or erases from the accumulated mask, so final_region
            // must already exist before painting starts.
            model.final_region = erase ? model.final_region.Difference(model.brush_region) : model.final_region.Union2(model.brush_region);
            var window = UI_SetModels.Instance.hWindow_Final1;
            // The view is rebuilt on each event: first the image, then the trained contour in
            // green when there is one, then the mask in red.
            window.HobjectToHimage(model.Modelimage);
            if (model.contour != null)
            {
                window.DispObj(model.contour, "green");
            }
            window.DispObj(model.final_region, "red");
        }

        /// <summary>
        /// 取链接图像，在搜索区域内以本工具的参数搜索每个已学习的模板，排序后填表并显示。
        /// </summary>
        public void ExeModule()
        {
            var ui = UI_FindNccs.Instance;
            try
            {
                // The image is fetched first, so each run searches the current linked image.
                GETIMAGE();
                results.Clear();
                // With no search region, the full image is searched.
                HImage image = SearchRegion != null ? standardImage.ReduceDomain(SearchRegion) : standardImage;
                foreach (Models model in learned)
                {
                    image.FindNccModel(model.NmodelID, Rad(startAngle), Rad(angleRange), minScore, matchNum, m_maxover, subpixel, 0,
                        out HTuple row, out HTuple column, out HTuple angle, out HTuple score);
                    // HALCON takes the centre of gravity of the template domain as the model's
                    // reference point, and the domain is this contour. Rotating about that centre
                    // from angle 0 to the found angle and moving it to the found position
                    // therefore lays the contour over the match.
                    model.contour.AreaCenter(out HTuple row0, out HTuple column0);
                    // score has one entry per match, possibly none, so a template that is not
                    // found adds nothing.
                    for (int i = 0; i < score.Length; i++)
                    {
                        HHomMat2D homMat2D = new HHomMat2D();
                        homMat2D.VectorAngleToRigid(row0, column0, 0, row.DArr[i], column.DArr[i], angle.DArr[i]);
                        results.Add((model, row.DArr[i], column.DArr[i], angle.DArr[i], score.DArr[i], homMat2D.AffineTransRegion(model.contour, "nearest_neighbor")));
                    }
                }
                // Scores 0.9 and 0.7 put 0.7 first under PPFSDLFDG; otherwise (10, 50) comes
                // before (10, 80), which comes before (20, 5).
                results = sortMode == SortMode.PPFSDLFDG
                    ? results.OrderBy(r => r.score).ToList()
                    : results.OrderBy(r => r.row).ThenBy(r => r.column).ToList();
                ui.dgv_matchResult.Rows.Clear();
                for (int i = 0; i < results.Count; i++)
                {
                    var r = results[i];
                    // The columns are result index, template index, and then score, row, column
                    // and angle in degrees, each rounded to 3 places; an angle of 0.1 rad shows as
                    // 5.73.
                    ui.dgv_matchResult.Rows.Add(i, r.model.index, Math.Round(r.score, 3), Math.Round(r.row, 3), Math.Round(r.column, 3), Math.Round(r.angle * 180 / Math.PI, 3));
                }
                // -1 equals no index, so no result is highlighted.
                Show(-1);
            }
            catch (Exception ex)
            {
                // Errors are only logged; the grid and window can keep whatever was drawn before
                // the failing step.
                Log.SaveError(ex);
            }
        }

        private void Show(int selected)
        {
            var window = UI_FindNccs.Instance.hWindow_Final1;
            window.HobjectToHimage(standardImage);
            if (showSearchRegion && SearchRegion != null)
            {
                window.DispObj(SearchRegion, "blue");
            }
            for (int i = 0; i < results.Count; i++)
            {
                var r = results[i];
                if (showTemplate)
                {
                    // The result picked in the grid is yellow and all others are green.
                    window.DispObj(r.contour, i == selected ? "yellow" : "green");
                }
                if (showCross)
                {
                    // The cross at the match point is two bars with half lengths 8 and 1, one
                    // along the match angle and one at a right angle to it.
                    HRegion line1 = new HRegion(), line2 = new HRegion();
                    line1.GenRectangle2(r.row, r.column, r.angle, 8, 1);
                    line2.GenRectangle2(r.row, r.column, r.angle + Math.PI / 2, 8, 1);
                    window.DispObj(line1.Union2(line2), "red");
                }
                if (showIndex)
                {
                    // The label is the result index, the same number as in the grid's first
                    // column.
                    window.DispText(i.ToString(), r.row, r.column);
                }
            }
        }

        public void ClickResultDgv(DataGridViewCellEventArgs e)
        {
            // Header clicks give RowIndex -1 and are skipped, as are indices past the current
            // results.
            if (e.RowIndex >= 0 && e.RowIndex < results.Count)
            {
                Show(e.RowIndex);
            }
        }
    }
}
