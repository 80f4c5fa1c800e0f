// Stand-in for the display library (ChoiceTech.Halcon.Control.HWindow_Final and its ViewWindow.Model
// ROIs), which can't be had here. A plain window, not a renderer: it shows a gray image fitted with its
// aspect kept, regions and short texts over it, and lets the user draw one ROI with the mouse. No zoom or pan.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using HalconDotNet;
using ViewWindow.Model;

namespace ChoiceTech.Halcon.Control
{
    public enum IsVision { Vision, ImageLab }

    public class HWindow_Final : UserControl
    {
        private readonly List<(HRegion region, Color color)> overlays = new List<(HRegion, Color)>();
        private readonly List<(string text, double row, double column)> texts = new List<(string, double, double)>();
        internal List<ROI> rois = new List<ROI>();
        internal ROI drawing;
        internal List<ROI> target;
        internal Action<ROI> finished;
        private PointF? down;
        private Bitmap overlay;

        public HWindow_Final()
        {
            DoubleBuffered = true;
            viewWindow = new HWndView(this);
        }

        public IsVision ControlVision { get; set; }
        public string DefaultText { get; set; }
        public bool DrawModel { get; set; }
        public bool EditModel { get; set; }
        public string TextStr { get; set; }
        public bool TimerEnder { get; set; }

        /// <summary>The image shown, and its picture.</summary>
        public HImage h_Image { get; set; }
        public Image Image { get; set; }

        public HWndView viewWindow { get; }

        /// <summary>The image point (row, column) under the mouse while a button is held and no ROI is drawn.</summary>
        public event Action<double, double> ImageMouseHeld;

        /// <summary>Shows an image in place of what was shown; no image shows an empty window.</summary>
        public void HobjectToHimage(HObject image)
        {
            if (image != h_Image)
            {
                h_Image = image as HImage;
                Image = h_Image == null ? null : Picture(h_Image);
            }
            overlays.Clear();
            texts.Clear();
            rois = new List<ROI>();
            Redraw();
        }

        private static Bitmap Picture(HImage image)
        {
            var bmp = new Bitmap(image.width, image.height, PixelFormat.Format32bppArgb);
            var px = new int[image.width * image.height];
            for (int i = 0; i < px.Length; i++)
                px[i] = unchecked((int)0xFF000000) | image.data[i] * 0x10101;
            Put(bmp, px);
            return bmp;
        }

        /// <summary>Draws a region over the shown image in a named colour, until the next image.</summary>
        public void DispObj(HObject obj, string color)
        {
            overlays.Add(((HRegion)obj, Color.FromName(color)));
            Redraw();
        }

        public void DispText(string text, double row, double column)
        {
            texts.Add((text, row, column));
            Redraw();
        }

        internal void Redraw()
        {
            overlay = null;
            Invalidate();
        }

        private static void Put(Bitmap bmp, int[] px)
        {
            var bits = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (int r = 0; r < bmp.Height; r++)
                Marshal.Copy(px, r * bmp.Width, bits.Scan0 + r * bits.Stride, bmp.Width);
            bmp.UnlockBits(bits);
        }

        private (float scale, float x, float y) Fit()
        {
            float scale = Math.Min(ClientSize.Width / (float)h_Image.width, ClientSize.Height / (float)h_Image.height);
            return (scale, (ClientSize.Width - h_Image.width * scale) / 2, (ClientSize.Height - h_Image.height * scale) / 2);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (h_Image == null) return;
            var (scale, x, y) = Fit();
            var rect = new RectangleF(x, y, h_Image.width * scale, h_Image.height * scale);
            e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;
            e.Graphics.DrawImage(Image, rect);
            if (overlay == null)
            {
                int w = h_Image.width, h = h_Image.height;
                var px = new int[w * h];
                var all = new List<(HRegion, Color)>(overlays);
                foreach (var roi in rois) all.Add((roi.getRegion(), Color.Cyan));
                foreach (var (region, color) in all)
                    foreach (var (r, c) in region.Pixels())
                        if (r >= 0 && c >= 0 && r < h && c < w)
                        {
                            bool edge = !region.Has(r - 1, c) || !region.Has(r + 1, c) || !region.Has(r, c - 1) || !region.Has(r, c + 1);
                            px[r * w + c] = Color.FromArgb(edge ? 255 : 70, color).ToArgb();
                        }
                overlay = new Bitmap(w, h, PixelFormat.Format32bppArgb);
                Put(overlay, px);
            }
            e.Graphics.DrawImage(overlay, rect);
            foreach (var (text, row, column) in texts)
                e.Graphics.DrawString(text, Font, Brushes.Yellow, x + (float)(column + 0.5) * scale, y + (float)(row + 0.5) * scale);
        }

        private PointF ToImage(Point p)
        {
            var (scale, x, y) = Fit();
            return new PointF((p.X - x) / scale - 0.5f, (p.Y - y) / scale - 0.5f);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (h_Image == null) return;
            if (drawing != null && e.Button == MouseButtons.Left) down = ToImage(e.Location);
            Held(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (h_Image != null && e.Button != MouseButtons.None) Held(e);
        }

        private void Held(MouseEventArgs e)
        {
            var p = ToImage(e.Location);
            if (drawing == null) ImageMouseHeld?.Invoke(p.Y, p.X);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (drawing == null || h_Image == null) return;
            var p = ToImage(e.Location);
            var polygon = drawing as ROIPolygon;
            if (e.Button == MouseButtons.Left && down != null)
            {
                drawing.FromDrag(down.Value.Y, down.Value.X, p.Y, p.X);
                down = null;
                if (polygon == null) Finish();
            }
            else if (e.Button == MouseButtons.Right && polygon != null && polygon.rows.Count >= 3)
                Finish();
        }

        private void Finish()
        {
            var roi = drawing;
            drawing = null;
            target.Add(roi);
            viewWindow.displayROI(target);
            finished?.Invoke(roi);
        }
    }

    /// <summary>The ROI side of the window.</summary>
    public class HWndView
    {
        private readonly HWindow_Final window;

        internal HWndView(HWindow_Final window) { this.window = window; }

        public void displayROI(List<ROI> rois)
        {
            window.rois = rois;
            window.Redraw();
        }

        /// <summary>
        /// Lets the user draw roi with the mouse: a rectangle by two corners, an affine rectangle from its
        /// centre along its angle and length, a circle from centre to radius, a polygon by clicks closed with a
        /// right click. The finished ROI is added to rois, shown, and handed to finished.
        /// </summary>
        public void DrawROI(ROI roi, List<ROI> rois, Action<ROI> finished)
        {
            window.drawing = roi;
            window.target = rois;
            window.finished = finished;
        }
    }
}

namespace ViewWindow.Model
{
    [Serializable]
    public abstract class ROI
    {
        public abstract HRegion getRegion();

        /// <summary>Takes the shape from a drag from (row0, column0) to (row1, column1).</summary>
        internal abstract void FromDrag(double row0, double column0, double row1, double column1);
    }

    [Serializable]
    public class ROIRectangle1 : ROI
    {
        private double row1, column1, row2, column2;

        internal override void FromDrag(double r0, double c0, double r1, double c1)
        {
            row1 = Math.Min(r0, r1); row2 = Math.Max(r0, r1);
            column1 = Math.Min(c0, c1); column2 = Math.Max(c0, c1);
        }

        public override HRegion getRegion()
        {
            var region = new HRegion();
            region.GenRectangle1(row1, column1, row2, column2);
            return region;
        }
    }

    [Serializable]
    public class ROIRectangle2 : ROI
    {
        private double row, column, phi, length1, length2;

        internal override void FromDrag(double r0, double c0, double r1, double c1)
        {
            row = r0; column = c0;
            phi = Math.Atan2(r0 - r1, c1 - c0);
            length1 = Math.Sqrt((r1 - r0) * (r1 - r0) + (c1 - c0) * (c1 - c0));
            length2 = length1 / 2;
        }

        public override HRegion getRegion()
        {
            var region = new HRegion();
            region.GenRectangle2(row, column, phi, length1, length2);
            return region;
        }
    }

    [Serializable]
    public class ROICircle : ROI
    {
        private double row, column, radius;

        internal override void FromDrag(double r0, double c0, double r1, double c1)
        {
            row = r0; column = c0;
            radius = Math.Sqrt((r1 - r0) * (r1 - r0) + (c1 - c0) * (c1 - c0));
        }

        public override HRegion getRegion()
        {
            var region = new HRegion();
            region.GenCircle(row, column, radius);
            return region;
        }
    }

    [Serializable]
    public class ROIPolygon : ROI
    {
        internal List<double> rows = new List<double>(), columns = new List<double>();

        internal override void FromDrag(double r0, double c0, double r1, double c1)
        {
            rows.Add(r1);
            columns.Add(c1);
        }

        public override HRegion getRegion()
        {
            var region = new HRegion();
            region.GenRegionPolygonFilled(rows.ToArray(), columns.ToArray());
            return region;
        }
    }
}
