// Stand-in for MVTec HALCON's .NET API (HalconDotNet), which can't be had here. Only the members that
// this tool calls, working on real pixels: gray byte images, regions as pixel sets, 2D transforms and an
// NCC matcher that searches an image pyramid coarse to fine.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;

namespace HalconDotNet
{
    /// <summary>A tuple of numbers or strings.</summary>
    [Serializable]
    public class HTuple
    {
        internal readonly object[] v;

        public HTuple() { v = new object[0]; }

        private HTuple(object[] values) { v = values; }

        public static implicit operator HTuple(double d) => new HTuple(new object[] { d });
        /// <summary>
        /// Integers are stored as doubles here, whereas HALCON's HTuple keeps them as an integer
        /// type.
        /// </summary>
        public static implicit operator HTuple(int i) => new HTuple(new object[] { (double)i });
        public static implicit operator HTuple(string s) => new HTuple(new object[] { s });
        public static implicit operator HTuple(double[] d) => new HTuple(d.Select(x => (object)x).ToArray());
        public static HTuple operator -(HTuple t) => new HTuple(t.v.Select(x => (object)(-(double)x)).ToArray());

        public int Length => v.Length;
        public double D => Convert.ToDouble(v[0]);
        public double[] DArr => v.Select(Convert.ToDouble).ToArray();
        internal bool IsString => v.Length == 1 && v[0] is string;
    }

    /// <summary>The common base of iconic objects.</summary>
    [Serializable]
    public class HObject
    {
        internal bool init;

        public bool IsInitialized() => init;
    }

    /// <summary>A set of pixels, kept as a mask over its bounding box.</summary>
    [Serializable]
    public class HRegion : HObject
    {
        internal int r0, c0, h, w;
        internal bool[] m = new bool[0];

        internal bool Has(int r, int c) => r >= r0 && r < r0 + h && c >= c0 && c < c0 + w && m[(r - r0) * w + c - c0];

        internal bool Empty => !m.Any(x => x);

        internal static HRegion Make(double rMin, double cMin, double rMax, double cMax, Func<int, int, bool> inside)
        {
            var g = new HRegion { init = true };
            g.Fill(rMin, cMin, rMax, cMax, inside);
            return g;
        }

        private void Fill(double rMin, double cMin, double rMax, double cMax, Func<int, int, bool> inside)
        {
            init = true;
            r0 = (int)Math.Floor(rMin); c0 = (int)Math.Floor(cMin);
            h = Math.Max(0, (int)Math.Ceiling(rMax) - r0 + 1); w = Math.Max(0, (int)Math.Ceiling(cMax) - c0 + 1);
            m = new bool[h * w];
            for (int r = 0; r < h; r++)
                for (int c = 0; c < w; c++)
                    m[r * w + c] = inside(r + r0, c + c0);
        }

        /// <summary>Visits every pixel of the region.</summary>
        internal IEnumerable<(int r, int c)> Pixels()
        {
            for (int i = 0; i < m.Length; i++)
                if (m[i]) yield return (r0 + i / w, c0 + i % w);
        }

        /// <summary>
        /// In this stub it is the same as GenEmptyRegion; in HALCON, GenEmptyObj gives an object
        /// tuple holding no objects, while GenEmptyRegion gives one region with no pixels.
        /// </summary>
        public void GenEmptyObj() => GenEmptyRegion();

        public void GenEmptyRegion()
        {
            init = true;
            h = w = 0;
            m = new bool[0];
        }

        public void GenCircle(double row, double column, double radius) =>
            Fill(row - radius, column - radius, row + radius, column + radius,
                 (r, c) => (r - row) * (r - row) + (c - column) * (c - column) <= radius * radius);

        public void GenRectangle1(double row1, double column1, double row2, double column2) =>
            Fill(row1, column1, row2, column2, (r, c) => r >= row1 && r <= row2 && c >= column1 && c <= column2);

        /// <summary>A rectangle turned by phi (counter-clockwise), half lengths length1 along phi and length2 across.</summary>
        public void GenRectangle2(double row, double column, double phi, double length1, double length2)
        {
            double cos = Math.Cos(phi), sin = Math.Sin(phi), e = length1 + length2;
            Fill(row - e, column - e, row + e, column + e, (r, c) =>
                Math.Abs((c - column) * cos - (r - row) * sin) <= length1 && Math.Abs((c - column) * sin + (r - row) * cos) <= length2);
        }

        public void GenRegionPolygonFilled(HTuple rows, HTuple columns)
        {
            double[] y = rows.DArr, x = columns.DArr;
            Fill(y.Min(), x.Min(), y.Max(), x.Max(), (r, c) =>
            {
                bool inside = false;
                for (int i = 0, j = y.Length - 1; i < y.Length; j = i++)
                    if ((y[i] > r) != (y[j] > r) && c < (x[j] - x[i]) * (r - y[i]) / (y[j] - y[i]) + x[i])
                        inside = !inside;
                return inside;
            });
        }

        public HRegion Union2(HRegion region) => Combine(this, region, (a, b) => a || b, true);

        public HRegion Difference(HRegion sub) => Combine(this, sub, (a, b) => a && !b, false);

        internal HRegion Intersection(HRegion region) => Combine(this, region, (a, b) => a && b, false);

        private static HRegion Combine(HRegion a, HRegion b, Func<bool, bool, bool> op, bool both)
        {
            var boxes = new[] { a, b }.Where(x => x.h > 0 && (both || x == a)).ToList();
            if (boxes.Count == 0)
            {
                var e = new HRegion();
                e.GenEmptyRegion();
                return e;
            }
            return Make(boxes.Min(x => x.r0), boxes.Min(x => x.c0), boxes.Max(x => x.r0 + x.h - 1), boxes.Max(x => x.c0 + x.w - 1),
                        (r, c) => op(a.Has(r, c), b.Has(r, c)));
        }

        /// <summary>Returns the area; row and column of the centre of gravity (0 for an empty region).</summary>
        public HTuple AreaCenter(out HTuple row, out HTuple column)
        {
            double n = 0, sr = 0, sc = 0;
            foreach (var (r, c) in Pixels()) { n++; sr += r; sc += c; }
            row = n > 0 ? sr / n : 0.0;
            column = n > 0 ? sc / n : 0.0;
            return n;
        }
    }

    /// <summary>A 2D homogeneous transform of (row, column): tx moves rows, ty moves columns.</summary>
    [Serializable]
    public class HHomMat2D
    {
        private double a = 1, b, tx, c, d = 1, ty;

        public void HomMat2dIdentity()
        {
            a = d = 1;
            b = c = tx = ty = 0;
        }

        public HHomMat2D HomMat2dTranslate(HTuple tx, HTuple ty) =>
            new HHomMat2D { a = a, b = b, c = c, d = d, tx = this.tx + tx.D, ty = this.ty + ty.D };

        /// <summary>Turns by angle2 - angle1 around (row1, column1), then moves that point onto (row2, column2).</summary>
        public void VectorAngleToRigid(HTuple row1, HTuple column1, HTuple angle1, HTuple row2, HTuple column2, HTuple angle2)
        {
            double phi = angle2.D - angle1.D;
            a = d = Math.Cos(phi);
            b = -Math.Sin(phi);
            c = Math.Sin(phi);
            tx = row2.D - (a * row1.D + b * column1.D);
            ty = column2.D - (c * row1.D + d * column1.D);
        }

        /// <summary>
        /// The interpolate argument is ignored here, and nearest-neighbour mapping is always used;
        /// HALCON also accepts 'constant'.
        /// </summary>
        public HRegion AffineTransRegion(HRegion region, string interpolate)
        {
            if (region.h == 0) return region.Difference(region);
            var corners = new[] { (region.r0, region.c0), (region.r0 + region.h, region.c0), (region.r0, region.c0 + region.w), (region.r0 + region.h, region.c0 + region.w) }
                .Select(p => (r: a * (p.Item1 - 0.5) + b * (p.Item2 - 0.5) + tx, c: c * (p.Item1 - 0.5) + d * (p.Item2 - 0.5) + ty)).ToList();
            double det = a * d - b * c;
            return HRegion.Make(corners.Min(p => p.r), corners.Min(p => p.c), corners.Max(p => p.r), corners.Max(p => p.c), (r, col) =>
            {
                double dr = r - tx, dc = col - ty;
                return region.Has((int)Math.Round((d * dr - b * dc) / det), (int)Math.Round((a * dc - c * dr) / det));
            });
        }
    }

    /// <summary>A gray byte image with a domain (null: the whole image).</summary>
    [Serializable]
    public class HImage : HObject
    {
        internal int width, height;
        internal byte[] data;
        internal HRegion domain;

        public HImage() { }

        /// <summary>Reads an image file as gray.</summary>
        public HImage(string fileName)
        {
            using (var src = new Bitmap(fileName))
            using (var bmp = src.Clone(new Rectangle(0, 0, src.Width, src.Height), PixelFormat.Format32bppArgb))
            {
                width = bmp.Width;
                height = bmp.Height;
                var bits = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                var px = new byte[bits.Stride * height];
                Marshal.Copy(bits.Scan0, px, 0, px.Length);
                bmp.UnlockBits(bits);
                data = new byte[width * height];
                for (int r = 0; r < height; r++)
                    for (int c = 0; c < width; c++)
                    {
                        int i = r * bits.Stride + c * 4;
                        data[r * width + c] = (byte)Math.Round(0.299 * px[i + 2] + 0.587 * px[i + 1] + 0.114 * px[i]);
                    }
            }
            init = true;
        }

        public HImage ReduceDomain(HRegion region) =>
            new HImage { width = width, height = height, data = data, domain = region, init = true };

        internal bool InDomain(int r, int c) => r >= 0 && c >= 0 && r < height && c < width && (domain == null || domain.Has(r, c));

        public void FindNccModel(HNCCModel modelID, double angleStart, double angleExtent, double minScore, int numMatches,
            double maxOverlap, string subPixel, int numLevels, out HTuple row, out HTuple column, out HTuple angle, out HTuple score)
        {
            var found = modelID.Find(this, angleStart, angleExtent, minScore, numMatches, maxOverlap, subPixel != "false" && subPixel != "none", numLevels);
            row = found.Select(f => f.r).ToArray();
            column = found.Select(f => f.c).ToArray();
            angle = found.Select(f => f.a).ToArray();
            score = found.Select(f => f.s).ToArray();
        }
    }

    /// <summary>A normalized cross-correlation model over the pixels of a template region.</summary>
    [Serializable]
    public class HNCCModel
    {
        private HImage template;
        private int levels;
        private double angleStart, angleExtent, angleStep, refRow, refCol;
        private bool ignorePolarity;

        [NonSerialized]
        private Level[] pyramid;

        /// <summary>One pyramid level of the template: offsets from the reference point and zero-mean gray values.</summary>
        private class Level
        {
            public double[] dr, dc;
            public float[] t;
            public double tt, fracR, fracC;
        }

        private struct Taps
        {
            public int[] off;
            public float[] w00, w01, w10, w11;
            public int minR, maxR, minC, maxC;
        }

        public bool IsInitialized() => template != null;

        /// <summary>numLevels and angleStep take a number or 'auto'; metric 'use_polarity' or an 'ignore_…' polarity.</summary>
        public void CreateNccModel(HImage template, HTuple numLevels, double angleStart, double angleExtent, HTuple angleStep, string metric)
        {
            var whole = HRegion.Make(0, 0, template.height - 1, template.width - 1, (r, c) => true);
            var region = (template.domain ?? whole).Intersection(whole);
            if (region.Empty) throw new ArgumentException("HALCON: the template region is empty");
            this.template = template.ReduceDomain(region);
            region.AreaCenter(out HTuple row, out HTuple col);
            refRow = row.D;
            refCol = col.D;
            this.angleStart = angleStart;
            this.angleExtent = angleExtent;
            ignorePolarity = metric != "use_polarity";
            double radius = region.Pixels().Max(p => Math.Sqrt((p.r - refRow) * (p.r - refRow) + (p.c - refCol) * (p.c - refCol)));
            this.angleStep = angleStep.IsString ? Math.Atan(1 / Math.Max(radius, 1)) : angleStep.D;
            int want = numLevels.IsString ? 10 : Math.Max(1, (int)numLevels.D), least = numLevels.IsString ? 64 : 16;
            pyramid = null;
            var built = Pyramid(want);
            levels = 1;
            while (levels < want && built[levels].t.Length >= least) levels++;
        }

        /// <summary>Halves an image (2×2 mean) count - 1 times.</summary>
        private static List<float[]> Halve(float[] img, int w, int h, int count, List<(int w, int h)> sizes)
        {
            var list = new List<float[]> { img };
            sizes.Add((w, h));
            for (int k = 1; k < count; k++)
            {
                var (pw, ph) = sizes[k - 1];
                int nw = pw / 2, nh = ph / 2;
                var p = list[k - 1];
                var n = new float[nw * nh];
                for (int r = 0; r < nh; r++)
                    for (int c = 0; c < nw; c++)
                    {
                        int i = 2 * r * pw + 2 * c;
                        n[r * nw + c] = (p[i] + p[i + 1] + p[i + pw] + p[i + pw + 1]) / 4;
                    }
                list.Add(n);
                sizes.Add((nw, nh));
            }
            return list;
        }

        private Level[] Pyramid(int count)
        {
            if (pyramid != null && pyramid.Length >= count) return pyramid;
            var sizes = new List<(int w, int h)>();
            var imgs = Halve(template.data.Select(b => (float)b).ToArray(), template.width, template.height, count, sizes);
            pyramid = new Level[count];
            for (int k = 0; k < count; k++)
            {
                int s = 1 << k, w = sizes[k].w;
                double rr = (refRow - (s - 1) / 2.0) / s, rc = (refCol - (s - 1) / 2.0) / s;
                var pix = new List<(int r, int c)>();
                for (int r = 0; r < sizes[k].h; r++)
                    for (int c = 0; c < w; c++)
                        if (template.InDomain(r * s + s / 2, c * s + s / 2)) pix.Add((r, c));
                var vals = pix.Select(p => imgs[k][p.r * w + p.c]).ToArray();
                float mean = vals.Length > 0 ? vals.Average() : 0;
                var lv = new Level
                {
                    dr = pix.Select(p => p.r - rr).ToArray(),
                    dc = pix.Select(p => p.c - rc).ToArray(),
                    t = vals.Select(v => v - mean).ToArray(),
                    fracR = rr - Math.Floor(rr),
                    fracC = rc - Math.Floor(rc)
                };
                lv.tt = lv.t.Sum(v => (double)v * v);
                pyramid[k] = lv;
            }
            return pyramid;
        }

        private static Taps MakeTaps(Level lv, double angle, int w)
        {
            int n = lv.t.Length;
            var tp = new Taps { off = new int[n], w00 = new float[n], w01 = new float[n], w10 = new float[n], w11 = new float[n], minR = int.MaxValue, minC = int.MaxValue, maxR = int.MinValue, maxC = int.MinValue };
            double cos = Math.Cos(angle), sin = Math.Sin(angle);
            for (int i = 0; i < n; i++)
            {
                double y = lv.fracR + cos * lv.dr[i] - sin * lv.dc[i], x = lv.fracC + sin * lv.dr[i] + cos * lv.dc[i];
                int fy = (int)Math.Floor(y), fx = (int)Math.Floor(x);
                float a = (float)(y - fy), b = (float)(x - fx);
                tp.off[i] = fy * w + fx;
                tp.w00[i] = (1 - a) * (1 - b); tp.w01[i] = (1 - a) * b; tp.w10[i] = a * (1 - b); tp.w11[i] = a * b;
                tp.minR = Math.Min(tp.minR, fy); tp.maxR = Math.Max(tp.maxR, fy + 1);
                tp.minC = Math.Min(tp.minC, fx); tp.maxC = Math.Max(tp.maxC, fx + 1);
            }
            return tp;
        }

        /// <summary>The score with the anchor (reference point less its fraction) at (r, c); -1 where the template leaves the image.</summary>
        private double Score(Level lv, Taps tp, float[] img, int w, int h, int r, int c)
        {
            if (r + tp.minR < 0 || c + tp.minC < 0 || r + tp.maxR >= h || c + tp.maxC >= w) return -1;
            int b0 = r * w + c, n = tp.off.Length;
            double sv = 0, svv = 0, svt = 0;
            for (int i = 0; i < n; i++)
            {
                int b = b0 + tp.off[i];
                double v = tp.w00[i] * img[b] + tp.w01[i] * img[b + 1] + tp.w10[i] * img[b + w] + tp.w11[i] * img[b + w + 1];
                sv += v; svv += v * v; svt += v * lv.t[i];
            }
            double var = svv - sv * sv / n;
            if (var <= 1e-6 * n || lv.tt <= 0) return 0;
            double s = svt / Math.Sqrt(var * lv.tt);
            return ignorePolarity ? Math.Abs(s) : s;
        }

        private class Cand
        {
            public int r, c;
            public double a, s;
        }

        internal List<(double r, double c, double a, double s)> Find(HImage image, double start, double extent, double minScore,
            int numMatches, double maxOverlap, bool subPixel, int numLevels)
        {
            if (!IsInitialized()) throw new InvalidOperationException("HALCON: the NCC model handle holds no model");
            double lo = Math.Max(start, angleStart), hi = Math.Min(start + extent, angleStart + angleExtent);
            var result = new List<(double r, double c, double a, double s)>();
            if (hi < lo) return result;
            int L = numLevels <= 0 ? levels : Math.Min(numLevels, levels);
            var lvs = Pyramid(L);
            var sizes = new List<(int w, int h)>();
            var imgs = Halve(image.data.Select(b => (float)b).ToArray(), image.width, image.height, L, sizes);
            Func<int, int, int, bool> inDomain = (k, r, c) =>
            {
                int s = 1 << k;
                for (int i = 0; i < s; i++)
                    for (int j = 0; j < s; j++)
                        if (image.InDomain(r * s + i, c * s + j)) return true;
                return false;
            };

            // Top level: every position and angle.
            int top = L - 1, tw = sizes[top].w, th = sizes[top].h;
            double step = angleStep * (1 << top);
            int na = hi > lo ? (int)Math.Ceiling((hi - lo) / step) + 1 : 1;
            var best = Enumerable.Repeat(-1.0, tw * th).ToArray();
            var bestA = new double[tw * th];
            for (int j = 0; j < na; j++)
            {
                double a = na == 1 ? lo : lo + j * (hi - lo) / (na - 1);
                var tp = MakeTaps(lvs[top], a, tw);
                for (int r = 0; r < th; r++)
                    for (int c = 0; c < tw; c++)
                    {
                        double s = Score(lvs[top], tp, imgs[top], tw, th, r, c);
                        if (s > best[r * tw + c]) { best[r * tw + c] = s; bestA[r * tw + c] = a; }
                    }
            }
            double factor = 0.8;
            var cands = new List<Cand>();
            for (int r = 0; r < th; r++)
                for (int c = 0; c < tw; c++)
                {
                    double s = best[r * tw + c];
                    if (s < minScore * (top > 0 ? factor : 1) || !inDomain(top, (int)Math.Round(r + lvs[top].fracR), (int)Math.Round(c + lvs[top].fracC))) continue;
                    bool max = true;
                    for (int i = -1; i <= 1 && max; i++)
                        for (int j = -1; j <= 1 && max; j++)
                            if (r + i >= 0 && c + j >= 0 && r + i < th && c + j < tw && best[(r + i) * tw + c + j] > s) max = false;
                    if (max) cands.Add(new Cand { r = r, c = c, a = bestA[r * tw + c], s = s });
                }
            cands = cands.OrderByDescending(x => x.s).Take(numMatches > 0 ? Math.Max(50, 10 * numMatches) : 500).ToList();

            // Lower levels: the neighbourhood of each candidate, at its angle and one step to each side.
            var final = new List<(double r, double c, double a, double s)>();
            foreach (var cand in cands)
            {
                var cur = cand;
                double dR = 0, dC = 0, dA = 0;
                for (int k = top - 1; k >= 0 && cur != null; k--)
                {
                    var lv = lvs[k];
                    var up = lvs[k + 1];
                    int w = sizes[k].w, h = sizes[k].h;
                    int ar = (int)Math.Round(2 * (cur.r + up.fracR) + 0.5 - lv.fracR), ac = (int)Math.Round(2 * (cur.c + up.fracC) + 0.5 - lv.fracC);
                    double st = angleStep * (1 << k);
                    var angles = new[] { cur.a - st, cur.a, cur.a + st };
                    var scores = new double[3, 3, 3];
                    Cand next = null;
                    for (int ai = 0; ai < 3; ai++)
                    {
                        if (angles[ai] < lo - 1e-9 || angles[ai] > hi + 1e-9) { FillScores(scores, ai, -1); continue; }
                        var tp = MakeTaps(lv, angles[ai], w);
                        for (int i = -1; i <= 1; i++)
                            for (int j = -1; j <= 1; j++)
                            {
                                double s = Score(lv, tp, imgs[k], w, h, ar + i, ac + j);
                                scores[ai, i + 1, j + 1] = s;
                                if (next == null || s > next.s) next = new Cand { r = ar + i, c = ac + j, a = angles[ai], s = s };
                            }
                    }
                    if (next.s < minScore * (k > 0 ? factor : 1)) next = null;
                    if (k == 0 && next != null)
                    {
                        int bi = Array.IndexOf(angles, next.a), bj = next.r - ar + 1, bk = next.c - ac + 1;
                        if (subPixel)
                        {
                            dR = Peak(bj == 1 ? scores[bi, 0, bk] : -1, next.s, bj == 1 ? scores[bi, 2, bk] : -1);
                            dC = Peak(bk == 1 ? scores[bi, bj, 0] : -1, next.s, bk == 1 ? scores[bi, bj, 2] : -1);
                            dA = Peak(bi == 1 ? scores[0, bj, bk] : -1, next.s, bi == 1 ? scores[2, bj, bk] : -1) * st;
                        }
                        if (!image.InDomain((int)Math.Round(next.r + lv.fracR), (int)Math.Round(next.c + lv.fracC))) next = null;
                    }
                    cur = next;
                }
                if (cur != null) final.Add((cur.r + lvs[0].fracR + dR, cur.c + lvs[0].fracC + dC, cur.a + dA, cur.s));
            }

            // Best first; a match that overlaps a better one by more than maxOverlap is dropped.
            var owner = new int[image.width * image.height];
            var lv0 = lvs[0];
            foreach (var f in final.OrderByDescending(x => x.s))
            {
                if (numMatches > 0 && result.Count >= numMatches) break;
                var pix = new List<int>();
                double cos = Math.Cos(f.a), sin = Math.Sin(f.a);
                for (int i = 0; i < lv0.dr.Length; i++)
                {
                    int r = (int)Math.Round(f.r + cos * lv0.dr[i] - sin * lv0.dc[i]), c = (int)Math.Round(f.c + sin * lv0.dr[i] + cos * lv0.dc[i]);
                    if (r >= 0 && c >= 0 && r < image.height && c < image.width) pix.Add(r * image.width + c);
                }
                if (pix.Where(p => owner[p] > 0).GroupBy(p => owner[p]).Any(g => g.Count() > maxOverlap * lv0.dr.Length)) continue;
                result.Add(f);
                foreach (int p in pix)
                    if (owner[p] == 0) owner[p] = result.Count;
            }
            return result;
        }

        private static void FillScores(double[,,] s, int ai, double v)
        {
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    s[ai, i, j] = v;
        }

        /// <summary>The offset (-0.5..0.5) of the top of a parabola through three scores; 0 where a side is missing.</summary>
        private static double Peak(double left, double mid, double right)
        {
            if (left < 0 || right < 0) return 0;
            double den = left - 2 * mid + right;
            return den < 0 ? Math.Max(-0.5, Math.Min(0.5, (left - right) / (2 * den))) : 0;
        }
    }
}
