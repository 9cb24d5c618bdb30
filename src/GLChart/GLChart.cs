/*
 * Draws a chart control with OpenGL on every paint. OnPaint makes the context current, sets each
 * program's uSize, steps any scroll animation and raises OnScroll when the visible range has
 * moved. LayoutAxes then derives ranges, margins and labels; grid and series are drawn clipped to
 * the plot, followed by axes, legend, scroll bars and the UserDraw handlers. Geometry is collected
 * into the shared cv and tv arrays by AddV, AddCRect and AddTRect with a running vertex count,
 * then sent with one buffer upload and one draw call. Mouse handlers only change the Scroll
 * objects' Shift and Interval and invalidate, and the plot and track rectangles found during paint
 * are what they hit-test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GLChart
{
    public enum VerticalAxis
    {
        Left,
        Right
    }

    public enum HorizontalAxis
    {
        Bottom,
        Top
    }

    /// <summary>
    /// Selects the branch in DrawSeries and the cast made there. FatLine, Dot, Bar and Area series
    /// must be SeriesFatLine, SeriesDot, SeriesBar and SeriesArea instances, or the cast throws
    /// during paint.
    /// </summary>
    public enum SeriesType
    {
        Line,
        FatLine,
        Dot,
        Bar,
        Area
    }

    /// <summary>
    /// Read by FatLine. Dash alternates 8 pixels drawn and 5 skipped, Dot alternates 2 and 3,
    /// measured along the path.
    /// </summary>
    public enum LinePattern
    {
        Solid,
        Dash,
        Dot
    }

    /// <summary>
    /// График на OpenGL: оси, сетка, серии, легенда и полосы прокрутки. Рисует при каждой
    /// перерисовке элемента, затем вызывает UserDraw для дорисовки поверх.
    /// Все координаты рисования - пиксели клиентской области, y вниз.
    /// </summary>
    public partial class GLChart : Control
    {
        /// <summary>
        /// Серии графика, рисуются в порядке добавления
        /// </summary>
        public List<SeriesLine> SeriesCollection = new List<SeriesLine>();
        public AxesCollection Axes = new AxesCollection();
        public Legend Legend = new Legend();
        /// <summary>
        /// Ползунки прокрутки и масштаба по горизонтали и по вертикали
        /// </summary>
        public Scroll hScroll = new Scroll();
        public Scroll vScroll = new Scroll();
        /// <summary>
        /// Показывать полосы прокрутки и разрешить масштаб по этому направлению
        /// </summary>
        public bool VerticalScroll;
        public bool HorizontalScroll;
        /// <summary>
        /// Контекст OpenGL и шейдеры созданы
        /// </summary>
        public bool GLOK { get; private set; }
        /// <summary>
        /// Read at every paint to switch GL_MULTISAMPLE on or off for that frame.
        /// </summary>
        public bool MultiSampleEnabled;
        /// <summary>
        /// Часовой пояс подписей осей времени (значения осей - OADate в UTC)
        /// </summary>
        public TimeZoneInfo TZInfo = TimeZoneInfo.Local;
        /// <summary>
        /// Смещение координат рисования относительно координат осей по вертикали. Здесь они
        /// совпадают.
        /// </summary>
        public readonly float gTop = 0;
        /// <summary>
        /// Число вершин текста, набранных GLDrawStringStep до GLDrawStringFinish
        /// </summary>
        public int FontVIndex;
        /// <summary>
        /// Program names, which stay 0 unless InitGL succeeds. Pages pass them to
        /// RenderColorTrinagles and RenderTexturedTriagnles.
        /// </summary>
        public uint ColorShader { get; private set; }
        public uint TextureShader { get; private set; }

        /// <summary>
        /// Щелчок по строке легенды: видимость серии уже переключена, sender - серия
        /// </summary>
        public event MouseEventHandler ClickLegend;
        /// <summary>
        /// Вызывается после отрисовки графика, до показа кадра
        /// </summary>
        public event EventHandler UserDraw;
        /// <summary>
        /// Изменилось положение или размер ползунка прокрутки
        /// </summary>
        public event EventHandler OnScroll;

        /// <summary>
        /// hWnd is taken once in the constructor. hDC and hRC belong to this control and are
        /// released in Dispose.
        /// </summary>
        IntPtr hWnd, hDC, hRC;
        /// <summary>
        /// Vertex arrays and buffers set up by InitGL. Buffer contents are replaced at each draw
        /// call.
        /// </summary>
        uint colorVAO, colorVBO, textureVAO, textureVBO, textureEBO, blurTexture;
        /// <summary>
        /// Number of quads the element buffer currently holds indices for. It only grows, in
        /// RenderTexturedTriagnles.
        /// </summary>
        int eboQuads;
        int colorSizeLoc, textureSizeLoc, textureColorLoc;
        GLFont font;
        /// <summary>
        /// Colour vertex staging: six floats per vertex, with starting room for 4096 vertices. Grow
        /// enlarges it and it never shrinks.
        /// </summary>
        float[] cv = new float[6 * 4096];
        /// <summary>
        /// Texture vertex staging: four floats per vertex, starting room for 1024 vertices.
        /// </summary>
        float[] tv = new float[4 * 1024];
        static readonly float[] white = { 1, 1, 1, 1 };
        /// <summary>
        /// Scratch screen coordinates, filled by ScreenPoints for lines and by Bars for bar
        /// positions.
        /// </summary>
        float[] xs = new float[1024], ys = new float[1024];

        /// <summary>
        /// Set during paint and read by the mouse handlers. Before the first paint they are empty,
        /// so no hit test succeeds.
        /// </summary>
        RectangleF plot, hTrack, vTrack;
        Point dragStart;
        /// <summary>
        /// dragH and dragV hold the shifts at the moment of the press. The interval fields are
        /// compared at each paint to detect zoom changes.
        /// </summary>
        double dragH, dragV, lastHInterval, lastVInterval;

        static readonly Color textColor = Color.FromArgb(200, 200, 200);

        public GLChart()
        {
            // Opaque and AllPaintingInWmPaint stop WinForms from erasing the background, so GDI
            // never paints over the GL frame. ResizeRedraw repaints after every size change.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw, true);
            Legend.OnVisibleChanged += (s, e) => Invalidate();
            // The pages create fonts and textures right after the chart, so the context is made
            // here, on a window created now, and stays current.
            hWnd = Handle;
            InitGL();
        }

        /// <summary>
        /// Оси получают новые размеры до обработчиков Resize и до перерисовки
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            // Skipped until initialisation succeeds, because LayoutAxes measures text with font,
            // which InitGL creates.
            if (GLOK) LayoutAxes(ClientSize.Width, ClientSize.Height);
            base.OnResize(e);
        }

        protected override void Dispose(bool disposing)
        {
            // The context is released from the thread before it is deleted, and the DC is returned
            // while the window still exists. Each handle is reset to zero, so a second Dispose
            // does nothing.
            if (hRC != IntPtr.Zero)
            {
                wglMakeCurrent(IntPtr.Zero, IntPtr.Zero);
                wglDeleteContext(hRC);
                hRC = IntPtr.Zero;
            }
            if (hDC != IntPtr.Zero)
            {
                ReleaseDC(hWnd, hDC);
                hDC = IntPtr.Zero;
            }
            base.Dispose(disposing);
        }

        #region Отрисовка

        protected override void OnPaint(PaintEventArgs e)
        {
            // Without a context only GDI is available, so the control shows plain black.
            if (!GLOK)
            {
                e.Graphics.Clear(Color.Black);
                return;
            }
            int w = ClientSize.Width, h = ClientSize.Height;
            if (w <= 0 || h <= 0) return;
            // Made current again at every paint, because each chart makes its own context current
            // in its constructor, so another chart's may be current on this thread.
            wglMakeCurrent(hDC, hRC);
            glViewport(0, 0, w, h);
            // A uniform belongs to its program and glUniform acts on the program in use, so each
            // program is made current in turn to receive the size.
            glUseProgram(ColorShader);
            glUniform2f(colorSizeLoc, w, h);
            glUseProgram(TextureShader);
            glUniform2f(textureSizeLoc, w, h);
            if (MultiSampleEnabled) glEnable(GL_MULTISAMPLE); else glDisable(GL_MULTISAMPLE);
            glEnable(GL_BLEND);
            glBlendFunc(GL_SRC_ALPHA, GL_ONE_MINUS_SRC_ALPHA);
            glClearColor(0, 0, 0, 1);
            glClear(GL_COLOR_BUFFER_BIT);

            // Animation advances by one step per painted frame.
            if (hScroll.Animate) hScroll.AnimateProcess();
            if (vScroll.Animate) vScroll.AnimateProcess();
            // Any change of position or zoom on either scroll counts. The remembered values are
            // updated before the event so that handlers do not see a change twice.
            if (hScroll.Shift != hScroll.LastShift || hScroll.Interval != lastHInterval ||
                vScroll.Shift != vScroll.LastShift || vScroll.Interval != lastVInterval)
            {
                hScroll.LastShift = hScroll.Shift;
                lastHInterval = hScroll.Interval;
                vScroll.LastShift = vScroll.Shift;
                lastVInterval = vScroll.Interval;
                // The page recomputes its series for the new visible range before they are drawn.
                OnScroll?.Invoke(this, EventArgs.Empty);
            }

            // Runs after OnScroll so that series recomputed by its handlers set the automatic
            // ranges of this frame.
            LayoutAxes(w, h);
            glEnable(GL_SCISSOR_TEST);
            // glScissor counts y from the bottom, so the box starts at h minus the plot's bottom.
            // With h 400 and plot bottom 370 it starts at 30 and extends up by the plot height.
            glScissor((int)plot.Left, h - (int)plot.Bottom, (int)plot.Width, (int)plot.Height);
            DrawGrid();
            DrawSeries();
            glDisable(GL_SCISSOR_TEST);
            // Axes, labels, legend and scroll bars lie outside the plot, so they are drawn after
            // clipping is switched off.
            DrawAxes(w);
            DrawLegend();
            DrawScrolls(w, h);

            // Handlers draw into this frame's back buffer, with the context current and blending
            // on, before it is shown.
            UserDraw?.Invoke(this, EventArgs.Empty);
            SwapBuffers(hDC);
        }

        Axis VAxis(SeriesLine l)
        {
            return l.VertAxis == VerticalAxis.Left ? Axes.Left : Axes.Right;
        }

        Axis HAxis(SeriesLine l)
        {
            return l.HorizAxis == HorizontalAxis.Bottom ? Axes.Bottom : Axes.Top;
        }

        /// <summary>
        /// Видимые границы оси из её границ (или данных серий) и положения ползунка.
        /// У логарифмической оси границы хранятся логарифмами.
        /// </summary>
        void AxisRange(Axis a, Scroll s, bool vertical)
        {
            // Fixed bounds are used unless the axis is automatic and some visible series on it has
            // points.
            double min = a.Minimum, max = a.Maximum;
            if (a.Automatic)
            {
                // If no visible series uses this axis, dmin stays above dmax and the fixed bounds
                // remain.
                double dmin = double.MaxValue, dmax = double.MinValue;
                foreach (var l in SeriesCollection)
                {
                    if (!l.Visible || (vertical ? VAxis(l) : HAxis(l)) != a) continue;
                    double[] p = vertical ? l.PointsY : l.PointsX;
                    // Only the first Count entries are read, so arrays may be longer than the
                    // data.
                    for (int i = 0; i < l.Count; i++)
                    {
                        if (p[i] < dmin) dmin = p[i];
                        if (p[i] > dmax) dmax = p[i];
                    }
                }
                if (dmin <= dmax)
                {
                    min = dmin;
                    max = dmax;
                }
            }
            // Ranges of a logarithmic axis are exponents. For example, 10..1000 in base 10 becomes
            // 1..3.
            if (a.Logarithmic)
            {
                min = Math.Log(min, a.LogBase);
                max = Math.Log(max, a.LogBase);
            }
            // Covers equal ends, reversed ends and NaN. A single value of 5 gives the range 5..6.
            if (!(max > min)) max = min + 1;
            // Shift and Interval are fractions of the full range. With range 0..100, Shift 0.25
            // and Interval 0.5, the visible span is 25..75.
            a.VisibleMinimum = min + (max - min) * s.Shift;
            a.VisibleMaximum = min + (max - min) * (s.Shift + s.Interval);
        }

        /// <summary>
        /// Поля графика по подписям осей, экранные параметры осей и их подписи
        /// </summary>
        void LayoutAxes(int w, int h)
        {
            // Margins are computed from the font height and the label widths, so ranges and labels
            // must be known first.
            int fh = font.Height;
            Axis left = Axes.Left, right = Axes.Right, bottom = Axes.Bottom, top = Axes.Top;
            // Both vertical axes follow vScroll and both horizontal axes follow hScroll, so paired
            // axes zoom together.
            AxisRange(left, vScroll, true);
            AxisRange(right, vScroll, true);
            AxisRange(bottom, hScroll, false);
            AxisRange(top, hScroll, false);

            // Room for the top axis is reserved only when some series uses it, whether or not that
            // series is visible.
            bool topUsed = SeriesCollection.Exists(l => l.HorizAxis == HorizontalAxis.Top);
            // Example: font height 14 with a vertical axis title gives a top margin of 6 + 16 =
            // 22.
            float y0 = 6 + (left.Title != null || right.Title != null ? fh + 2 : 0);
            if (topUsed) y0 += (top.ShowLabels ? fh : 0) + (top.ShowTicks ? 5 : 0);
            // The bottom edge leaves room for the horizontal scroll bar, the bottom labels and
            // ticks.
            float y1 = h - 4 - (HorizontalScroll ? hScroll.Width + 4 : 0) - (bottom.ShowLabels ? fh : 0) - (bottom.ShowTicks ? 5 : 0);
            // Keeps the axis size at least 1, so the divisions by Size in MakeLabels stay finite.
            if (y1 < y0 + 1) y1 = y0 + 1;
            foreach (var a in new[] { left, right })
            {
                // Vertical axes start at the bottom edge y1 and span upward to y0.
                a.ScreenStart = y1;
                a.Size = y1 - y0;
                // For example, Size 300, Shift 0.25 and Interval 0.5 give 150.
                a.PositionShift = (float)(a.Size * vScroll.Shift / vScroll.Interval);
                // Vertical labels are made before x0 and x1, because those margins depend on label
                // widths through MaxWidth.
                MakeLabels(a, false);
            }

            float x0 = 4 + (left.ShowLabels ? MaxWidth(left) + 4 : 0) + (left.ShowTicks ? 5 : 0);
            // Without right-hand labels, 8 pixels are still kept, leaving room for the plot frame.
            float x1 = w - 4 - (VerticalScroll ? vScroll.Width + 4 : 0) - (right.ShowLabels ? MaxWidth(right) + 4 : 8) - (right.ShowTicks ? 5 : 0);
            if (x1 < x0 + 1) x1 = x0 + 1;
            foreach (var a in new[] { bottom, top })
            {
                a.ScreenStart = x0;
                a.Size = x1 - x0;
                a.PositionShift = (float)(a.Size * hScroll.Shift / hScroll.Interval);
                MakeLabels(a, true);
            }

            // Position is an x coordinate for the left and right axes and a y coordinate for the
            // top and bottom axes.
            left.Position = x0;
            right.Position = x1;
            top.Position = y0;
            bottom.Position = y1;
            plot = RectangleF.FromLTRB(x0, y0, x1, y1);
        }

        int MaxWidth(Axis a)
        {
            int m = 0;
            // Widest label text in pixels, or 0 when the axis has no labels.
            foreach (var s in a.LabelsValues) m = Math.Max(m, GLMeasureString(font, s).Width);
            return m;
        }

        /// <summary>
        /// Candidate date steps in seconds, from 1 ms to one day. MakeLabels divides them by 86400
        /// to get OADate days.
        /// </summary>
        static readonly double[] dateSteps = { 0.001, 0.002, 0.005, 0.01, 0.02, 0.05, 0.1, 0.2, 0.5, 1, 2, 5, 10, 15, 30,
            60, 120, 300, 600, 900, 1800, 3600, 7200, 10800, 21600, 43200, 86400 };

        /// <summary>
        /// Шаг из ряда 1, 2, 5, 10... (кратный inc, если он задан), не меньше raw
        /// </summary>
        static double NiceStep(double raw, double inc)
        {
            // Example without inc: raw 0.037 gives p = 0.01, and 0.01 and 0.02 fall short, so 0.05
            // is returned. With inc 0.25 and raw 0.6, 0.25 and 0.5 fall short and 1.25 is
            // returned.
            if (inc > 0 && raw <= inc) return inc;
            double b = inc > 0 ? inc : 1;
            double p = Math.Pow(10, Math.Floor(Math.Log10(raw / b)));
            foreach (var m in new[] { 1, 2, 5 })
                if (b * m * p >= raw) return b * m * p;
            // Reached when even 5p is too small. For example, raw/b = 7 gives p = 1, and 10 is
            // returned.
            return b * 10 * p;
        }

        string LabelText(Axis a, double v, double step)
        {
            if (a.DateTime)
            {
                // Axis values are OADate days in UTC and are shown in TZInfo's local time.
                var t = TimeZoneInfo.ConvertTimeFromUtc(DateTime.FromOADate(v), TZInfo);
                if (a.LabelsFormat != null) return t.ToString(a.LabelsFormat);
                // The step in seconds picks the precision. For example, 0.5 s shows milliseconds,
                // 30 s shows seconds, 600 s shows hours and minutes, and a day or more shows the
                // date.
                double s = step * 86400;
                return t.ToString(s < 0.999 ? "HH:mm:ss.fff" : s < 59.9 ? "HH:mm:ss" : s < 86399 ? "HH:mm" : "dd.MM.yy");
            }
            if (a.LabelsFormat != null) return v.ToString(a.LabelsFormat);
            // Counts the decimals needed to show the step exactly, up to 10. A step of 0.25 is not
            // whole at ×1 or ×10 but is at ×100, giving "F2".
            int dec = 0;
            while (dec < 10 && Math.Abs(step * Math.Pow(10, dec) - Math.Round(step * Math.Pow(10, dec))) > 1e-6) dec++;
            return v.ToString("F" + dec);
        }

        void AddLabel(Axis a, double v, string text)
        {
            // The three lists grow together, so index i refers to the same label in each.
            a.LabelsPos.Add(a.ValueToScreen(v));
            a.LabelsValues.Add(text);
            a.LabelsCashe.Add(v);
        }

        /// <summary>
        /// Шаг и положения подписей оси. Логарифмическая ось подписывается степенями основания,
        /// ось времени - по ряду шагов времени в часовом поясе TZInfo.
        /// </summary>
        void MakeLabels(Axis a, bool horizontal)
        {
            // Labels are rebuilt from nothing at every layout.
            a.LabelsPos.Clear();
            a.LabelsValues.Clear();
            a.LabelsCashe.Clear();
            double vmin = a.VisibleMinimum, vmax = a.VisibleMaximum, range = vmax - vmin;
            if (a.Logarithmic)
            {
                // One label for each whole exponent in view. A visible range of 0.5..3.2 gives
                // exponents 1, 2 and 3, labelled base^1 to base^3.
                a.LabelsStep = 1;
                // Pixels per exponent unit, the spacing of one decade.
                a.MinorTickStep = (float)(a.Size / range);
                for (double d = Math.Ceiling(vmin - 1e-9); d <= vmax + 1e-9; d++)
                    AddLabel(a, d, Math.Pow(a.LogBase, d).ToString(a.LabelsFormat));
                return;
            }
            // Least distance between labels in pixels: two text lines vertically, the widest
            // label plus a gap horizontally.
            double px = font.Height * 2;
            // The labels at both ends are measured with a step a tenth of the range, as an
            // estimate of their format and width.
            if (horizontal)
                px = 24 + Math.Max(GLMeasureString(font, LabelText(a, vmin, range / 10)).Width,
                                   GLMeasureString(font, LabelText(a, vmax, range / 10)).Width);
            // Raw step is the value span that px pixels cover. For example, range 100, px 60 and
            // Size 600 give 10.
            double raw = range * px / a.Size, step;
            if (a.DateTime)
            {
                // Whole days through NiceStep are the fallback when no entry fits. Otherwise the
                // first dateSteps entry not below raw wins; raw 0.003 days, about 259 s, picks 300
                // s.
                step = NiceStep(raw, 1);
                foreach (var s in dateSteps)
                    if (s / 86400 >= raw)
                    {
                        step = s / 86400;
                        break;
                    }
            }
            else
                step = NiceStep(raw, a.Increment);
            a.LabelsStep = step;
            // Pixels between minor ticks. For example, Size 600, step 10, range 100 and 4 minor
            // ticks give 600·10/100/5 = 12.
            a.MinorTickStep = (float)(a.Size * step / range / (a.MinorTickCount + 1));
            // Date labels fall on round local times: the zone offset at the left edge is used.
            double off = a.DateTime ? TZInfo.GetUtcOffset(DateTime.FromOADate(vmin)).TotalDays : 0;
            // First multiple of step at or after the local left edge. The epsilon keeps a label
            // lying exactly on vmin. For example, vmin 23 with step 10 gives k0 = 3, the first
            // label at 30.
            long k0 = (long)Math.Ceiling((vmin + off) / step - 1e-9);
            for (long k = k0; k * step - off <= vmax + step * 1e-9; k++)
                AddLabel(a, k * step - off, LabelText(a, k * step - off, step));
        }

        /// <summary>
        /// Экранная координата значения на оси, с учётом логарифма
        /// </summary>
        static float Map(Axis a, double v)
        {
            // Series values are raw values while axis ranges are exponents, so log-axis values are
            // converted here.
            if (a.Logarithmic) v = Math.Log(v, a.LogBase);
            // NaN passes through the clamp below unchanged, since both comparisons are false, so
            // callers can still test for it.
            float s = a.ValueToScreen(v);
            // Keeps far-off points (and the infinite log of 0) in a range the rasterizer takes.
            return s > 100000 ? 100000 : s < -100000 ? -100000 : s;
        }

        void DrawGrid()
        {
            // Only the left and bottom axes make grid lines. Lines of both are added to one count
            // and drawn with a single call.
            int n = 0;
            foreach (var a in new[] { Axes.Left, Axes.Bottom })
            {
                bool vertical = a == Axes.Left;
                float[] major = GLColor(a.GridColor), minor = GLColor(a.MinorGridColor);
                if (a.MinorTickCount > 0 && a.LabelsPos.Count > 0)
                {
                    if (a.Logarithmic)
                    {
                        // Minor lines at d + log(k) for k = 2 to MinorTickCount + 1. With base 10
                        // and 8 minor ticks they fall at 2..9 within each decade.
                        for (double d = Math.Floor(a.VisibleMinimum); d < a.VisibleMaximum; d++)
                            for (int k = 2; k < a.MinorTickCount + 2; k++)
                                GridLine(ref n, vertical, a.ValueToScreen(d + Math.Log(k, a.LogBase)), minor);
                    }
                    else
                    {
                        // step is the label spacing in pixels. The pass with i = -1 draws minor
                        // lines before the first label, going back one spacing. For example,
                        // MinorTickStep 12 with 4 ticks puts them at -48, -36, -24 and -12 times
                        // Sign. Lines outside the plot are clipped by the scissor.
                        float step = a.MinorTickStep * (a.MinorTickCount + 1);
                        for (int i = -1; i < a.LabelsPos.Count; i++)
                            for (int k = 1; k <= a.MinorTickCount; k++)
                                GridLine(ref n, vertical, a.LabelsPos[Math.Max(i, 0)] + a.Sign * ((i < 0 ? -step : 0) + k * a.MinorTickStep), minor);
                    }
                }
                foreach (var p in a.LabelsPos) GridLine(ref n, vertical, p, major);
            }
            DrawColor(GL_LINES, n, ColorShader);
        }

        void GridLine(ref int n, bool vertical, float p, float[] c)
        {
            // Floor plus 0.5 puts a one-pixel line on the centre of a pixel, so it stays sharp.
            // For example, 103.7 becomes 103.5.
            p = (float)Math.Floor(p) + 0.5f;
            if (vertical)
                AddLine(ref n, plot.Left, p, plot.Right, p, c);
            else
                AddLine(ref n, p, plot.Top, p, plot.Bottom, c);
        }

        /// <summary>
        /// Раскладка столбцов: номер серии в группе StackGroup, число серий и наибольшая ширина
        /// </summary>
        void StackBars()
        {
            // Example: visible bars in groups 0, 0 and 1 get StackPos 0, 1 and 0, with StackCount
            // 2, 2 and 1. StackMaxWidth is the widest BarWidth within each group.
            var count = new Dictionary<int, int>();
            var width = new Dictionary<int, float>();
            foreach (var l in SeriesCollection)
            {
                var b = l as SeriesBar;
                if (b == null || !b.Visible) continue;
                count.TryGetValue(b.StackGroup, out int c);
                width.TryGetValue(b.StackGroup, out float bw);
                b.StackPos = c;
                count[b.StackGroup] = c + 1;
                width[b.StackGroup] = Math.Max(bw, b.BarWidth);
            }
            foreach (var l in SeriesCollection)
            {
                var b = l as SeriesBar;
                if (b == null || !b.Visible) continue;
                b.StackCount = count[b.StackGroup];
                b.StackMaxWidth = width[b.StackGroup];
            }
        }

        void DrawSeries()
        {
            // Runs before any series is drawn, so each bar series has its place in its group.
            StackBars();
            foreach (var l in SeriesCollection)
            {
                // Series are drawn one at a time, each with its own upload and draw call.
                if (!l.Visible || l.Count <= 0) continue;
                Axis va = VAxis(l), ha = HAxis(l);
                float[] c = GLColor(l.Color);
                int n = 0;
                switch (l.Type)
                {
                    case SeriesType.Line:
                        int m = ScreenPoints(l, va, ha);
                        for (int i = 1; i < m; i++)
                            if (!float.IsNaN(ys[i - 1] + ys[i] + xs[i - 1] + xs[i]))
                                AddLine(ref n, xs[i - 1], ys[i - 1], xs[i], ys[i], c);
                        // Reset for every line series, because user drawing may have changed the
                        // width.
                        glLineWidth(1);
                        DrawColor(GL_LINES, n, ColorShader);
                        break;
                    case SeriesType.FatLine:
                        var f = (SeriesFatLine)l;
                        // FatLine reads the xs and ys that ScreenPoints has just filled.
                        FatLine(ref n, ScreenPoints(l, va, ha), f.Width, f.Pattern, c);
                        DrawColor(GL_TRIANGLES, n, ColorShader);
                        break;
                    case SeriesType.Dot:
                        // Dots map each point directly, so Stairs has no effect on them.
                        for (int i = 0; i < l.Count; i++)
                        {
                            float x = Map(ha, l.PointsX[i]), y = Map(va, l.PointsY[i]);
                            if (!float.IsNaN(x + y)) AddV(ref n, x, y, c);
                        }
                        // The point size in pixels comes from the series.
                        glPointSize(((SeriesDot)l).DotSize);
                        DrawColor(GL_POINTS, n, ColorShader);
                        break;
                    case SeriesType.Bar:
                        Bars(ref n, (SeriesBar)l, va, ha, c);
                        DrawColor(GL_TRIANGLES, n, ColorShader);
                        break;
                    case SeriesType.Area:
                        Area(ref n, (SeriesArea)l, va, ha, c);
                        DrawColor(GL_TRIANGLES, n, ColorShader);
                        break;
                }
            }
        }

        /// <summary>
        /// Точки серии на экране в xs, ys; ступеньки дают по две точки на значение
        /// </summary>
        int ScreenPoints(SeriesLine l, Axis va, Axis ha)
        {
            // Stairs can double the number of points, so room for twice Count is made.
            Grow(ref xs, l.Count * 2);
            Grow(ref ys, l.Count * 2);
            int n = 0;
            for (int i = 0; i < l.Count; i++)
            {
                float x = Map(ha, l.PointsX[i]), y = Map(va, l.PointsY[i]);
                // Example: points (0,10) and (5,20) with Stairs become (0,10), (5,10), (5,20), a
                // level run and then a rise.
                if (l.Stairs && n > 0)
                {
                    xs[n] = x;
                    ys[n] = ys[n - 1];
                    n++;
                }
                xs[n] = x;
                ys[n] = y;
                n++;
            }
            return n;
        }

        /// <summary>
        /// Толстая линия из четырёхугольников; образец режет её на штрихи по длине пути
        /// </summary>
        void FatLine(ref int n, int m, float width, LinePattern pattern, float[] c)
        {
            float[] pat = pattern == LinePattern.Dash ? new[] { 8f, 5f } : pattern == LinePattern.Dot ? new[] { 2f, 3f } : null;
            int pi = 0;
            // left is the length still due in the current pattern piece. It carries over between
            // segments, so dashes continue around corners.
            float left = pat == null ? 0 : pat[0];
            for (int i = 1; i < m; i++)
            {
                float x0 = xs[i - 1], y0 = ys[i - 1], dx = xs[i] - x0, dy = ys[i] - y0;
                float len = (float)Math.Sqrt(dx * dx + dy * dy);
                if (float.IsNaN(len) || len == 0) continue;
                // Normal at half the width. For example, a segment along x with width 4 gives (0,
                // 2).
                float nx = -dy / len * width / 2, ny = dx / len * width / 2;
                // Each segment is cut at pattern boundaries. Pieces are drawn when pi is 0 and
                // skipped as gaps when pi is 1. Example with Dash and a segment 20 long: 8 drawn,
                // 5 skipped, 7 drawn, with 1 carried to the next segment.
                for (float t = 0; t < len;)
                {
                    float d = pat == null ? len : Math.Min(left, len - t);
                    if (pi == 0)
                    {
                        float ax = x0 + dx * t / len, ay = y0 + dy * t / len;
                        float bx = x0 + dx * (t + d) / len, by = y0 + dy * (t + d) / len;
                        // Each drawn piece becomes two triangles spanning the width of the line.
                        AddV(ref n, ax + nx, ay + ny, c);
                        AddV(ref n, ax - nx, ay - ny, c);
                        AddV(ref n, bx + nx, by + ny, c);
                        AddV(ref n, bx + nx, by + ny, c);
                        AddV(ref n, ax - nx, ay - ny, c);
                        AddV(ref n, bx - nx, by - ny, c);
                    }
                    // Without a pattern, d is the whole length, so each segment yields exactly one
                    // quad.
                    t += d;
                    if (pat == null) continue;
                    left -= d;
                    if (left <= 0)
                    {
                        pi = 1 - pi;
                        left = pat[pi];
                    }
                }
            }
        }

        void Bars(ref int n, SeriesBar b, Axis va, Axis ha, float[] c)
        {
            // Only x positions are cached, one per point.
            Grow(ref xs, b.Count);
            // Slot: least distance between neighbouring bars, shared by the group.
            float slot = float.MaxValue;
            for (int i = 0; i < b.Count; i++)
            {
                xs[i] = Map(ha, b.PointsX[i]);
                // The slot is the smallest non-zero gap between neighbouring bars. Coinciding x
                // positions are ignored.
                if (i > 0 && Math.Abs(xs[i] - xs[i - 1]) > 0) slot = Math.Min(slot, Math.Abs(xs[i] - xs[i - 1]));
            }
            // With a single bar, or all bars at one x, a tenth of the axis size is used.
            if (slot == float.MaxValue) slot = ha.Size / 10;
            // Example: slot 40, StackMaxWidth 80, StackCount 2 gives a cell of 16. BarWidth 60
            // gives bw 12. StackPos 1 gives shift -16 + 16 + 2 = 2, so the bar spans x+2..x+14
            // inside a group spanning x-16..x+16.
            float cell = slot * b.StackMaxWidth / 100 / b.StackCount;
            float bw = cell * b.BarWidth / b.StackMaxWidth;
            float shift = -slot * b.StackMaxWidth / 200 + b.StackPos * cell + (cell - bw) / 2;
            float o = Map(va, b.Origin);
            float[] oc = GLColor(b.OutlineColor);
            int ow = (int)Math.Round(b.OutlineWidth);
            for (int i = 0; i < b.Count; i++)
            {
                float y = Map(va, b.PointsY[i]);
                // A value equal to Origin has zero height and draws nothing, not even an outline.
                if (float.IsNaN(y + xs[i]) || b.PointsY[i] == b.Origin) continue;
                // Bars are at least one pixel wide, so narrow slots still show.
                int x0 = (int)Math.Round(xs[i] + shift), x1 = Math.Max(x0 + 1, (int)Math.Round(xs[i] + shift + bw));
                int y0 = (int)Math.Round(Math.Min(y, o)), y1 = (int)Math.Round(Math.Max(y, o));
                AddCRect(x0, y0, x1 - x0, y1 - y0, c, ref n);
                if (ow > 0)
                {
                    // The outline is four rectangles outside the bar, with the top and bottom
                    // strips extended to cover the corners.
                    AddCRect(x0 - ow, y0 - ow, x1 - x0 + 2 * ow, ow, oc, ref n);
                    AddCRect(x0 - ow, y1, x1 - x0 + 2 * ow, ow, oc, ref n);
                    AddCRect(x0 - ow, y0, ow, y1 - y0, oc, ref n);
                    AddCRect(x1, y0, ow, y1 - y0, oc, ref n);
                }
            }
        }

        /// <summary>
        /// Заливка от Origin до линии; ступенька i занимает PointsX[i]..PointsX[i+1]
        /// </summary>
        void Area(ref int n, SeriesArea l, Axis va, Axis ha, float[] c)
        {
            float o = Map(va, l.Origin);
            for (int i = 0; i < l.Count; i++)
            {
                // A stair step needs the next x even for the last point, so it may read PointsX
                // beyond Count when the array is longer. Plain areas stop one point earlier.
                // Example: Count 3 with a 4-entry PointsX gives 3 steps with Stairs and 2 without.
                if (i + 1 >= l.PointsX.Length || (!l.Stairs && i + 1 >= l.Count)) break;
                float x0 = Map(ha, l.PointsX[i]), x1 = Map(ha, l.PointsX[i + 1]);
                float y0 = Map(va, l.PointsY[i]), y1 = l.Stairs ? y0 : Map(va, l.PointsY[i + 1]);
                // Gaps at NaN, and spans lying entirely on the origin are skipped.
                if (float.IsNaN(x0 + x1 + y0 + y1) || (y0 == o && y1 == o)) continue;
                // Each span is a quad from the origin to the line, made of two triangles.
                AddV(ref n, x0, o, c);
                AddV(ref n, x0, y0, c);
                AddV(ref n, x1, y1, c);
                AddV(ref n, x0, o, c);
                AddV(ref n, x1, y1, c);
                AddV(ref n, x1, o, c);
            }
        }

        /// <summary>
        /// Линии осей, риски, подписи и заголовки осей
        /// </summary>
        void DrawAxes(int w)
        {
            int n = 0;
            float[] axisColor = GLColor(Color.Gray), frameColor = GLColor(Axes.Left.GridColor);
            int l = (int)plot.Left, r = (int)plot.Right, t = (int)plot.Top, b = (int)plot.Bottom;
            int lw = (int)Axes.Left.Width, bw = (int)Axes.Bottom.Width;
            // Top and right frame edges use the grid colour. The left and bottom axis bars use
            // their axis widths in grey.
            AddCRect(l + 1, t, r - l - 1, 1, frameColor, ref n);
            AddCRect(r, t, 1, b - t + 1, frameColor, ref n);
            AddCRect(l - lw + 1, t, lw, b - t + bw, axisColor, ref n);
            AddCRect(l - lw + 1, b, r - l + lw, bw, axisColor, ref n);
            bool topUsed = SeriesCollection.Exists(s => s.HorizAxis == HorizontalAxis.Top);
            // Text of this pass starts at vertex zero and is all drawn by the GLDrawStringFinish
            // below.
            FontVIndex = 0;
            foreach (var a in new[] { Axes.Left, Axes.Right, Axes.Bottom, Axes.Top })
            {
                if (a == Axes.Top && !topUsed) continue;
                bool vertical = a == Axes.Left || a == Axes.Right;
                // Sign of the outward direction from the plot.
                int dir = a == Axes.Left || a == Axes.Top ? -1 : 1;
                // Example for the left axis with Position 50 and width 2: edge is 49, ticks cover
                // 44..49, and the label ends 7 pixels left of the edge.
                float edge = a.Position + (dir > 0 ? (vertical ? 1 : bw) : (vertical ? -lw + 1 : 0));
                for (int i = 0; i < a.LabelsPos.Count; i++)
                {
                    // Floor matches the pixel chosen for the grid line, so each tick meets its
                    // line.
                    int p = (int)Math.Floor(a.LabelsPos[i]);
                    if (a.ShowTicks)
                    {
                        if (vertical)
                            AddCRect(dir > 0 ? (int)edge : (int)edge - 5, p, 5, 1, axisColor, ref n);
                        else
                            AddCRect(p, dir > 0 ? (int)edge : (int)edge - 5, 1, 5, axisColor, ref n);
                    }
                    if (!a.ShowLabels) continue;
                    var size = GLMeasureString(font, a.LabelsValues[i]);
                    float gap = (a.ShowTicks ? 5 : 0) + 2;
                    if (vertical)
                        GLDrawStringStep(font, (int)(dir > 0 ? edge + gap : edge - gap - size.Width), p - size.Height / 2, a.LabelsValues[i]);
                    else
                        GLDrawStringStep(font, p - size.Width / 2, (int)(dir > 0 ? edge + gap : edge - gap - size.Height), a.LabelsValues[i]);
                }
            }
            if (Axes.Left.Title != null)
                GLDrawStringStep(font, 4, 3, Axes.Left.Title);
            if (Axes.Right.Title != null)
                GLDrawStringStep(font, w - 4 - (VerticalScroll ? vScroll.Width + 4 : 0) - GLMeasureString(font, Axes.Right.Title).Width, 3, Axes.Right.Title);
            // Every rectangle has 6 vertices, so n/6 rectangles are drawn.
            RenderColorTrinagles(n / 6, ColorShader);
            GLDrawStringFinish(font, textColor);
        }

        /// <summary>
        /// Легенда - строка в правом верхнем углу графика; скрытые серии показаны пустым квадратом
        /// </summary>
        void DrawLegend()
        {
            // Cleared at every paint, so a hidden legend or entry cannot be hit by OnMouseDown.
            Legend.rect = RectangleF.Empty;
            foreach (var l in SeriesCollection) l.LegendRectangle = RectangleF.Empty;
            if (!Legend.Visible) return;
            // The swatch is 6 pixels smaller than the line height.
            int fh = font.Height, box = fh - 6, width = 0;
            foreach (var l in SeriesCollection)
                if (l.ShowInLegend) width += box + 4 + GLMeasureString(font, l.Title).Width + 10;
            if (width == 0) return;
            // The legend is right-aligned 8 pixels inside the plot's right edge and 6 pixels below
            // its top.
            int x = (int)plot.Right - 8 - width, y = (int)plot.Top + 6;
            Legend.rect = new RectangleF(x - 4, y - 3, width + 2, fh + 6);
            int n = 0;
            // A translucent black backing at 70% alpha keeps titles readable over the series.
            AddCRect(x - 4, y - 3, width + 2, fh + 6, new[] { 0f, 0f, 0f, 0.7f }, ref n);
            float[] border = GLColor(Color.Gray);
            FontVIndex = 0;
            foreach (var l in SeriesCollection)
            {
                if (!l.ShowInLegend) continue;
                int tw = GLMeasureString(font, l.Title).Width;
                l.LegendRectangle = new RectangleF(x - 2, y - 2, box + 4 + tw + 6, fh + 4);
                // Alpha is forced to 255, so the swatch shows even when the series colour is
                // translucent.
                float[] c = GLColor(Color.FromArgb(255, l.Color));
                // A visible series shows a filled square; a hidden one shows only its outline.
                if (l.Visible)
                    AddCRect(x, y + 3, box, box, c, ref n);
                else
                {
                    AddCRect(x, y + 3, box, 1, c, ref n);
                    AddCRect(x, y + 2 + box, box, 1, c, ref n);
                    AddCRect(x, y + 3, 1, box, c, ref n);
                    AddCRect(x + box - 1, y + 3, 1, box, c, ref n);
                }
                // The first text pass holds only visible titles, in textColor.
                if (l.Visible) GLDrawStringStep(font, x + box + 4, y, l.Title);
                x += box + 4 + tw + 10;
            }
            Legend.LastX = x;
            AddCRect((int)Legend.rect.Left, (int)Legend.rect.Top, (int)Legend.rect.Width, 1, border, ref n);
            AddCRect((int)Legend.rect.Left, (int)Legend.rect.Bottom - 1, (int)Legend.rect.Width, 1, border, ref n);
            // Rectangles are drawn before text, so the backing lies under the titles.
            RenderColorTrinagles(n / 6, ColorShader);
            GLDrawStringFinish(font, textColor);
            // Titles of hidden series were kept aside and are drawn dimmed.
            FontVIndex = 0;
            foreach (var l in SeriesCollection)
                if (l.ShowInLegend && !l.Visible)
                    GLDrawStringStep(font, (int)l.LegendRectangle.Left + box + 6, y, l.Title);
            GLDrawStringFinish(font, Color.Gray);
        }

        /// <summary>
        /// Полосы прокрутки: дорожка вдоль графика и ползунок Scroll.Rect
        /// </summary>
        void DrawScrolls(int w, int h)
        {
            int n = 0;
            float[] track = GLColor(Color.FromArgb(40, 40, 40));
            if (HorizontalScroll)
            {
                var s = hScroll;
                hTrack = new RectangleF(plot.Left, h - s.Width - 3, plot.Width, s.Width);
                // Slider position and length are the Shift and Interval fractions of the track, at
                // least 6 pixels long. For example, a 500-pixel track with Shift 0.2 and Interval
                // 0.1 gives a slider 100 pixels in and 50 long.
                s.Rect = new RectangleF(hTrack.Left + (float)(s.Shift * hTrack.Width), hTrack.Top, Math.Max(6, (float)(s.Interval * hTrack.Width)), s.Width);
                AddCRect((int)hTrack.Left, (int)hTrack.Top, (int)hTrack.Width, s.Width, track, ref n);
                AddCRect((int)s.Rect.Left, (int)s.Rect.Top, (int)s.Rect.Width, s.Width, GLColor(s.MouseDown ? Color.Silver : Color.Gray), ref n);
            }
            if (VerticalScroll)
            {
                var s = vScroll;
                vTrack = new RectangleF(w - s.Width - 3, plot.Top, s.Width, plot.Height);
                float size = Math.Max(6, (float)(s.Interval * vTrack.Height));
                // The vertical slider grows upward from the bottom. For example, a track 300 high
                // with Shift 0.2 and Interval 0.1 gives size 30 and a top at bottom - 60 - 30.
                s.Rect = new RectangleF(vTrack.Left, vTrack.Bottom - (float)(s.Shift * vTrack.Height) - size, s.Width, size);
                AddCRect((int)vTrack.Left, (int)vTrack.Top, s.Width, (int)vTrack.Height, track, ref n);
                AddCRect((int)s.Rect.Left, (int)s.Rect.Top, s.Width, (int)s.Rect.Height, GLColor(s.MouseDown ? Color.Silver : Color.Gray), ref n);
            }
            RenderColorTrinagles(n / 6, ColorShader);
        }

        #endregion

        #region Мышь

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Base first, so MouseDown handlers run even when the chart ignores the press.
            base.OnMouseDown(e);
            if (!GLOK || e.Button != MouseButtons.Left) return;
            // The legend takes precedence over everything else. A press inside it but on no entry
            // does nothing more.
            if (Legend.Visible && Legend.rect.Contains(e.Location))
            {
                foreach (var l in SeriesCollection)
                {
                    if (!l.ShowInLegend || !l.LegendRectangle.Contains(e.Location)) continue;
                    // Visibility is switched before the event, so handlers see the new state.
                    l.Visible = !l.Visible;
                    Invalidate();
                    ClickLegend?.Invoke(l, e);
                    break;
                }
                return;
            }
            // A press on the track away from the slider centres the slider there first.
            if (HorizontalScroll && hTrack.Contains(e.Location))
            {
                hScroll.MouseDown = true;
                if (!hScroll.Rect.Contains(e.Location))
                    Slide(hScroll, (e.X - hTrack.Left) / hTrack.Width - hScroll.TrueInterval / 2);
            }
            else if (VerticalScroll && vTrack.Contains(e.Location))
            {
                vScroll.MouseDown = true;
                if (!vScroll.Rect.Contains(e.Location))
                    Slide(vScroll, (vTrack.Bottom - e.Y) / vTrack.Height - vScroll.TrueInterval / 2);
            }
            else if (plot.Contains(e.Location))
            {
                // A drag in the plot pans only in the directions whose scrolls are enabled.
                hScroll.MouseDownChart = HorizontalScroll;
                vScroll.MouseDownChart = VerticalScroll;
            }
            // The shifts are taken after a possible Slide, so a drag continues from the slider's
            // new place.
            dragStart = e.Location;
            dragH = hScroll.Shift;
            dragV = vScroll.Shift;
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            float dx = e.X - dragStart.X, dy = e.Y - dragStart.Y;
            // Slider drags move the slider by the same fraction of the track. Y is negated because
            // the vertical slider runs bottom to top.
            if (hScroll.MouseDown) Slide(hScroll, dragH + dx / hTrack.Width);
            if (vScroll.MouseDown) Slide(vScroll, dragV - dy / vTrack.Height);
            // A plot drag moves the view against the pointer. Dragging right by the plot's width
            // moves back by one interval.
            if (hScroll.MouseDownChart) Pan(hScroll, dragH - dx / plot.Width * hScroll.TrueInterval);
            if (vScroll.MouseDownChart) Pan(vScroll, dragV + dy / plot.Height * vScroll.TrueInterval);
            // Repaints only while some drag is in progress.
            if (hScroll.MouseDown || vScroll.MouseDown || hScroll.MouseDownChart || vScroll.MouseDownChart) Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Any button release ends every drag.
            hScroll.MouseDown = vScroll.MouseDown = false;
            hScroll.MouseDownChart = vScroll.MouseDownChart = false;
            Invalidate();
        }

        /// <summary>
        /// Колесо меняет масштаб вокруг указателя: по горизонтали, по вертикали - над осями
        /// по бокам графика или с нажатым Ctrl
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (!GLOK) return;
            // Vertical zoom applies when only vertical scrolling exists, when the pointer is
            // beside the plot, or when Ctrl is held. Otherwise horizontal zoom applies, if
            // enabled.
            bool vertical = VerticalScroll && (!HorizontalScroll || e.X < plot.Left || e.X > plot.Right || (ModifierKeys & Keys.Control) != 0);
            if (vertical)
                vScroll.WheelProcess(Math.Min(1, Math.Max(0, (plot.Bottom - e.Y) / plot.Height)), e.Delta);
            else if (HorizontalScroll)
                hScroll.WheelProcess(Math.Min(1, Math.Max(0, (e.X - plot.Left) / plot.Width)), e.Delta);
            Invalidate();
        }

        static void Slide(Scroll s, double shift)
        {
            // Keeps the whole slider on the track. For example, TrueInterval 0.25 allows shifts
            // 0..0.75.
            s.SetShift(Math.Max(0, Math.Min(1 - s.TrueInterval, shift)), 0);
        }

        /// <summary>
        /// Перетаскивание самого графика; за краем диапазона ползунок сжимается (Overshift)
        /// </summary>
        static void Pan(Scroll s, double shift)
        {
            // Past either end the shift is held at the end, and the excess is scaled to an
            // overshoot of at most ±0.3. For example, TrueInterval 0.2 and shift -0.1 give -0.15.
            // The overshoot is passed only while the scroll animates.
            double over = 0;
            if (shift < 0)
            {
                over = Math.Max(-0.3, shift / s.TrueInterval * 0.3);
                shift = 0;
            }
            else if (shift + s.TrueInterval > 1)
            {
                over = Math.Min(0.3, (shift + s.TrueInterval - 1) / s.TrueInterval * 0.3);
                shift = 1 - s.TrueInterval;
            }
            s.SetShift(shift, s.Animate ? over : 0);
        }

        #endregion

        #region Рисование для страниц

        void Grow(ref float[] a, int size)
        {
            // Doubling keeps repeated growth cheap. For example, a length of 1024 needing 1030
            // becomes 2048. Existing contents are kept.
            if (a.Length < size) Array.Resize(ref a, Math.Max(size, a.Length * 2));
        }

        void AddV(ref int n, float x, float y, float[] c)
        {
            // Grows before writing, so any number of vertices can be added within one pass.
            Grow(ref cv, (n + 1) * 6);
            int i = n * 6;
            cv[i] = x;
            cv[i + 1] = y;
            cv[i + 2] = c[0];
            cv[i + 3] = c[1];
            cv[i + 4] = c[2];
            cv[i + 5] = c[3];
            n++;
        }

        void AddLine(ref int n, float x0, float y0, float x1, float y1, float[] c)
        {
            AddV(ref n, x0, y0, c);
            AddV(ref n, x1, y1, c);
        }

        void DrawColor(uint mode, int count, uint shader)
        {
            // With nothing collected, no upload and no draw call are made.
            if (count == 0) return;
            glUseProgram(shader);
            glBindBuffer(GL_ARRAY_BUFFER, colorVBO);
            // Only the first count vertices, 24 bytes each, are uploaded. The buffer's storage is
            // replaced at every call.
            glBufferData(GL_ARRAY_BUFFER, (IntPtr)(count * 24), cv, GL_STREAM_DRAW);
            glBindVertexArray(colorVAO);
            glDrawArrays(mode, 0, count);
            glBindVertexArray(0);
        }

        /// <summary>
        /// Прямоугольник цвета color (r, g, b, a) из двух треугольников, 6 вершин
        /// </summary>
        public void AddCRect(int x, int y, int w, int h, float[] color, ref int vertexIndex)
        {
            // Six vertices: triangles top-left, top-right, bottom-right and top-left,
            // bottom-right, bottom-left.
            AddV(ref vertexIndex, x, y, color);
            AddV(ref vertexIndex, x + w, y, color);
            AddV(ref vertexIndex, x + w, y + h, color);
            AddV(ref vertexIndex, x, y, color);
            AddV(ref vertexIndex, x + w, y + h, color);
            AddV(ref vertexIndex, x, y + h, color);
        }

        /// <summary>
        /// Прямоугольник с текстурой: rect на экране, texRect в текстуре, 4 вершины
        /// </summary>
        public void AddTRect(RectangleF rect, RectangleF texRect, ref int vertexIndex)
        {
            // Corners go top-left, top-right, bottom-right, bottom-left, the order the index
            // pattern in RenderTexturedTriagnles expects.
            Grow(ref tv, (vertexIndex + 4) * 4);
            int i = vertexIndex * 4;
            float[] v = { rect.Left, rect.Top, texRect.Left, texRect.Top, rect.Right, rect.Top, texRect.Right, texRect.Top,
                          rect.Right, rect.Bottom, texRect.Right, texRect.Bottom, rect.Left, rect.Bottom, texRect.Left, texRect.Bottom };
            Array.Copy(v, 0, tv, i, 16);
            vertexIndex += 4;
        }

        /// <summary>
        /// Рисует count прямоугольников, набранных AddCRect
        /// </summary>
        public void RenderColorTrinagles(int count, uint shader)
        {
            // Callers pass their vertex count divided by 6, since each AddCRect adds six vertices.
            DrawColor(GL_TRIANGLES, count * 6, shader);
        }

        /// <summary>
        /// Рисует count прямоугольников, набранных AddTRect, с привязанной текстурой
        /// </summary>
        public void RenderTexturedTriagnles(int count, uint shader)
        {
            if (count == 0) return;
            glUseProgram(shader);
            glBindVertexArray(textureVAO);
            // Indices are rebuilt only when more quads are needed, at least doubling. Quad q uses
            // 4q, 4q+1, 4q+2, 4q, 4q+2, 4q+3; the first two quads are 0,1,2,0,2,3 and 4,5,6,4,6,7.
            if (count > eboQuads)
            {
                eboQuads = Math.Max(count, eboQuads * 2);
                var idx = new uint[eboQuads * 6];
                for (uint q = 0; q < eboQuads; q++)
                {
                    idx[q * 6] = idx[q * 6 + 3] = q * 4;
                    idx[q * 6 + 1] = q * 4 + 1;
                    idx[q * 6 + 2] = idx[q * 6 + 4] = q * 4 + 2;
                    idx[q * 6 + 5] = q * 4 + 3;
                }
                // Bound while textureVAO is bound, so the vertex array keeps this buffer for its
                // indexed draws.
                glBindBuffer(GL_ELEMENT_ARRAY_BUFFER, textureEBO);
                glBufferDataI(GL_ELEMENT_ARRAY_BUFFER, (IntPtr)(idx.Length * 4), idx, GL_STREAM_DRAW);
            }
            glBindBuffer(GL_ARRAY_BUFFER, textureVBO);
            // Each quad is 4 vertices of 16 bytes, which is 64 bytes.
            glBufferData(GL_ARRAY_BUFFER, (IntPtr)(count * 64), tv, GL_STREAM_DRAW);
            glDrawElements(GL_TRIANGLES, count * 6, GL_UNSIGNED_INT, IntPtr.Zero);
            glBindVertexArray(0);
        }

        int Advance(GLFont font, GLFont.GlyphInfo gi, string text, int i)
        {
            int k = 0;
            // Kerning depends on the following character; the last character has none.
            if (gi.kerning != null && i + 1 < text.Length) gi.kerning.TryGetValue(text[i + 1], out k);
            return gi.preOffset + gi.width + gi.postOffet + k;
        }

        /// <summary>
        /// Размер текста (строки через \n) шрифтом font
        /// </summary>
        public Rectangle GLMeasureString(GLFont font, string text)
        {
            // Characters missing from Glyphs add no width. The width is the widest line and the
            // height is lines times the font height. An empty string gives width 0 and one line's
            // height.
            int w = 0, lw = 0, lines = 1;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\n')
                {
                    lines++;
                    lw = 0;
                }
                else if (font.Glyphs.TryGetValue(text[i], out var gi))
                    w = Math.Max(w, lw += Advance(font, gi, text, i));
            }
            return new Rectangle(0, 0, w, lines * font.Height);
        }

        /// <summary>
        /// Добавляет буквы текста к набору (FontVIndex вершин), x, y - левый верхний угол
        /// </summary>
        public void GLDrawStringStep(GLFont font, int x, int y, string text)
        {
            int px = x;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\n')
                {
                    px = x;
                    y += font.Height;
                }
                else if (font.Glyphs.TryGetValue(text[i], out var gi))
                {
                    // The glyph's ink starts one pixel into its atlas cell.
                    AddTRect(new RectangleF(px + gi.preOffset - 1, y, gi.width + 2, font.Height),
                             new RectangleF(gi.u, gi.v, (gi.width + 2) / font.Texsize, font.Height / font.Texsize), ref FontVIndex);
                    px += Advance(font, gi, text, i);
                }
            }
        }

        /// <summary>
        /// Рисует набранный текст цветом color и очищает набор
        /// </summary>
        public void GLDrawStringFinish(GLFont font, Color color)
        {
            // Draws FontVIndex/4 quads with the font atlas bound, then restores the white tint.
            glUseProgram(TextureShader);
            glUniform4fv(textureColorLoc, 1, GLColor(color));
            glBindTexture(GL_TEXTURE_2D, font.Texture);
            RenderTexturedTriagnles(FontVIndex / 4, TextureShader);
            glBindTexture(GL_TEXTURE_2D, 0);
            glUniform4fv(textureColorLoc, 1, white);
            FontVIndex = 0;
        }

        public void GLDrawString(GLFont font, Color color, int x, int y, string text)
        {
            // Clears any text collected but not yet drawn, so it is drawn alone.
            FontVIndex = 0;
            GLDrawStringStep(font, x, y, text);
            GLDrawStringFinish(font, color);
        }

        /// <summary>
        /// Размывает уже нарисованное в прямоугольнике и затемняет его (подложка подсказок)
        /// </summary>
        public void GLBlurRectangle(int x, int y, int w, int h)
        {
            // OpenGL counts y from the bottom. For example, y 50, h 100 and client height 400 give
            // a lower edge at 250.
            int ch = ClientSize.Height;
            glBindTexture(GL_TEXTURE_2D, blurTexture);
            glCopyTexImage2D(GL_TEXTURE_2D, 0, GL_RGBA, x, ch - y - h, w, h, 0);
            SetTextureParameters();
            glEnable(GL_SCISSOR_TEST);
            // The scissor keeps the shifted copies from spilling outside the rectangle.
            glScissor(x, ch - y - h, w, h);
            glUseProgram(TextureShader);
            // Nine shifted copies; copy k drawn with alpha 1/k leaves the mean of all of them.
            int k = 0;
            for (int dy = -2; dy <= 2; dy += 2)
                for (int dx = -2; dx <= 2; dx += 2)
                {
                    // Example: the second copy at alpha 1/2 gives (A+B)/2, and the third at 1/3
                    // gives (2/3)·(A+B)/2 + C/3, the mean of three.
                    glUniform4fv(textureColorLoc, 1, new[] { 1f, 1f, 1f, 1f / ++k });
                    int vi = 0;
                    // Texture rows start at the bottom of the copied area, so v runs from 1 down
                    // to 0 to keep the image upright.
                    AddTRect(new RectangleF(x + dx, y + dy, w, h), new RectangleF(0, 1, 1, -1), ref vi);
                    RenderTexturedTriagnles(1, TextureShader);
                }
            glUniform4fv(textureColorLoc, 1, white);
            glBindTexture(GL_TEXTURE_2D, 0);
            glDisable(GL_SCISSOR_TEST);
            int n = 0;
            // A 40% black overlay darkens the blurred area.
            AddCRect(x, y, w, h, new[] { 0f, 0f, 0f, 0.4f }, ref n);
            RenderColorTrinagles(1, ColorShader);
        }

        #endregion
    }
}
