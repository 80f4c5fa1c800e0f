/*
 * Holds the settings for one HALCON template-matching model, together with the objects the model
 * works on: an NCC model handle, the search ROIs, the template image and several mask and brush
 * regions. The constructor fills every parameter with a default, stores the given image and builds
 * a circular brush. The public properties read and write their backing fields with no checks.
 * Before serialization, a hook drops the model handle if it was never initialized.
 */
using HalconDotNet;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;
using ViewWindow.Model;

namespace ZenviNo
{
    /// <summary>
    /// Every instance field is part of the serialized state, including the HALCON handle, image and
    /// regions, so the model handle is checked in the OnSerializing hook below before it is
    /// written.
    /// </summary>
    [Serializable]
    public class Models
    {
        /// <summary>
        /// Set only by the constructor, where it also becomes the default model name.
        /// </summary>
        internal int index;

        private string _Modelname;

        private MatchMode _matchMode;

        private double _minScale;
        private double _maxScale;


        private int _starnum;
        private int _endnum;
        /// <summary>
        /// Starts as a new HNCCModel with no model created in it. The serialization hook may
        /// replace it with null.
        /// </summary>
        internal HNCCModel NmodelID;



        private RegionType _ModelRegionType;

        private int _spanPixelNum;
        private int _Contrast;
        private bool _AutoContrast;
        private bool _AutoMincontrast;
        private bool _Autoanglestep;
        private int _MinContrast;
        private double _minScore;

        private int _matchNum;
        private double _startAngle;
        private double _angleRange;

        private double _angleStep;

        private double _greediness;

        private int _numlevel;

        private double _maxover;

        private string _subpixel;

        private string _optimization;
        private string _polarity;


        /// <summary>
        /// 搜索区域
        /// </summary>
        internal List<ROI> M_regions;

        /// <summary>
        /// 搜索区域之被掩盖掉的区域
        /// </summary>
        internal HRegion contour;

        /// <summary>
        /// 剪切作为做形状模板的区域
        /// </summary>
        internal HImage Modelimage;
        /// <summary>
        /// Starts as false, and nothing in this class changes it.
        /// </summary>
        internal bool Numtype = false;

        /// <summary>
        /// 被掩盖掉的区域
        /// </summary>
        internal HRegion brush_region;

        /// <summary>
        ///  搜索掩盖掉的区域单元
        /// </summary>
        internal HRegion final_region;

        /// <summary>
        ///  画圆画刷
        /// </summary>
        internal HRegion brush_region111;

        /// <summary>
        /// Uses the given image as the template image without copying it, so the caller and this
        /// object share the same HImage instance.
        /// </summary>
        public Models(int _index, HImage image)
        {

            index = _index;
            // For example, an index of 3 gives the name "3". The name is not updated later if
            // index is changed.
            Modelname = index.ToString();
            minScale = 0.80;
            matchMode = MatchMode.rigid;
            maxScale = 1.2;
            starnum = 4;
            endnum = -2;

            ModelRegionType = RegionType.Rectangle;

            spanPixelNum = 100;
            Contrast = 10;
            AutoContrast = true;
            AutoMincontrast = true;
            Autoanglestep = true;
            MinContrast = 40;

            minScore = 0.5;
            matchNum = 1;
            startAngle = -30;
            angleRange = 30;

            angleStep = 0.0175;

            // The greediness and maximum-overlap defaults are set through their m_-prefixed
            // properties, which write _greediness and _maxover.
            m_greediness = 0.9;

            numlevel = 4;

            m_maxover = 0.5;

            subpixel = "'least_squares'";

            Optimization = "auto";
            polarity = "use_polarity";

            // This handle holds no model yet, so IsInitialized fails on it. Serializing a new
            // instance before a model is created therefore sets NmodelID to null.
            NmodelID = new HNCCModel();
            M_regions = new List<ROI>();
            Modelimage = image;

            // Builds the circle once in a local variable, then assigns that same object to both
            // brush fields.
            HRegion _brush_region = new HRegion();
            brush_region = new HRegion();
            final_region = new HRegion();
            brush_region111 = new HRegion();

            // Makes a circle centred at row 20, column 20, with radius 12.
            _brush_region.GenCircle(20, 20, 12);
            brush_region = _brush_region;
            // Makes final_region an empty object instead of leaving it as an uninitialized
            // HRegion.
            final_region.GenEmptyObj();
            brush_region111 = _brush_region;



        }
        /// <summary>
        /// All the properties below simply pass values to and from their fields. There are no range
        /// checks, so, for example, minScale can be set higher than maxScale, or matchNum to zero.
        /// </summary>
        public string Modelname
        {
            get { return _Modelname; }
            set { _Modelname = value; }
        }
        public double minScale
        {
            get { return _minScale; }
            set { _minScale = value; }
        }
        /// <summary>
        /// 旋转模式
        /// </summary>
        public MatchMode matchMode
        {
            get { return _matchMode; }
            set { _matchMode = value; }
        }
        public double maxScale
        {
            get { return _maxScale; }
            set { _maxScale = value; }
        }
        public int starnum
        {
            get { return _starnum; }
            set { _starnum = value; }
        }
        public int endnum
        {
            get { return _endnum; }
            set { _endnum = value; }
        }

        /// <summary>
        /// 搜索区域获取的形式
        /// 矩形，圆形，不规则。
        /// </summary>
        public RegionType ModelRegionType
        {
            get { return _ModelRegionType; }
            set { _ModelRegionType = value; }
        }
        public int spanPixelNum
        {
            get { return _spanPixelNum; }
            set { _spanPixelNum = value; }
        }
        public int Contrast
        {
            get { return _Contrast; }
            set { _Contrast = value; }
        }
        public bool AutoContrast
        {
            get { return _AutoContrast; }
            set { _AutoContrast = value; }
        }
        public bool AutoMincontrast
        {
            get { return _AutoMincontrast; }
            set { _AutoMincontrast = value; }
        }
        public bool Autoanglestep
        {
            get { return _Autoanglestep; }
            set { _Autoanglestep = value; }
        }
        public int MinContrast
        {
            get { return _MinContrast; }
            set { _MinContrast = value; }
        }

        /// <summary>
        /// 匹配阈值
        /// </summary>
        public double minScore
        {
            get { return _minScore; }
            set { _minScore = value; }
        }

        /// <summary>
        /// 匹配数量
        /// </summary>
        public int matchNum
        {
            get { return _matchNum; }
            set { _matchNum = value; }
        }

        /// <summary>
        /// 起始角度
        /// </summary>
        public double startAngle
        {
            get { return _startAngle; }
            set { _startAngle = value; }
        }

        /// <summary>
        /// 角度范围
        /// </summary>
        public double angleRange
        {
            get { return _angleRange; }
            set { _angleRange = value; }
        }

        /// <summary>
        /// 角度步长
        /// </summary>
        public double angleStep
        {
            get { return _angleStep; }
            set { _angleStep = value; }
        }

        /// <summary>
        /// 贪婪度
        /// </summary>
        public double m_greediness
        {
            get { return _greediness; }
            set { _greediness = value; }
        }

        /// <summary>
        /// 金字塔层数
        /// </summary>
        public int numlevel
        {
            get { return _numlevel; }
            set { _numlevel = value; }
        }

        /// <summary>
        /// 允许被遮挡比例
        /// </summary>
        public double m_maxover
        {
            get { return _maxover; }
            set { _maxover = value; }
        }

        /// <summary>
        /// 亚像素算法
        /// </summary>
        public string subpixel
        {
            get { return _subpixel; }
            set { _subpixel = value; }
        }

        /// <summary>
        /// 金字塔快速匹配算法
        /// </summary>
        public string Optimization
        {
            get { return _optimization; }
            set { _optimization = value; }
        }

        /// <summary>
        /// 极性
        /// </summary>
        public string polarity
        {
            get { return _polarity; }
            set { _polarity = value; }
        }
        /// <summary>
        /// Runs on the live instance just before its fields are written, so whatever it changes
        /// stays changed after serialization is done.
        /// </summary>
        [OnSerializing]
        internal void OnSerializingMethod(StreamingContext context)
        {
            //若Id无效则设为null
            try
            {
                // A null handle is skipped, so serializing twice in a row does no harm.
                if (this.NmodelID != null)
                {
                    if (!this.NmodelID.IsInitialized())
                    {
                        // From this point the object has no model handle. Code that uses NmodelID
                        // after serialization has to allow for null. Any exception thrown by the
                        // check is swallowed by the empty catch, and serialization continues with
                        // the handle left as it was.
                        this.NmodelID = null;
                    }
                }
            }
            catch { }

        }
    }
}
