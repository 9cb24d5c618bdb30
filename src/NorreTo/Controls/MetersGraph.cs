/*
 * Shows live measurements on a GL chart in one of three kinds of mode: two periods of sampled
 * waveforms, a time history of up to four related meter values, or network throughput. Callers
 * feed data through SamplesUpdate, UpdateMetersData or UpdateNetData. These fill either the
 * per-channel points arrays or the shared metersData ring buffer. GraphDraw then calls the
 * selected mode's draw delegate. Each draw method runs its own reset pass while clearGraphs is
 * set, decimates or filters the data into chart series, and eases the axis limits over the last 20
 * draws, which AnimationCheck keeps redrawing until they settle. Settings are read from and
 * written back to Config.cfg.graph.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using GLChart;
using static NorreTo.Controls.Diagnostic.Status;

namespace NorreTo.Controls {
  public class MetersGraph : UserControl {
    /// <summary>
    /// Settings kept in Config.cfg.graph. type holds the display name of the selected mode and
    /// showPointsCount holds the text of the chosen cbPointCount item, so the constructor matches
    /// both back by string. showCurve has one flag per waveform channel and showMeters one per
    /// meter line.
    /// </summary>
    public class Cfg {
      public string type;
      public bool showLegend;
      public bool antiAlias;
      public bool showPoints;
      public bool filter0Hz;
      public bool[] showCurve;
      public bool[] showMeters;
      public int refreshTime;
      public string showPointsCount;

      public Cfg() {
        showLegend = true;
        showCurve = new bool[] { true, true, true, true, true, true };
        showMeters = new bool[] { true, true, true, true };
        refreshTime = 50;
        // The default "1" is not one of cbPointCount's items, so the constructor's IndexOf lookup
        // misses and it falls back to the first item.
        showPointsCount = "1";
        antiAlias = true;
      }
    }
    
    [Serializable]
    private class TMetersData {
      public int max;
      public float[][] P;
      public int index;
      public int count;
      public double[] time;

      public ulong LastTx;
      public ulong LastRx;
      public double LastNetTime;
      
      /// <summary>
      /// avP/avTime hold each channel's decimated max/min pairs built by UpdateAvPoints, 8192
      /// entries per channel. avCount sums the entries produced over all channels in one draw.
      /// </summary>
      public double[][] avP;
      public double[][] avTime;
      public int avCount;

      /// <summary>
      /// Ring slot of the oldest sample. Example: max 1000000, index 5 and count 10 give -5, which
      /// wraps to 999995.
      /// </summary>
      public int Start { 
        get { 
          int start = index - count;
          if (start >= 0) return start;
          else return start + max;
        }
      }

      /// <summary>
      /// Ring slot of the newest sample; when index is 0 it wraps to max - 1.
      /// </summary>
      public int End {
        get {
          int ret = index - 1;
          if (ret >= 0) return ret;
          else return ret + max;
        }
      }

      public TMetersData() {
        // One million slots per channel; the four sample arrays and the time array are allocated
        // once here, and the writers wrap instead of growing them.
        max = (1 * 1000 * 1000);
        time = new double[max];
        index = 0;
        count = 0;
        avCount = 0;
        P = new float[4][];
        avP = new double[4][];
        avTime = new double[4][];
        for(int i = 0; i < 4; i++) {
          P[i] = new float[max];
          avP[i] = new double[8192];
          avTime[i] = new double[8192];
        }
      }
    }

    public enum GraphModeType {
      Curves,
      MetersData,
      NetUsage
    }

    /// <summary>
    /// One entry in the mode list: display name, kind, the draw method GraphDraw calls and, for
    /// meter modes, the first of four consecutive meter IDs the mode reads.
    /// </summary>
    public class GraphMode {
      public String name;
      public GraphModeType type;
      public delegate void drawDelegate();
      public drawDelegate onDraw;
      public MetersID.ID id;

      public GraphMode(String name, GraphModeType type, drawDelegate onDraw, MetersID.ID id) {
        this.name = name;
        this.type = type;        
        this.onDraw = onDraw;
        this.id = id;
      }
    }
    
    private readonly TMetersData metersData = new TMetersData();

    private readonly List<GraphMode> graphModes = new List<GraphMode>();
    public bool clearGraphs, started;
    public GraphMode graphMode;
    /// <summary>
    /// Six waveform channels in the order Ua, Ub, Uc, Ia, Ib, Ic, 290 floats each. That is enough
    /// for 2N+1 points at the largest period length of 144 plus the NaN marker right after them.
    /// </summary>
    public readonly float[][] points = new float[6][];
    /// <summary>
    /// One DC-estimating filter per channel; eight are created and DrawCurves uses the first six.
    /// </summary>
    private readonly Filter[] filters = new Filter[8];
    /// <summary>
    /// Samples per waveform period as detected by SamplesUpdate; DrawCurves shows 2N+1 points.
    /// </summary>
    private int N = 144;
    /// <summary>
    /// cbPointCount's selected index, sent to the device in the high nibble of the channel byte;
    /// each step halves the reported points per period.
    /// </summary>
    private int pointsZFactor;
    /// <summary>
    /// Reassembly buffer for one channel's reply payload. Fragments of 252 bytes are copied in at
    /// reply*252, and SamplesReadChannel rejects payloads larger than its 864 bytes.
    /// </summary>
    private readonly byte[] pointsrle = new byte[144 * 6];
    /// <summary>
    /// Decoded bytes: the first half holds the low byte of every delta, the second half the
    /// matching high bytes.
    /// </summary>
    private readonly byte[] pointsreorder = new byte[144 * 6];
    /// <summary>
    /// Deltas rebuilt from the two byte halves, then turned into absolute sample values in place by
    /// SamplesDeltaz.
    /// </summary>
    private readonly short[] pointsdelta = new short[144 * 3];

    /// <summary>
    /// Throttle timestamp shared by UpdateNetData, UpdateMetersData and SamplesUpdateMeters.
    /// </summary>
    private DateTime metersUpdate = DateTime.Now;
    /// <summary>
    /// Next ring slot written by SamplesUpdateMeters; DrawMeters resets it when clearing.
    /// </summary>
    private int pointIndex;

    /// <summary>
    /// Estimates the DC part of a waveform in integer arithmetic. With M = N_0_5 it computes y[n] =
    /// 3y[n-1] - 3y[n-2] + y[n-3] + x[n-1] - x[n-1-M] - 2x[n-1-2M] + 2x[n-1-3M] + x[n-1-4M] -
    /// x[n-1-5M]. This factors into three cascaded M-sample moving sums times (1 + z^-M)^2, with a
    /// gain of 4*M^3 at zero frequency.
    /// </summary>
    private class Filter {
      /// <summary>
      /// History rings: 512 inputs cover the oldest tap 5*M+1 back (361 when M is 72), and 4
      /// outputs cover the three previous results. K512 and K4 are the write positions.
      /// </summary>
      private readonly long[] X = new long[512];
      private readonly long[] Y = new long[4];
      private int K512;
      private int K4;
      public int N_0_5 = 48;
      /// <summary>
      /// Zeroes both histories and leaves the write positions as they are; with every slot zero
      /// their values do not matter.
      /// </summary>
      public void Clear() {
        Array.Copy(new long[Y.Length], Y, Y.Length);
        Array.Copy(new long[X.Length], X, X.Length);
      }
      public float Process(float point) {
        // The input is scaled by 100000 and truncated to a long. The triple pole at 1 then cancels
        // exactly in integer arithmetic, instead of letting rounding errors pile up in the running
        // sums.
        X[K512] = (long)(point * 100000);
        int K0 = K512;
        // Each tap counts back from the slot just written and wraps with & 0x1FF (mod 512) or & 3
        // (mod 4). The newest input is first used on the next call, which adds one sample of
        // delay.
        int N0 = K0 - (0)     - 1 & 0x1FF;
        int M4 = K4 - (1) & 3;
        int N1 = K0 - (N_0_5)   - 1 & 0x1FF;
        int M5 = K4 - (1*2) & 3;
        int N2 = K0 - (N_0_5*2) - 1 & 0x1FF;
        int M6 = K4 - (1*3) & 3;
        int N3 = K0 - (N_0_5*3) - 1 & 0x1FF;
        int N4 = K0 - (N_0_5*4) - 1 & 0x1FF;
        int N5 = K0 - (N_0_5*5) - 1 & 0x1FF;
        int M7 = K4 & 3;

        long S = +X[N0] +3 * Y[M4]
                 -X[N1] -3 * Y[M5]
                 -2*X[N2] +Y[M6]
                 +2*X[N3]
                 +X[N4]
                 -X[N5]
        ;
        Y[M7] = S;
        K512++; if (K512 >= 512) K512 = 0;
        K4++; if (K4 >= 4) K4 = 0;
        // Dividing by 4*M^3 and the input scale gives unit gain at DC; with M = 72 that gain is
        // 4*373248 = 1492992. With M half a period, (1 + z^-M) nulls the fundamental and odd
        // harmonics and the moving sums null the even ones, so mainly the DC level passes.
        return Y[M7] / 4f / N_0_5 / N_0_5 / N_0_5 / 100000f;
      }
    }

    /// <summary>
    /// Chooses a rounded, smoothed limit for a waveform axis. MaxUpdate tracks the largest absolute
    /// sample since the last Calc. Calc turns that peak into a rounded step value and returns a
    /// weighted average of the last 20 step values, so the axis eases toward a new scale.
    /// </summary>
    private class CurveMax {
      private const int N = 20;
      /// <summary>
      /// Raised-cosine weights run from 0 for the oldest entry to 2/N = 0.1 for the newest. The
      /// cosine terms cancel in pairs, so the weights sum to 1.
      /// </summary>
      private readonly double[] wnd = Enumerable.
                                      Range(0, N).
                                      Select(x => (Math.Cos(Math.PI * (N - 1 - x) / (N - 1)) + 1) / N).
                                      ToArray();
      private double max = 1.0;
      private double pointsmax;

      private List<double> maxbuf;

      public void MaxUpdate(double p) {
        p = Math.Abs(p);
        if (p > pointsmax) pointsmax = p;
      }

      public bool AnimationProcessCheck() {
        // True while the 20 stored limits still differ, meaning Calc's average has not settled and
        // the next draw will move the axis again.
        if (maxbuf == null) return false;
        for (int i = 1; i < maxbuf.Count; i++) {
          if (maxbuf[0] != maxbuf[i]) return true;
        }
        return false;
      }

      public double Calc(double lowLimit) {
        // When no sample was seen since the last call, the peak is taken as half the current
        // limit; the 5% headroom is applied after.
        if (pointsmax == 0.0) pointsmax = max / 2.0;
        pointsmax *= 1.05;

        if (pointsmax < lowLimit) pointsmax = lowLimit;

        double ret;

        // The limit grows when the peak passes 95% of it, shrinks when the peak drops under 45%,
        // and otherwise stays put. Growing from limit 1 with peak 300: e =
        // 10^trunc(log10(150*1.09)) = 100, and max = (trunc(327/100)+1)*100 = 400.
        if (pointsmax > max * 0.95) {
          double e = Math.Pow(10, Math.Truncate(Math.Log10((pointsmax / 2.0) * 1.09)));
          max = (((int)(pointsmax * 1.09 / e)) + 1) * e;
        } else if (pointsmax < max * 0.45) {
          // Shrinking uses a finer step so the new limit fits tighter. Peak 30 with limit 400
          // gives e = 10^trunc(log10(7.5)) = 1 and max = trunc(32.7)+1 = 33.
          double e = Math.Pow(10, Math.Truncate(Math.Log10((pointsmax / 2.0) * 0.50)));
          max = (((int)(pointsmax * 1.09 / e)) + 1) * e;
        }

        // The first call fills the history with the current limit, so the average starts flat
        // instead of rising from zero.
        if (maxbuf == null) maxbuf = Enumerable.Repeat(max, N).ToList();
        maxbuf.RemoveAt(0);
        maxbuf.Add(max);

        // Reset so the next frame's MaxUpdate calls measure a fresh peak.
        pointsmax = 0;

        ret = 0.0;
        for (int i = 0; i < maxbuf.Count; i++) {
          ret += maxbuf[i] * wnd[i];
        }
        return ret;
      }
    }

    /// <summary>
    /// Same raised-cosine weights as CurveMax, applied by UpdateMinMax to the last 20 vertical
    /// limits of the meter and network charts. The two buffers start null and are seeded on first
    /// use.
    /// </summary>
    private readonly double[] GraphMWindow = Enumerable.Range(0, 20).Select(x => (Math.Cos(Math.PI * (19 - x) / 19) + 1) / 20).ToArray();
    private List<double> GraphMaxBuffer;
    private List<double> GraphMinBuffer;

    private readonly CurveMax curveMaxU = new CurveMax();
    private readonly CurveMax curveMaxI = new CurveMax();

    /// <summary>
    /// Ring slot (hintX) and channel (hintY) of the sample nearest the mouse; -1 means no hint is
    /// drawn.
    /// </summary>
    private int hintX = -1, hintY = -1;
    private DateTime hintUdate = DateTime.Now;

    /// <summary>
    /// Per-channel calibration factors filled by UpdateKUI; only the raw 96-sample reply path of
    /// SamplesReadChannel uses them.
    /// </summary>
    public float[] k_u = { 1, 1, 1, 1 }, k_i = { 1, 1, 1, 1 };

    private GLFont hintFont;
    private uint hintTexture;

    /// <summary>
    /// Two-point stepped reference line spanning the bottom axis. It sits at 0 in waveform mode and
    /// at 50 in meter mode, where it is shown only when the group's fourth meter is F.
    /// </summary>
    readonly GLChart.SeriesLine lineBase;

    /// <summary>
    /// glMeters are the four lines fed from avP/avTime. glCurves and glCurvesDot show the six
    /// waveform channels as thick lines or as dots, depending on showPoints.
    /// </summary>
    readonly SeriesLine[] glMeters = new SeriesLine[4];
    readonly SeriesFatLine[] glCurves = new SeriesFatLine[6];
    readonly SeriesDot[] glCurvesDot = new SeriesDot[6];

    private System.ComponentModel.IContainer components = null;
    private Panel panelCfg;
    private GroupBox gbGrapgCfg;
    private ComboBox cbGraphType;
    private Label lbGraphType;
    private CheckBox cbShowLegend;
    private CheckBox cbAntiAlias;
    private CheckBox cbShowPoints;
    private CheckBox cbFilter0Hz;
    private Label lbUpdateTime;
    private Label lbPointsCount;
    private NumericUpDown udGraphUpdTm;
    private Button btClearGraph;
    private GroupBox gbStatistics;
    private Label lbMinValue;
    private Label lbMaxValue;
    private Label lbDrawTime;
    private Label lbVisibleCnt;
    private Label lbPoints;
    private ComboBox cbPointCount;
    private Button btExport;
    private GLChart.GLChart glChart1;

    /// <summary>
    /// Builds the mode list and every chart series, then restores saved settings. The series must
    /// exist before cbGraphType's index is set, because that change runs
    /// CbGraphType_SelectedIndexChanged, which draws immediately.
    /// </summary>
    public MetersGraph() {
      InitializeComponent();

      // Language initialization
      gbGrapgCfg.Text = Locale.Graphs.GbGrapgCfg;
      btExport.Text = Locale.Graphs.BtExport;
      btClearGraph.Text = Locale.Graphs.BtClearGraph;
      lbPointsCount.Text = Locale.Graphs.LbPointsCount;
      lbUpdateTime.Text = Locale.Graphs.LbUpdateTime;
      cbFilter0Hz.Text = Locale.Graphs.CbFilter0Hz;
      cbShowPoints.Text = Locale.Graphs.CbShowPoints;
      cbAntiAlias.Text = Locale.Graphs.CbAntiAlias;
      cbShowLegend.Text = Locale.Graphs.CbShowLegend;
      lbGraphType.Text = Locale.Graphs.LbGraphType;

      // Creates default settings on first use so later code can read Config.cfg.graph directly.
      if (Config.cfg.graph == null) {
        Config.cfg.graph = new Cfg();
      }

      for (int i = 0; i < filters.Length; i++) filters[i] = new Filter();

      // The waveform mode is added first; CbGraphType_SelectedIndexChanged relies on it being
      // index 0 when it enables the waveform-only options.
      graphModes.Add(new GraphMode(Locale.Graphs.AdcSamples,
                                   GraphModeType.Curves,
                                   DrawCurves,
                                   MetersID.ID.Rsrv1));

      {
        // One meters mode per distinct group of float meters not in ignoreID. The mode keeps the
        // ID of whichever group member the key enumeration reaches first. DrawMeters and
        // UpdateMetersData read that ID and the three after it.
        List<String> groups = new List<String>();
        MetersID.ID[] ignoreID = new MetersID.ID[] { MetersID.ID.DWp, MetersID.ID.DWq, MetersID.ID.DWs, MetersID.ID.Diag1, MetersID.ID.Diag2, MetersID.ID.Rsrv1, MetersID.ID.Rsrv2, MetersID.ID.Rsrv3, MetersID.ID.Rsrv4, MetersID.ID.Rsrv5, MetersID.ID.Rsrv6, MetersID.ID.Rsrv7 };

        foreach (MetersID.ID key in MetersID.Meters.Keys) {
          MetersID m = MetersID.Meters[key];
          if ((m.TypeID == typeof(float)) && (groups.IndexOf(m.Group) < 0) && (!ignoreID.Contains(m.MeterID))) {
            graphModes.Add(new GraphMode(m.Group,
                                         GraphModeType.MetersData,
                                         DrawMeters,
                                         m.MeterID));
            groups.Add(m.Group);
          }
        }
      }

      // Added last. Its ID matches none of the cases in UpdateMinMax, so the rate axis gets the
      // default 0.1 zero band.
      graphModes.Add(new GraphMode(Locale.Graphs.NetUsage,
                                   GraphModeType.NetUsage,
                                   DrawNetUsage,
                                   MetersID.ID.Rsrv1));

      glChart1.ClickLegend += new MouseEventHandler(this.GlChart1_ClickLegend);
      glChart1.MouseClick += new MouseEventHandler(this.GlChart1_MouseClick);
      // Turning the wheel while the right button is held sets a flag that stops the next right
      // click from toggling the settings panel.
      glChart1.MouseWheel += new MouseEventHandler((s, e) => {
        if (glChartMouseRighthDown) {
          glChartCancelRigthClick = true;
        }
      });
      glChart1.MouseDown += new MouseEventHandler((s, e) => { if (e.Button == MouseButtons.Right) glChartMouseRighthDown = true; });
      // Scrolling and resizing redraw at once because the meter decimation depends on the visible
      // time range and the plot width.
      glChart1.OnScroll += new EventHandler((s, e) => { GraphDraw(); });
      glChart1.Resize += new EventHandler((s, e) => { GraphDraw(); });
      glChart1.MouseMove += new MouseEventHandler(this.HintMouseMove);
      glChart1.UserDraw += new EventHandler(this.HintDraw);
      glChart1.VerticalScroll = true;
      glChart1.HorizontalScroll = true;
      glChart1.hScroll.Animate = true;
      glChart1.vScroll.Animate = true;
      glChart1.TZInfo = Config.cfg.tzInfo;
      // Every draw sets the axis limits itself, so the chart's automatic scaling is switched off.
      glChart1.MultiSampleEnabled = Config.cfg.graph.antiAlias;
      glChart1.Axes.Left.Automatic = false;
      glChart1.Axes.Right.Automatic = false;
      glChart1.Axes.Bottom.Automatic = false;
      // The hint marker texture and font need a working GL context, so they are created only when
      // the chart reports one.
      if (glChart1.GLOK) HintInit();

      lineBase = new SeriesLine {
        PointsX = new double[2] { 0.0, 0.0 },
        PointsY = new double[2] { 50.0, 50.0 },
        Count = 2,
        Color = Color.FromArgb(200, 200, 200),
        ShowInLegend = false,
        Stairs = true
      };
      glChart1.SeriesCollection.Add(lineBase);

      for (int i = 0; i < points.Length; i++) points[i] = new float[290];
      for (int i = 0; i < glMeters.Length; i++) {
        glMeters[i] = new SeriesLine();
        glChart1.SeriesCollection.Add(glMeters[i]);
      }

      {
        String[] t = new String[] { "Ua", "Ub", "Uc", "Ia", "Ib", "Ic" };
        Color[] c = new Color[] { Color.FromArgb(0xFF, 0xFF, 0xFF, 000),
                                  Color.FromArgb(0xFF, 000, 0xFF, 000),
                                  Color.FromArgb(0xFF, 0xFF, 000, 000),
                                  Color.FromArgb(0xFF, 0xe0, 0xe0, 000),
                                  Color.FromArgb(0xFF, 000, 0xC0, 000),
                                  Color.FromArgb(0xFF, 0xe0, 000, 000) };
        // Each dot series shares its PointsY array with the matching line series, so writing a
        // line's Y values also moves its dots.
        for (int i = 0; i < glCurves.Length; i++) {
          glCurves[i] = new SeriesFatLine();
          glCurves[i].Title = t[i];
          // In points mode the line is drawn faint (alpha 0x40) under the opaque dots.
          glCurves[i].Color = Color.FromArgb(Config.cfg.graph.showPoints ? 0x40 : 0xFF, c[i]);
          glCurves[i].Width = 1.75f;
          // Initial X values in milliseconds; DrawCurves rebuilds them from N on its clearing
          // pass.
          glCurves[i].PointsX = Enumerable.Range(0, 2 * 144 + 1).Select(x => 1000 / 50.0 / 96 * x).ToArray();
          glCurves[i].PointsY = new double[2 * 144 + 1];
          glCurves[i].Count = 2 * 144;
          glCurves[i].Pattern = i < 3 ? LinePattern.Solid : LinePattern.Dash;
          glCurves[i].VertAxis = i < 3 ? VerticalAxis.Left : VerticalAxis.Right;
          glCurves[i].ShowInLegend = !Config.cfg.graph.showPoints;
          glChart1.SeriesCollection.Add(glCurves[i]);
          glCurvesDot[i] = new SeriesDot() {
            Title = glCurves[i].Title,
            Color = c[i],
            PointsX = glCurves[i].PointsX,
            PointsY = glCurves[i].PointsY,
            Count = glCurves[i].Count,
            ShowInLegend = Config.cfg.graph.showPoints,
            Visible = false,
            DotSize = 3f,
            VertAxis = i < 3 ? VerticalAxis.Left : VerticalAxis.Right
          };
          glChart1.SeriesCollection.Add(glCurvesDot[i]);
        }
      }


      for (int i = 0; i < 4; i++) glMeters[i].Visible = Config.cfg.graph.showMeters[i];

      glMeters[0].Color = Color.FromArgb(0xFF, 0xFF, 0xFF, 000);
      glMeters[1].Color = Color.FromArgb(0xFF, 000, 0xFF, 000);
      glMeters[2].Color = Color.FromArgb(0xFF, 0xFF, 000, 000);
      glMeters[3].Color = Color.FromArgb(0xFF, 000, 0xFF, 0xFF);
      // Graph
      cbGraphType.Items.Clear();
      for (int i = 0; i < graphModes.Count; i++) {
        cbGraphType.Items.Add(graphModes[i].name);
      }
      // Setting SelectedIndex raises CbGraphType_SelectedIndexChanged, which sets graphMode and
      // draws. If the saved name is not found the index stays -1, and the next line selects the
      // first mode, which raises the event.
      if (Config.cfg.graph.type != null) cbGraphType.SelectedIndex = cbGraphType.Items.IndexOf(Config.cfg.graph.type);
      if (cbGraphType.SelectedIndex < 0) cbGraphType.SelectedIndex = 0;

      // Restored after the mode is chosen, so handlers that draw, such as
      // CbShowPoints_CheckedChanged, find graphMode set.
      cbShowPoints.Checked = Config.cfg.graph.showPoints;
      cbAntiAlias.Checked = Config.cfg.graph.antiAlias;
      cbShowLegend.Checked = Config.cfg.graph.showLegend;
      cbFilter0Hz.Checked = Config.cfg.graph.filter0Hz;
      udGraphUpdTm.Value = Config.cfg.graph.refreshTime;
      // Selecting an item runs CbPointCount_SelectedIndexChanged, which sets pointsZFactor.
      cbPointCount.SelectedIndex = cbPointCount.Items.IndexOf(Config.cfg.graph.showPointsCount);
      if (cbPointCount.SelectedIndex < 0) cbPointCount.SelectedIndex = 0;

      // Also draws once with the mode chosen above, so graphMode must already be set here.
      UpdateTimeZone();
    }

    /// <summary>
    /// Each draw appends one entry to a smoothing history. Calling this repeatedly redraws,
    /// stepping the axes toward their targets, until all 20 entries of the active histories match
    /// and neither scrollbar is animating.
    /// </summary>
    public void AnimationCheck() {
      bool redraw = false;

      if (graphMode.type == GraphModeType.Curves) {
        if (curveMaxU.AnimationProcessCheck() || curveMaxI.AnimationProcessCheck()) redraw = true;
      } else {
        if (GraphMaxBuffer != null) {
          for (int i = 1; i < GraphMaxBuffer.Count; i++) {
            if (GraphMaxBuffer[0] != GraphMaxBuffer[i]) { redraw = true; break; }
          }
        }
        if (GraphMinBuffer != null) {
          for (int i = 1; i < GraphMinBuffer.Count; i++) {
            if (GraphMinBuffer[0] != GraphMinBuffer[i]) { redraw = true; break; }
          }
        }
      }

      if (glChart1.vScroll.AnimCheck()) redraw = true;
      if (glChart1.hScroll.AnimCheck()) redraw = true;

      if (redraw) {
        GraphDraw();
      }
    }


    /// <summary>
    /// Calls the selected mode's draw method; graphMode must be set first.
    /// </summary>
    public void GraphDraw() {
      graphMode.onDraw();
    }
    
    /// <summary>
    /// Computes target vertical limits from the visible sample range, then writes a smoothed
    /// version of them to both vertical axes.
    /// </summary>
    private void UpdateMinMax(double sampleMin, double sampleMax) {
      // With no visible sample the sentinels are still in place; both become 0, and the zero band
      // below then centers the axis on zero.
      if (sampleMax == double.MinValue) sampleMax = 0;
      if (sampleMin == double.MaxValue) sampleMin = 0;

      {
        double max;
        double min;

        {
          double delta = sampleMax - sampleMin;
          // Smallest half-height of the axis, so a nearly flat signal is not stretched over the
          // whole plot. It depends on the mode's first meter and the device scales; any other ID
          // keeps 0.1.
          double zDelta = 0.1;
          if (graphMode.id == MetersID.ID.U) zDelta = 0.1 * Device.info.scaleU;
          else if (graphMode.id == MetersID.ID.I) zDelta = 0.01 * Device.info.scaleI;
          else if (graphMode.id == MetersID.ID.P) zDelta = 0.1 * Device.info.scaleP;
          else if (graphMode.id == MetersID.ID.F) zDelta = 0.05;

          // A device scale of 0 would give a zero band, so 0.1 is used instead.
          if (zDelta == 0.0) zDelta = 0.1;

          // With zDelta 0.1, samples from 230.00 to 230.05 give delta 0.05 < 0.19, so the target
          // becomes 229.925 to 230.125. Samples from 229.8 to 230.2 give delta 0.4 and 5% margins,
          // so the target is 229.78 to 230.22.
          if (delta < zDelta * 2 * 0.95) {
            double dx = (sampleMin + sampleMax) / 2.0;
            max = dx + zDelta;
            min = dx - zDelta;
          } else {
            max = sampleMax + (delta * 0.05);
            min = sampleMin - (delta * 0.05);
          }
        }

        // The first call seeds all 20 entries with the first target, so the axis starts there
        // instead of easing in from zero.
        if (GraphMaxBuffer == null) GraphMaxBuffer = Enumerable.Repeat(max, 20).ToList();
        if (GraphMinBuffer == null) GraphMinBuffer = Enumerable.Repeat(min, 20).ToList();

        GraphMaxBuffer.RemoveAt(0);
        GraphMaxBuffer.Add(max);

        GraphMinBuffer.RemoveAt(0);
        GraphMinBuffer.Add(min);

        // Weighted average of each history. The weights sum to 1, so a steady target is reached
        // once all 20 entries hold it.
        max = 0;
        min = 0;
        for (int j = 0; j < GraphMaxBuffer.Count; j++) {
          max += GraphMaxBuffer[j] * GraphMWindow[j];
          min += GraphMinBuffer[j] * GraphMWindow[j];
        }
        
        glChart1.Axes.Left.Maximum = max;
        glChart1.Axes.Left.Minimum = min;
        glChart1.Axes.Right.Maximum = max;
        glChart1.Axes.Right.Minimum = min;
      }
    }

    /// <summary>
    /// Binary search by time over the logical positions 0..count-1, counted from Start; stored
    /// times must rise from Start on. It returns the last midpoint tried, within one position of
    /// where the times pass the given time, which is why callers widen the result. With count of 2
    /// or less the loop is skipped: the result is count - 1, or 0 when the buffer is empty.
    /// </summary>
    private int FindPoint(double time) {
      int a = 0;
      int b = metersData.count - 1;
      if (b < 0) b = 0;
      int c = b;
      while (Math.Abs(a - b) > 1) {
        c = (a + b) / 2;
        int j = (metersData.Start + c) % metersData.max; // index in circular buffer
        if (metersData.time[j] > time) b = c; else a = c;
      }
      return c;
    }

    /// <summary>
    /// Decimates one channel's visible samples into max/min pairs, about two buckets per unit of
    /// bottom-axis Size. It points that channel's series at the result and widens sampleMin and
    /// sampleMax with the values found.
    /// </summary>
    private void UpdateAvPoints(int mIndex, ref double sampleMin, ref double sampleMax) {
      // Pixels to points ratio calculation
      double range = glChart1.Axes.Bottom.Maximum - glChart1.Axes.Bottom.Minimum;
      // The visible window comes from the horizontal scrollbar's Shift and Interval, taken as
      // fractions of the full bottom-axis range.
      double minVisiblePoint = glChart1.Axes.Bottom.Minimum + (range * glChart1.hScroll.Shift);
      double maxVisiblePoint = glChart1.Axes.Bottom.Minimum + (range * (glChart1.hScroll.Shift + glChart1.hScroll.Interval));
      int visiblePoints;

      int firstPoint = FindPoint(minVisiblePoint) - 1;
      if (firstPoint < 0) firstPoint = 0;
      int lastPoint = FindPoint(maxVisiblePoint) + 2;
      if (lastPoint > metersData.max) lastPoint = metersData.max;
      visiblePoints = lastPoint - firstPoint;
      if (visiblePoints < 1) return;

      int iterator = (metersData.Start + firstPoint) % metersData.max;
      float[] visibleP = metersData.P[mIndex];

      // Example: 100000 visible samples and an axis Size of 800 give 100000/1600 + 1 = 63 samples
      // per bucket. That makes 1588 buckets and 3176 output points, within the 8192-entry buffers.
      int j = (int)(visiblePoints / (glChart1.Axes.Bottom.Size * 2.0f) + 1.0f);
      if (j <= 0) j = 1;

      int avIterator = 0;

      while (visiblePoints > 0) {
        float minMeter = float.PositiveInfinity, maxMeter = float.NegativeInfinity;
        float sumMeters = 0.0f;
        double pTime = metersData.time[iterator];

        for (int i = 0; (i < j) && (visiblePoints > 0); i++, visiblePoints--) {
          float mv = visibleP[iterator];
          if (++iterator >= metersData.max) iterator = 0;
          if (mv > maxMeter) maxMeter = mv;
          if (mv < minMeter) minMeter = mv;
          sumMeters += mv;
        }
        // Any NaN in a bucket makes the sum NaN, and a bucket that compared no values keeps its
        // infinities. In both cases the pair becomes NaN, which carries a NaN row such as
        // SetStartPoint writes through to the series.
        if (float.IsNaN(sumMeters) || float.IsInfinity(minMeter) || float.IsInfinity(maxMeter)) {
          minMeter = float.NaN; maxMeter = float.NaN;
        }

        // NaN compares false, so NaN buckets never move the running limits.
        if (maxMeter > sampleMax) sampleMax = maxMeter;
        if (minMeter < sampleMin) sampleMin = minMeter;

        // Each bucket yields two points at its first timestamp, max then min, so the line covers
        // the bucket's full range at that time.
        metersData.avP[mIndex][avIterator] = maxMeter;
        metersData.avTime[mIndex][avIterator] = pTime;
        // Stops when the 8192-entry buffers are full; later visible samples are then not drawn.
        if (++avIterator >= metersData.avTime[mIndex].Length) break;
        metersData.avP[mIndex][avIterator] = minMeter;
        metersData.avTime[mIndex][avIterator] = pTime;
        if (++avIterator >= metersData.avTime[mIndex].Length) break;
      }
      glMeters[mIndex].PointsX = metersData.avTime[mIndex];
      glMeters[mIndex].PointsY = metersData.avP[mIndex];
      glMeters[mIndex].Count = avIterator;

      // Summed over all channels; used for the statistics label and the empty-chart check in the
      // draw methods.
      metersData.avCount += avIterator;
    }

    public void DrawMeters() {
      {
        Stopwatch sw = new Stopwatch();
        sw.Start();

        double sampleMin, sampleMax;

        // Clearing pass: hides the waveform series, empties the ring buffer, resets the axes, and
        // titles the four lines from the mode's four consecutive meter IDs.
        if (clearGraphs) {
          pointIndex = 0;
          for (int i = 0; i < glCurves.Length; i++) {
            glCurves[i].ShowInLegend = false;
            glCurves[i].Visible = false;
            glCurvesDot[i].ShowInLegend = false;
            glCurvesDot[i].Visible = false;
          }

          lineBase.Visible = false;
          lineBase.PointsY[0] = 50.0;
          lineBase.PointsY[1] = 50.0;

          for (int i = 0; i < glMeters.Length; i++) {
            glMeters[i].ShowInLegend = true;
            glMeters[i].Visible = Config.cfg.graph.showMeters[i];
            glMeters[i].Count = 0;
          }
          glMeters[0].Color = Color.FromArgb(0xFF, 0xFF, 0xFF, 000);
          glMeters[1].Color = Color.FromArgb(0xFF, 000, 0xFF, 000);

          metersData.index = 0;
          metersData.count = 0;
          glChart1.Visible = true;
          glChart1.Axes.Bottom.DateTime = true;
          glChart1.Axes.Left.Maximum = 0;
          glChart1.Axes.Left.Minimum = 0;
          glChart1.Axes.Left.Increment = 0;          
          glChart1.Axes.Left.LabelsFormat = null;
          glChart1.Axes.Left.Title = null;

          glChart1.Axes.Right.Maximum = 0;
          glChart1.Axes.Right.Minimum = 0;
          glChart1.Axes.Right.Increment = 0;
          glChart1.Axes.Right.ShowLabels = false;
          glChart1.Axes.Right.ShowTicks = false;
          glChart1.Axes.Right.Title = null;
          
          {
            // Reads graphMode.id through id+3 whatever the group's size. Lines whose meter belongs
            // to another group are hidden below, so a group's members must have consecutive IDs
            // starting at the mode's ID.
            MetersID l1 = MetersID.Meters[graphMode.id];
            MetersID l2 = MetersID.Meters[graphMode.id + 1];
            MetersID l3 = MetersID.Meters[graphMode.id + 2];
            MetersID l4 = MetersID.Meters[graphMode.id + 3];
            glMeters[0].Title = l1.Name + ", " + l1.Unit;
            glMeters[1].Title = l2.Name + ", " + l2.Unit;
            glMeters[2].Title = l3.Name + ", " + l3.Unit;
            glMeters[3].Title = l4.Name + ", " + l4.Unit;
            lineBase.Visible = (l4.MeterID == MetersID.ID.F);

            if (l1.Group != l2.Group) {
              glMeters[1].Visible = false;
              glMeters[1].ShowInLegend = false;
              glMeters[2].Visible = false;
              glMeters[2].ShowInLegend = false;
              glMeters[3].Visible = false;
              glMeters[3].ShowInLegend = false;
            } else if (l1.Group != l3.Group) {
              glMeters[2].Visible = false;
              glMeters[2].ShowInLegend = false;
              glMeters[3].Visible = false;
              glMeters[3].ShowInLegend = false;
            } else if (l1.Group != l4.Group) {
              glMeters[3].Visible = false;
              glMeters[3].ShowInLegend = false;
            }
          }

          clearGraphs = false;
        }

        // Sentinels that the first real value replaces; UpdateMinMax maps any that stay untouched
        // to 0.
        sampleMin = double.MaxValue;
        sampleMax = double.MinValue;
        metersData.avCount = 0;

        // The bottom axis spans the oldest to the newest stored time, in OLE Automation days.
        glChart1.Axes.Bottom.Minimum = metersData.time[metersData.Start];
        glChart1.Axes.Bottom.Maximum = metersData.time[metersData.End];
        // Equal limits, as with an empty or single-sample buffer, get a span of 1/8640 day (10
        // seconds) starting at 1, so the axis never has zero width.
        if (glChart1.Axes.Bottom.Minimum == glChart1.Axes.Bottom.Maximum) {
          glChart1.Axes.Bottom.Minimum = 1;
          glChart1.Axes.Bottom.Maximum = glChart1.Axes.Bottom.Minimum + (1.0 / 8640.0);
        }

        bool atLeastOneMeter = false;
        for (int i = 0; i < 4; i++) {
          if (glMeters[i].Visible) {
            UpdateAvPoints(i, ref sampleMin, ref sampleMax);
            atLeastOneMeter = true;
          }
        }

        if (atLeastOneMeter) UpdateMinMax(sampleMin, sampleMax);
        // When nothing was produced, one zero point at the current time is written into channel
        // 0's buffer and counted.
        if (metersData.avCount == 0) {
          metersData.avP[0][metersData.avCount] = 0.0;
          metersData.avTime[0][metersData.avCount] = DateTime.UtcNow.ToOADate();
          metersData.avCount = 1;
        }

        lineBase.PointsX[0] = glChart1.Axes.Bottom.Minimum;
        lineBase.PointsX[1] = glChart1.Axes.Bottom.Maximum;

        sw.Stop();
        lbDrawTime.Text = String.Format("Calc time, ms: {0:0.00}", 1000.0 * sw.ElapsedTicks / Stopwatch.Frequency);
      }

      {
        Stopwatch sw = new Stopwatch();
        sw.Start();
        glChart1.Invalidate();
        sw.Stop();
        // The statistics labels are refreshed only when Invalidate took more than 100 stopwatch
        // ticks.
        if (sw.ElapsedTicks > 100) {
          lbVisibleCnt.Text = "Total Points: " + metersData.count.ToString();
          lbMaxValue.Text = String.Format("Drawing time, ms: {0:0.00}", 1000.0 * sw.ElapsedTicks / Stopwatch.Frequency);
          lbMinValue.Text = "Visible points: " + metersData.avCount.ToString();

          {
            int rc = 0;
            for (int i = 0; i < 4; i++) if (glMeters[i].Visible) rc += metersData.count;
            lbPoints.Text = String.Format("Total points: {0}", rc);
          }
        }
      }
    }

    public void DrawCurves() {
      Stopwatch sw = new Stopwatch();
      sw.Start();

      int frequency;
      double F0;
      double maxYLeft;
      double maxYRight;

      // Clearing pass: sets up the series for the current N and nominal frequency and resets the
      // DC filters.
      if (clearGraphs) {
        for (int i = 0; i < glCurves.Length; i++) {
          glCurves[i].ShowInLegend = !Config.cfg.graph.showPoints;
          glCurves[i].Width = Config.cfg.graph.showPoints ? 1 : 1.75f;
          glCurvesDot[i].ShowInLegend = Config.cfg.graph.showPoints;
          glCurves[i].Visible = Config.cfg.graph.showCurve[i];
        }
        for (int i = 0; i < glMeters.Length; i++) {
          glMeters[i].ShowInLegend = false;
          glMeters[i].Visible = false;
        }
        // Nominal frequency comes from the device; 50 is used when it reports 0.
        if (Device.info.nominalF != 0)
          frequency = Device.info.nominalF;
        else
          frequency = 50;
        F0 = frequency;
        glChart1.Axes.Left.Increment = 0;
        glChart1.Axes.Left.Title = "U, " + MetersID.Meters[MetersID.ID.U].Unit;
        glChart1.Axes.Right.ShowLabels = true;
        glChart1.Axes.Right.ShowTicks = true;
        glChart1.Axes.Right.Title = "I, " + MetersID.Meters[MetersID.ID.I].Unit;
        glChart1.Axes.Bottom.DateTime = false;
        glChart1.Axes.Bottom.Minimum = 0;
        // Two periods in milliseconds, for example 2000/50 = 40 ms.
        glChart1.Axes.Bottom.Maximum = 2000.0 / F0;

        lineBase.Visible = true;
        lineBase.PointsX[0] = glChart1.Axes.Bottom.Minimum;
        lineBase.PointsX[1] = glChart1.Axes.Bottom.Maximum;
        lineBase.PointsY[0] = 0.0;
        lineBase.PointsY[1] = 0.0;

        for (int i = 0; i < glCurves.Length; i++) {
          // N samples per period: at 50 Hz with N = 144 the spacing is 1000/7200 ≈ 0.139 ms, and
          // point 2N lands at 40 ms, the end of the axis.
          glCurves[i].PointsX = Enumerable.Range(0, 2 * N + 1).Select(x => 1000.0 / (F0 * N) * x).ToArray();
          glCurves[i].Count = 2 * N + 1;
          glCurvesDot[i].PointsX = glCurves[i].PointsX;
          glCurvesDot[i].Count = glCurves[i].Count;
          // Moving-sum length of half a period; Clear discards history left from the previous N.
          filters[i].N_0_5 = N / 2;
          filters[i].Clear();
        }

        clearGraphs = false;
      }

      // The axis titles are set again only when a unit string changes.
      if (glChartLeftAxisUnits != MetersID.Meters[MetersID.ID.U].Unit) { glChart1.Axes.Left.Title = "U, " + MetersID.Meters[MetersID.ID.U].Unit; glChartLeftAxisUnits = MetersID.Meters[MetersID.ID.U].Unit; }
      if (glChartRightAxisUnits != MetersID.Meters[MetersID.ID.I].Unit) { glChart1.Axes.Right.Title = "I, " + MetersID.Meters[MetersID.ID.I].Unit; glChartRightAxisUnits = MetersID.Meters[MetersID.ID.I].Unit; }

      for (int i = 0; i < glCurves.Length; i++) {
        glCurves[i].ShowInLegend = !Config.cfg.graph.showPoints;
        glCurvesDot[i].ShowInLegend = Config.cfg.graph.showPoints;
        glCurvesDot[i].Visible = Config.cfg.graph.showPoints && Config.cfg.graph.showCurve[i];
        if (glCurves[i].Visible) {
          float filterOut = 0;
          // Point 2N is the extrapolated closing point from SamplesReadChannel. It is not fed to
          // the filter and reuses the last filter output.
          for (int j = 0; j < 2 * N + 1; j++) {
            float p = points[i][j];
            if (j < 2 * N) filterOut = filters[i].Process(p);
            // filterOut is built from earlier samples, and the filter state carries over between
            // frames, so subtracting it removes the slowly changing offset.
            if (Config.cfg.graph.filter0Hz) p = p - filterOut;
            glCurves[i].PointsY[j] = p;
            if (i < 3) curveMaxU.MaxUpdate(p);
            else curveMaxI.MaxUpdate(p);
          }
        }
      }
      // Lower bounds stop the scale from collapsing on a near-zero signal: 1.4 times the voltage
      // scale and 0.014 times the current scale. Both axes are symmetric around zero.
      glChart1.Axes.Left.Maximum = maxYLeft = curveMaxU.Calc(1.4 * Device.info.scaleU);
      glChart1.Axes.Left.Minimum = -maxYLeft;

      glChart1.Axes.Right.Maximum = maxYRight = curveMaxI.Calc(0.014 * Device.info.scaleI);
      glChart1.Axes.Right.Minimum = -maxYRight;

      sw.Stop();

      sw.Reset();
      sw.Start();
      glChart1.Invalidate();
      sw.Stop();
      if (sw.ElapsedTicks > 100) {
        lbVisibleCnt.Text = "";
        lbMinValue.Text = "";
        int rc = 0;
        foreach(SeriesLine l in glChart1.SeriesCollection) if (l.Visible) rc+=l.Count;
        lbPoints.Text = String.Format("Total points: {0}", rc);
      }
    }

    /// <summary>
    /// Plots transmit and receive rates from the ring buffer filled by UpdateNetData.
    /// </summary>
    void DrawNetUsage() {
      if (clearGraphs) {
        foreach (SeriesFatLine l in glCurves) {
          l.Visible = false;
          l.ShowInLegend = false;
        }
        foreach (SeriesLine l in glMeters) {
          l.Visible = false;
          l.ShowInLegend = false;
        }
        lineBase.Visible = false;
        glMeters[0].Visible = true;
        glMeters[0].ShowInLegend = true;
        glMeters[0].Title = "TX, " + Locale.Units.kbps;
        glMeters[0].Color = Color.FromArgb(0xFF, 0x00, 0x80, 0xFF);
        glMeters[1].Visible = true;
        glMeters[1].ShowInLegend = true;
        glMeters[1].Title = "RX, " + Locale.Units.kbps;
        glMeters[1].Color = Color.FromArgb(0xFF, 0x00, 0xFF, 0x00);

        metersData.index = 0;
        metersData.count = 0;
        metersData.LastTx = 0;
        metersData.LastRx = 0;
        metersData.LastNetTime = DateTime.Now.ToOADate();

        glChart1.Axes.Bottom.DateTime = true;
        glChart1.Axes.Left.Maximum = 0;
        glChart1.Axes.Left.Minimum = 0;
        glChart1.Axes.Left.Increment = 0;
        glChart1.Axes.Left.LabelsFormat = null;        
        clearGraphs = false;
      }

      double sampleMin, sampleMax;
      {
        sampleMin = double.MaxValue;
        sampleMax = double.MinValue;
      }
      metersData.avCount = 0;

      glChart1.Axes.Bottom.Minimum = metersData.time[metersData.Start];
      glChart1.Axes.Bottom.Maximum = metersData.time[metersData.End];

      bool atLeastOneMeter = false;
      for (int i = 0; i < 2; i++) {
        if (glMeters[i].Visible) {
          UpdateAvPoints(i, ref sampleMin, ref sampleMax);
          atLeastOneMeter = true;
        }
      }

      // Passing 0 as the minimum anchors the lower target at zero, apart from the 5% margin or the
      // zero band.
      if (atLeastOneMeter) UpdateMinMax(0, sampleMax);

      if (metersData.avCount == 0) {
        metersData.avP[0][metersData.avCount] = 0.0;
        metersData.avTime[0][metersData.avCount] = DateTime.UtcNow.ToOADate();
        metersData.avCount = 1;
      }

      glChart1.Invalidate();
      lbVisibleCnt.Text = "";
      lbDrawTime.Text = "";
      lbMaxValue.Text = "";
      lbMinValue.Text = "";
    }

    /// <summary>
    /// Draws a cross rotated 45 degrees. Each of the four arms runs along an axis from distance d
    /// to m from the center, and is then rotated and moved to the middle of an s-pixel square.
    /// </summary>
    private void HintInitCross(Graphics g, float s, float m, float d, Pen pen) {
      float[] x1 = { 0.0f, 0.0f, -m, d };
      float[] y1 = { m, -m, 0.0f, 0.0f };

      float[] x2 = { 0.0f, 0.0f, -d, m };
      float[] y2 = { d, -d, 0.0f, 0.0f };

      float sin = (float)Math.Sin(Math.PI / 4.0);
      float cos = (float)Math.Cos(Math.PI / 4.0);

      for (int i = 0; i < x1.Length; i++) {
        float p1 = x1[i] * cos - y1[i] * sin;
        float p2 = x1[i] * sin + y1[i] * cos;
        float p3 = x2[i] * cos - y2[i] * sin;
        float p4 = x2[i] * sin + y2[i] * cos;

        // The -0.5 offset lines the strokes up with pixel centers.
        p1 = p1 + (s / 2) - 0.5f;
        p2 = p2 + (s / 2) - 0.5f;
        p3 = p3 + (s / 2) - 0.5f;
        p4 = p4 + (s / 2) - 0.5f;

        g.DrawLine(pen, p1, p2, p3, p4);
      }
    }

    /// <summary>
    /// Renders the marker once into a 13-pixel bitmap, a wide translucent dark cross under a
    /// thinner white one, and uploads it as the GL texture HintDraw uses.
    /// </summary>
    private void HintInit() {
      int w = 13;
      Bitmap color = new Bitmap(w, w);
      Graphics g = Graphics.FromImage(color);
      g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
      SolidBrush sb = new SolidBrush(Color.Transparent);
      g.FillRectangle(sb, -0.5f, -0.5f, w, w);
      Pen pen = new Pen(Color.FromArgb(150, 20, 20, 20)); pen.Width = 4.0f;
      Pen pen2 = new Pen(Color.White); pen2.Width = 1.75f;
      float sh = 7.0f, th = 2.0f;

      HintInitCross(g, w, sh + 1.0f, th - 1.0f, pen);
      HintInitCross(g, w, sh, th, pen2);

      hintTexture = GLChart.GLChart.GLCreateTexture(color);
      hintFont = new GLFont("Consolas", 3.5f, FontStyle.Bold, GraphicsUnit.Millimeter);
    }

    /// <summary>
    /// Runs in the chart's UserDraw event. It draws the marker on the sample chosen by
    /// HintMouseMove and a framed label with its value and time.
    /// </summary>
    private void HintDraw(object sender, EventArgs e) {
      if (hintX < 0 || hintY < 0) return;

      // Every channel's value is mapped through the left axis.
      float mouseXf = glChart1.Axes.Bottom.ValueToScreen(metersData.time[hintX]) - 2 + 0.5f;
      float mouseYf = glChart1.Axes.Left.ValueToScreen(metersData.P[hintY][hintX]) - 2 + 0.5f;
      // Skips the hint when the point lies outside the plot area.
      if (mouseXf < glChart1.Axes.Left.Position) return; if (mouseXf > glChart1.Axes.Right.Position) return;
      if (mouseYf < glChart1.Axes.Top.Position) return; if (mouseYf > glChart1.Axes.Bottom.Position) return;

      float tsize = 13;
      mouseXf = mouseXf - (tsize / 2);
      mouseYf = mouseYf - ((tsize / 2) - glChart1.gTop);
      RectangleF rect = new RectangleF((int)mouseXf, (int)mouseYf, tsize, tsize);
      RectangleF texturePos = new RectangleF(0, 0, 1, 1);
      // Neither the marker nor the label is drawn over the legend.
      if (glChart1.Legend.rect.IntersectsWith(rect)) return;

      int vi = 0;
      glChart1.AddTRect(rect, texturePos, ref vi);      
      GLChart.GLChart.glBindTexture(GLChart.GLChart.GL_TEXTURE_2D, hintTexture);
      glChart1.RenderTexturedTriagnles(vi / 4, glChart1.TextureShader);
      GLChart.GLChart.glBindTexture(GLChart.GLChart.GL_TEXTURE_2D, 0);

      // The label is drawn above the point; near the top edge it is moved down 30 pixels.
      if (mouseYf < 30) mouseYf += 30;

      DateTime t = DateTime.FromOADate(metersData.time[hintX]);
      // Stored times are UTC; the label shows them in the configured zone, with milliseconds.
      t = TimeZoneInfo.ConvertTimeFromUtc(t, Config.cfg.tzInfo);

      String ts = String.Format("{0}\r\n{1:HH:mm:ss}:{2:000}", metersData.P[hintY][hintX], t, t.Millisecond);
      Rectangle tre = glChart1.GLMeasureString(hintFont, ts);
      // Shifts the label left so its text ends at the right axis.
      if ((mouseXf + tre.Width) > glChart1.Axes.Right.Position) mouseXf -= (mouseXf + tre.Width - glChart1.Axes.Right.Position);

      int width = tre.Width + 12;
      int height = tre.Height + 6;
      int x1 = (int)mouseXf;
      int y1 = (int)mouseYf - height;

      int x = x1 + 5;
      int y = y1 + 3;

      rect = new RectangleF(x1, y1, width, height);
      if (glChart1.Legend.rect.IntersectsWith(rect)) return;

      // The frame is four 2-pixel white bars over a blurred background.
      glChart1.GLBlurRectangle(x1, y1, width, height);
      float[] colorw = GLChart.GLChart.GLColor(Color.White);
      int vertexIndex = 0;
      glChart1.AddCRect(x1, y1, width, 2, colorw, ref vertexIndex);
      glChart1.AddCRect(x1 + width - 2, y1, 2, height, colorw, ref vertexIndex);
      glChart1.AddCRect(x1, y1 + height - 2, width, 2, colorw, ref vertexIndex);
      glChart1.AddCRect(x1, y1, 2, height, colorw, ref vertexIndex);
      glChart1.RenderColorTrinagles(vertexIndex / 6, glChart1.ColorShader);

      glChart1.FontVIndex = 0;
      // Four copies offset one pixel diagonally, drawn in translucent black, outline the white
      // text drawn last.
      glChart1.GLDrawStringStep(hintFont, x - 1, y - 1, ts);
      glChart1.GLDrawStringStep(hintFont, x + 1, y + 1, ts);
      glChart1.GLDrawStringStep(hintFont, x - 1, y + 1, ts);
      glChart1.GLDrawStringStep(hintFont, x + 1, y - 1, ts);
      glChart1.GLDrawStringFinish(hintFont, Color.FromArgb(0x80, 0, 0, 0));
      glChart1.GLDrawString(hintFont, Color.White, x, y, ts);
    }

    /// <summary>
    /// Finds the visible sample nearest the pointer, at most every 20 ms, and only in meters or
    /// network mode with data.
    /// </summary>
    void HintMouseMove(object sender, MouseEventArgs e) {
      if (((graphMode.type != GraphModeType.MetersData) &&
           (graphMode.type != GraphModeType.NetUsage)) ||
          (metersData.count == 0)) {
        return;
      }

      // A negative difference means the clock went back. Resetting the timestamp keeps the
      // throttle from blocking until the clock catches up.
      if (DateTime.Now.Subtract(hintUdate).TotalMilliseconds < 0) hintUdate = DateTime.Now;
      if (DateTime.Now.Subtract(hintUdate).TotalMilliseconds < 20.0) return; // Update period 20ms
      hintUdate = DateTime.Now;

      double mind = double.MaxValue;
      int mindx = -1, mindy = -1;
      double mpx = glChart1.Axes.Bottom.ScreenToValue(e.X);
      double mpy = glChart1.Axes.Left.ScreenToValue(e.Y - 2);
      // Data units per pixel on each axis, so xx and yy below are pixel offsets. A sample 3 pixels
      // right of and 4 below the pointer scores 25.
      double kx = Math.Abs(glChart1.Axes.Bottom.ScreenToValue(1) - glChart1.Axes.Bottom.ScreenToValue(0));
      double ky = Math.Abs(glChart1.Axes.Left.ScreenToValue(1) - glChart1.Axes.Left.ScreenToValue(0));

      {
        // Calculate visible range
        double range = glChart1.Axes.Bottom.Maximum - glChart1.Axes.Bottom.Minimum;
        double minVisiblePoint = glChart1.Axes.Bottom.Minimum + (range * glChart1.hScroll.Shift);
        double maxVisiblePoint = glChart1.Axes.Bottom.Minimum + (range * (glChart1.hScroll.Shift + glChart1.hScroll.Interval));

        int firstPoint = FindPoint(minVisiblePoint) - 1;
        if (firstPoint < 0) firstPoint = 0;
        int lastPoint = FindPoint(maxVisiblePoint) + 2;
        if (lastPoint > metersData.max) lastPoint = metersData.max;

        for (int i = 0; i < 4; i++) {
          if (glMeters[i].Visible) {
            int j = lastPoint - firstPoint;
            int k = (metersData.Start + firstPoint) % metersData.max;

            while (j-- > 0) {
              double xx = (metersData.time[k] - mpx) / kx;
              double yy = (metersData.P[i][k] - mpy) / ky;

              double dist = xx * xx + yy * yy;
              if (dist < mind) {
                mind = dist;
                mindx = k;
                mindy = i;
              }

              if (++k >= metersData.count) k = 0;
            }
          }
        }
      }

      // Stored as ring slot and channel; both stay -1 when no line is visible, which HintDraw
      // treats as no hint.
      hintX = mindx;
      hintY = mindy;
      glChart1.Invalidate();
    }

    /// <summary>
    /// Redraws so the time labels follow the new zone.
    /// </summary>
    public void UpdateTimeZone() {
      glChart1.TZInfo = Config.cfg.tzInfo;
      GraphDraw();
    }

    /// <summary>
    /// Reads the calibration factors. Any reply length other than 37 throws. Reply bytes 3 to 18
    /// and 19 to 34 are copied as raw floats into the four voltage and four current factors.
    /// </summary>
    public void UpdateKUI() {      
      if (Modbus.Request(new byte[] { 1, 100, 0, 34, 0, 0x10 }) != 37) {
        throw new IOException(Locale.Graphs.ReadCalibCoeffErr);        
      }
      Buffer.BlockCopy(Modbus.data, 3, k_u, 0, 16);
      Buffer.BlockCopy(Modbus.data, 19, k_i, 0, 16);
    }

    /// <summary>
    /// Appends a row of NaN values at the current time, which UpdateAvPoints turns into NaN pairs
    /// in the drawn series, and clears the network counters. It acts only in meters mode with data
    /// present.
    /// </summary>
    public void SetStartPoint() {
      if (metersData.count == 0) return;
      if (graphMode.type != GraphModeType.MetersData) return;

      int index = metersData.index;
      metersData.P[0][index] = float.NaN;
      metersData.P[1][index] = float.NaN;
      metersData.P[2][index] = float.NaN;
      metersData.P[3][index] = float.NaN;
      metersData.LastRx = 0;
      metersData.LastTx = 0;
      metersData.time[index] = DateTime.UtcNow.ToOADate();
      metersData.LastNetTime = DateTime.UtcNow.ToOADate();

      lock (metersData) {
        if (metersData.count < metersData.max) metersData.count++;

        metersData.index++;
        if (metersData.index >= metersData.max) {
          metersData.index = 0;
        }
      }
    }

    /// <summary>
    /// Converts cumulative Ethernet byte counters into TX and RX rates and appends them to the ring
    /// buffer, at most every 200 ms.
    /// </summary>
    public void UpdateNetData(TDiagnosticReport status) {
      DateTime n = DateTime.UtcNow;
      if (n.Subtract(metersUpdate).TotalMilliseconds < 0) metersUpdate = n;
      if (n.Subtract(metersUpdate).TotalMilliseconds < 200.0) return; // Update period 200ms
      metersUpdate = n;

      int index = metersData.index;
      double t = n.ToOADate();
      // The first sample has no previous counters, so it records zero rates.
      if (metersData.count == 0) {
        metersData.P[0][index] = 0;
        metersData.P[1][index] = 0;
      } else {
        // Counters are bytes and times are in days; 8.64e7 is the number of milliseconds in a day,
        // so the result is bits per millisecond, which is kilobits per second. Example: 125000
        // bytes in 1/86400 day gives 1e6 bits over 1000 ms, so 1000.
        float t1 = (float)((status.EthTx - metersData.LastTx) * 8.0 / (t - metersData.LastNetTime) / 8.64e7);
        float t2 = (float)((status.EthRx - metersData.LastRx) * 8.0 / (t - metersData.LastNetTime) / 8.64e7);
        // Rates above 100000 are stored as NaN. A counter that went backwards would otherwise wrap
        // the unsigned difference into a huge rate.
        if (t1 > 100000) t1 = float.NaN;
        if (t2 > 100000) t2 = float.NaN;
        metersData.P[0][index] = t1;
        metersData.P[1][index] = t2;
      }
      metersData.time[metersData.index] = t;
      metersData.LastRx = status.EthRx;
      metersData.LastTx = status.EthTx;
      metersData.LastNetTime = t;

      // Only the index and count update is inside the lock; the sample values are written before
      // it.
      lock (metersData) {
        if (metersData.count < metersData.max) metersData.count++;

        metersData.index++;
        if (metersData.index >= metersData.max) {
          metersData.index = 0;
        }
      }
    }

    /// <summary>
    /// Stores the four meters starting at graphMode.id, at most every 20 ms, and only in meters
    /// mode.
    /// </summary>
    public void UpdateMetersData() {
      if (DateTime.Now.Subtract(metersUpdate).TotalMilliseconds < 0) metersUpdate = DateTime.Now;
      if (DateTime.Now.Subtract(metersUpdate).TotalMilliseconds < 20.0) return; // Update period 20ms
      metersUpdate = DateTime.Now;

      if (graphMode.type == GraphModeType.MetersData) {
        int index = metersData.index;

        metersData.P[0][index] = MetersID.Meter(graphMode.id + 0);
        metersData.P[1][index] = MetersID.Meter(graphMode.id + 1);
        metersData.P[2][index] = MetersID.Meter(graphMode.id + 2);
        metersData.P[3][index] = MetersID.Meter(graphMode.id + 3);
        metersData.time[index] = DateTime.UtcNow.ToOADate();

        lock (metersData) {
          if (metersData.count < metersData.max) metersData.count++;

          metersData.index++;
          if (metersData.index >= metersData.max) {
            metersData.index = 0;
          }
        }
      }
    }

    /// <summary>
    /// Marks the whole channel invalid; SamplesUpdate stops when a channel's first value is NaN.
    /// </summary>
    private void SamplesError(float[] points) {
      for (int i = 0; i < points.Length; i++) points[i] = float.NaN;
    }

    /// <summary>
    /// Turns the reassembled payload into pointsreorder: ppp*4 bytes for 2*ppp samples. It returns
    /// that length, or 0 when the sizes disagree. len is the payload length, including the 6 header
    /// bytes.
    /// </summary>
    private int SamplesRleUnpack(int len, bool compress, int ppp) {
      if (!compress) {
        len -= 2 * 3;
        if (len != (ppp * 2 * 2)) return 0;
        Buffer.BlockCopy(pointsrle, 2 * 3, pointsreorder, 0, len);
        return len;
      }

      // Compressed form: the 2*ppp low bytes follow the header uncoded, and the high bytes after
      // them are run-length coded.
      Buffer.BlockCopy(pointsrle, 6, pointsreorder, 0, (ppp * 2));

      int j, s, n;
      s = (ppp * 2);
      n = (2 * 3) + (ppp * 2);

      while (n < len) {
        byte b = pointsrle[n++];

        // A byte with a nonzero high nibble j stands for j copies of its low nibble. A zero high
        // nibble makes the byte a count for the next byte. Example: 0x35 gives three 5s, and 0x07
        // 0xFE gives seven 0xFE.
        j = b >> 4;
        if (j == 0) {
          j = b;
          for (int i = 0; (i < j) && (s < pointsreorder.Length); i++)              
            pointsreorder[s++] = pointsrle[n];
          ++n;
        } else {
          for (int i = 0; (i < j) && (s < pointsreorder.Length); i++)
            pointsreorder[s++] = (byte)(b & 0x0F);
        }
      }

      // The output must fill exactly 2*ppp low bytes and 2*ppp high bytes.
      if (s != (ppp * 2 * 2)) return 0;
      return s;
    }

    /// <summary>
    /// Decodes the high bytes in the second half from zigzag form. Even t becomes t/2 and odd t
    /// becomes -(t+1)/2, stored as a byte: 4 becomes 2, and 3 becomes -2, which is 0xFE.
    /// </summary>
    private void SamplesReorder(int len) {
      for (int i = len / 2; i < len; i++) {
        int t = pointsreorder[i];
        if ((t & 1) == 0) {
          pointsreorder[i] = (byte)(t / 2);
        } else {
          pointsreorder[i] = (byte)(-(t + 1) / 2);
        }
      }
    }

    /// <summary>
    /// len is the sample count here; low byte i and high byte len+i form one 16-bit delta. Example:
    /// low 0x10 with high 0xFE gives (short)0xFE10 = -496.
    /// </summary>
    private void SamplesUnpack(int len) {
      for (int i = 0; i < len; i++) {
        byte bl = pointsreorder[i];
        byte bh = pointsreorder[len + i];
        pointsdelta[i] = (short)(bl + (bh * 256));
      }
    }

    /// <summary>
    /// A running sum turns the deltas into absolute values; the first entry is used as is, and the
    /// short additions wrap.
    /// </summary>
    private void SamplesDeltaz(int len) {
      for (int i = 1; i < len; i++) {
        pointsdelta[i] = (short)(pointsdelta[i] + pointsdelta[i - 1]);
      }
    }

    /// <summary>
    /// Bits 0-14 are a signed 15-bit value, multiplied by 32 when bit 15 is set, so full scale
    /// ±524288 maps to ±mult*sqrt(2). Example: 0x2000 gives 8192, that is mult*sqrt(2)/64. 0xC000
    /// gives -16384*32 = -524288, which marks a missing sample.
    /// </summary>
    private float SamplesShortDecompress(ushort x, float mult) {
      int e;
      if ((x & 0x8000) != 0) e = (short)((x & 0x7FFF) * 2) * 16; else e = (short)(x * 2) / 2;
      if (e == -524288) return float.NaN;
      return mult * (float)Math.Sqrt(2) * e / 524288.0f; 
    }

    /// <summary>
    /// Fetches one channel's samples in fragments; each request carries the channel, the zoom and
    /// the fragment number. The first reply's header gives a scale, a compressed flag, the points
    /// per period and the payload length. Later fragments are appended until the payload is
    /// complete. The payload is then decoded and scaled into points, with point 2*ppp extrapolated
    /// and the rest set to NaN.
    /// </summary>
    private void SamplesReadChannel(int channel, float[] points) {
      byte[] buffer = new byte[256];
      
      int length;
      int offset = 0;      
      bool sign = true;
      float mult = 0;
      int ppp = 0;
      int pointLength = 0;
      int n;
      byte reply = 0;

      do {
        n = pointsZFactor;
        buffer[0] = 1;
        buffer[1] = 0x69;
        // The low nibble is the channel (0-5) and the high nibble is pointsZFactor; reply is the
        // fragment number.
        buffer[2] = (byte)(channel | (n << 4));
        buffer[3] = reply;
        length = 4;
        Modbus.Transaction(buffer, ref length);

        // A reply whose function byte has its high bit set is an error, and the channel is marked
        // invalid.
        if (((buffer[1] & 0x80) != 0)) {
          SamplesError(points);
          return;
        }

        if (reply == 0) {
          int pt;
          // Header word: bit 15 is the compressed flag. Bits 10-14 times 8 give the points per
          // period, halved for each zoom step. Bits 0-9 give the payload length. Example: field 12
          // at zoom 1 gives 12*8/2 = 48.
          pt = buffer[6] + buffer[7] * 256;
          mult = BitConverter.ToSingle(buffer, 2);
          // The scale is multiplied by the device voltage scale for channels 0-2 and by the
          // current scale for channels 3-5.
          mult = mult * (float)(channel < 3 ? Device.info.scaleU : Device.info.scaleI);
          sign = (pt & 0x8000) != 0;
          ppp = ((pt & 0x7FFF) >> 10) * 8 / (1 << n);
          pointLength = pt & 0x3FF;
          offset = pointLength;
        }

        // A 196-byte reply is handled here when its header does not describe 192 bytes at 96
        // points and its ppp is not a known period length. It is read as 96 raw 16-bit samples per
        // fragment, so two fragments give 192 samples.
        if ((length == 196) && ((pointLength != 192) || (ppp != 96))) {
          int[] wave = new int[] { 10, 12, 15, 16, 18, 20, 24, 30, 32, 36, 40, 48, 60, 64, 72, 80, 96, 120, 128, 144 };
          if (!wave.Contains(ppp)) {
            mult = (channel < 3) ? Device.GetMaxVoltage() * k_u[channel] : 10 * k_i[channel - 3];
            for (int i = 0; i < 96; i++) {
              ushort p = (ushort)(buffer[(2 + i * 2) + 0] + (buffer[(2 + i * 2) + 1] * 256));
              points[reply * 96 + i] = SamplesShortDecompress(p, mult);
            }
            ++reply;
            offset = 512;
            if (reply >= 2) {
              // The period length is found from where the samples turn NaN: NaN at index 128 means
              // 64 points, at 160 means 80, and otherwise 96.
              if (float.IsNaN(points[64 * 2])) ppp = 64;
              else if (float.IsNaN(points[80 * 2])) ppp = 80;
              else ppp = 96;

              // The closing point is a linear extrapolation from the last two samples. It is
              // followed by a NaN, which SamplesUpdate uses to detect the period length.
              points[ppp * 2 + 0] = points[ppp * 2 - 1] + (points[ppp * 2 - 1] - points[ppp * 2 - 2]);
              points[ppp * 2 + 1] = float.NaN;
              return;
            }
            continue;
          }
        }

        // Rejects a header or fragment that does not fit. That means a payload under 10 bytes or
        // over 864 (the size of pointsrle), a reply carrying more bytes than are still expected,
        // or fewer than 8 points per period.
        if ((pointLength < 10) || (offset > (864)) || ((offset + 4) < length) || (ppp < 8)) {
          SamplesError(points);
          return;
        }

        // Skips two leading and two trailing reply bytes; payload fragments are 252 bytes each.
        for (int i = 0; i < (length - 4); i++) pointsrle[reply * 252 + i] = buffer[2 + i];
        ++reply;
        offset -= 252;
      } while (offset > 0);

      // Decoding is driven by length, so with length 0 the three steps do nothing and the check
      // below marks the channel invalid.
      length = SamplesRleUnpack(pointLength, sign, ppp);
      SamplesReorder(length);
      SamplesUnpack(length / 2);
      SamplesDeltaz(length / 2);

      if (length == 0) {
        SamplesError(points);
        return;
      }

      // Samples up to 2*ppp are scaled deltas; later slots become NaN, so the slot after the
      // closing point stays NaN as the period marker.
      for (int i = 0; i < points.Length; i++) {
        if (i < (ppp * 2)) points[i] = pointsdelta[i] * mult;
        else points[i] = float.NaN;
      }
      points[ppp * 2 + 0] = points[ppp * 2 - 1] + (points[ppp * 2 - 1] - points[ppp * 2 - 2]);
    }

    /// <summary>
    /// Reads every enabled waveform channel and checks its period length against N. It stops at the
    /// first channel whose first sample is NaN or whose length is not recognized. When the length
    /// differs, it updates N, sets clearGraphs and zeroes the other channels so DrawCurves rebuilds
    /// the layout; the remaining channels are read on the next call.
    /// </summary>
    public void SamplesUpdate() {
      int[] wave = new int[] { 10, 12, 15, 16, 18, 20, 24, 30, 32, 36, 40, 48, 60, 64, 72, 80, 96, 120, 128, 144 };

      if (graphMode.type != GraphModeType.Curves) return;

      for (int i = 0; i < glCurves.Length; i++) {
        if (Config.cfg.graph.showCurve[i]) {
          SamplesReadChannel(i, points[i]);

          if (float.IsNaN(points[i][0])) return;
          int l = 0;
          // The first listed length w whose point 2w+1 is NaN is taken as the period length. With
          // ppp 96 the first NaN is at 193, which is found at w = 96.
          for (int j = 0; j < wave.Length; j++) {
            if (float.IsNaN(points[i][wave[j] * 2 + 1])) { l = wave[j]; break; }
          }

          if (l == 0) return;

          if (N != l) {
            N = l;
            clearGraphs = true;
            for (int k = 0; k < glCurves.Length; k++) {
              if (k != i) Array.Clear(points[k], 0, points[k].Length);
            }

            return;
          }
        }
      }
    }

    /// <summary>
    /// Copies 2*N samples of three waveform channels, divided by 4, into the meters ring buffer
    /// starting at pointIndex, at most every 40 ms. It uses channels 0-2 when the mode is named "U"
    /// and channels 3-5 otherwise.
    /// </summary>
    private void SamplesUpdateMeters() {
      if (DateTime.Now.Subtract(metersUpdate).TotalMilliseconds < 0) metersUpdate = DateTime.Now;
      if (DateTime.Now.Subtract(metersUpdate).TotalMilliseconds < 40.0) return; // Update period 40ms
      metersUpdate = DateTime.Now;

      int index = pointIndex;
      int channelStart;
      if (graphMode.name == "U") channelStart = 0; else channelStart = 3;
      for (int i = 0; i < (2 * N); i++) {
        for (int j = 0; j < 3; j++) {
          metersData.P[j][index] = points[channelStart + j][i]/4.0f;
        }
        index++;
        if (index >= metersData.max) index = 0;
      }
      pointIndex += (2 * N);
      if (pointIndex >= metersData.max) pointIndex = 0;
      metersData.index = pointIndex;

      // count grows only while it stays below max.
      if (metersData.count + (2 * N) < metersData.max) {
        metersData.count += (2 * N);
      }
    }

    private void CbShowLegend_CheckedChanged(object sender, EventArgs e) {
      glChart1.Legend.Visible = cbShowLegend.Checked;
      Config.cfg.graph.showLegend = cbShowLegend.Checked;
      glChart1.Invalidate();
    }

    private void CbAntiAlias_CheckedChanged(object sender, EventArgs e) {
      Config.cfg.graph.antiAlias = cbAntiAlias.Checked;
      glChart1.MultiSampleEnabled = cbAntiAlias.Checked;
      glChart1.Invalidate();
    }

    private void CbShowPoints_CheckedChanged(object sender, EventArgs e) {
      Config.cfg.graph.showPoints = cbShowPoints.Checked;
      for (int i = 0; i < glCurves.Length; i++) {
        // Keeps each curve's RGB and changes only the alpha: 128 when points are shown, 255
        // otherwise.
        glCurves[i].Color = Color.FromArgb(Config.cfg.graph.showPoints ? 128 : 255, glCurves[i].Color);
        glCurves[i].Width = Config.cfg.graph.showPoints ? 1 : 1.75f;
      }
      GraphDraw();
    }

    /// <summary>
    /// DrawCurves reads this flag on every frame, so no redraw is forced here.
    /// </summary>
    private void CbFilter0Hz_CheckedChanged(object sender, EventArgs e) {
      Config.cfg.graph.filter0Hz = cbFilter0Hz.Checked;
    }

    private void CbGraphType_SelectedIndexChanged(object sender, EventArgs e) {
      // Index 0 is the waveform mode, added first in the constructor; these options affect only
      // that mode.
      cbFilter0Hz.Enabled = cbGraphType.SelectedIndex == 0;
      cbShowPoints.Enabled = cbGraphType.SelectedIndex == 0;
      lbPointsCount.Enabled = cbGraphType.SelectedIndex == 0;
      cbPointCount.Enabled = cbGraphType.SelectedIndex == 0;
      Config.cfg.graph.type = cbGraphType.Text;
      graphMode = graphModes[cbGraphType.SelectedIndex];
      // N of 0 would leave DrawCurves with zero points per period, so 32 is used.
      if (N == 0) N = 32;
      clearGraphs = true;
      GraphDraw();
    }

    private void CbPointCount_SelectedIndexChanged(object sender, EventArgs e) {
      Config.cfg.graph.showPointsCount = cbPointCount.Text;
      // The index becomes the zoom sent by SamplesReadChannel: 0 is full detail, and each step
      // halves the points per period.
      pointsZFactor = cbPointCount.SelectedIndex;
    }
    
    private bool glChartMouseRighthDown = false;
    private bool glChartCancelRigthClick = false;
    private string glChartLeftAxisUnits;
    private string glChartRightAxisUnits;
    private void GlChart1_MouseClick(object sender, MouseEventArgs e) {
      // A right click toggles the settings panel unless the wheel turned while the button was
      // held. Both flags are cleared on every click, and the top padding is 5 pixels while the
      // panel is shown.
      if ((e.Button == MouseButtons.Right) && (!glChartCancelRigthClick)) panelCfg.Visible = !panelCfg.Visible;
      Padding = panelCfg.Visible ? new System.Windows.Forms.Padding(0, 5, 0, 0) : new System.Windows.Forms.Padding(0);
      glChartCancelRigthClick = false;
      glChartMouseRighthDown = false;
    }

    /// <summary>
    /// After a legend click, copies the series visibility into the saved flags. In points mode the
    /// dot series is the source; the line and dot series are then set to match.
    /// </summary>
    private void GlChart1_ClickLegend(object sender, MouseEventArgs e) {
      if (graphMode.type == GraphModeType.Curves) {
        for (int i = 0; i < 6; i++) {
          Config.cfg.graph.showCurve[i] = Config.cfg.graph.showPoints ? glCurvesDot[i].Visible : glCurves[i].Visible;
          glCurves[i].Visible = Config.cfg.graph.showCurve[i];
          glCurvesDot[i].Visible = Config.cfg.graph.showCurve[i];
        }
      }

      if (graphMode.type == GraphModeType.MetersData) {
        for (int i = 0; i < 4; i++) {
          Config.cfg.graph.showMeters[i] = glMeters[i].Visible;
        }
      }

      GraphDraw();
    }

    private void UdGraphUpdTm_ValueChanged(object sender, EventArgs e) {
      Config.cfg.graph.refreshTime = (int)udGraphUpdTm.Value;
    }

    /// <summary>
    /// Forces the current mode's clearing pass.
    /// </summary>
    private void BtClearGraph_Click(object sender, EventArgs e) {
      clearGraphs = true;
      if (N == 0) N = 32;
      GraphDraw();
    }

    /// <summary>
    /// Writes the meters buffer, oldest sample first, to "Points.&lt;mode name&gt;.csv" in the
    /// working directory, replacing any existing file. Fields are quoted and separated by
    /// semicolons. Times are written as stored, in UTC, whereas HintDraw converts them to the
    /// configured zone.
    /// </summary>
    private void BtExport_Click(object sender, EventArgs e) {
      if (graphMode.type != GraphModeType.MetersData) return;

      string fileName = "Points." + graphMode.name + ".csv";
      StreamWriter sr;
      string pr = "0.00";
      int hc;
      int k;

      try {
        if (File.Exists(fileName)) File.Delete(fileName);
        sr = new StreamWriter(fileName);
      }
      catch (Exception e1) {
        Program.ErrorMessage(Locale.Graphs.WriteFileErr + ":\r\n" + e1.Message);
        return;
      }

      // The number of decimals is chosen by group name; other names keep two.
      switch (graphMode.name) {
        case "U": case "UL": pr = "0.000"; break;
        case "I": case "F": pr = "0.0000"; break;
        case "P": case "Q": case "S": case "T": pr = "0.00"; break;
      }

      // F and T groups export one value column: F its fourth meter, T its only one.
      if ((graphMode.name == "F") || (graphMode.name == "T")) {
        hc = 1;
        sr.WriteLine("\"Date\";\"Time\";\"Value\"");
      } else {
        hc = 4;
        sr.WriteLine("\"Date\";\"Time\";\"Phase A/AB\";\"Phase B/BC\";\"Phase C/CA\";\"Summ/Mid\"");
      }

      k = metersData.Start;
      for (int i = 0; i < metersData.count; i++) {
        DateTime t = DateTime.FromOADate(metersData.time[k]);
        String s = "\"" + t.ToString("dd.MM.yyyy") + "\";";
        s += ("\"" + t.ToString("HH:mm:ss") + ":" + t.Millisecond.ToString("000") + "\";");
        if (hc == 1) {
          s += ("\"" + metersData.P[graphMode.name == "T" ? 0 : 3][k].ToString(pr) + "\"");
        } else {
          s += ("\"" + metersData.P[0][k].ToString(pr) + "\";");
          s += ("\"" + metersData.P[1][k].ToString(pr) + "\";");
          s += ("\"" + metersData.P[2][k].ToString(pr) + "\";");
          s += ("\"" + metersData.P[3][k].ToString(pr) + "\"");
        }
        sr.WriteLine(s);

        if (++k >= metersData.max) k = 0;
      }
      sr.Close();
      Program.Message(Locale.Graphs.WriteFileOK + " " + fileName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the settings panel, hidden and docked at the top, with the options and statistics
    /// boxes, and a chart that fills the rest. udGraphUpdTm, its label and the statistics box start
    /// hidden. Handlers attached here fire when the constructor later restores a saved value that
    /// differs from these defaults.
    /// </summary>
    private void InitializeComponent() {
      panelCfg = new Panel();
      gbGrapgCfg = new GroupBox();
      btExport = new Button();
      cbPointCount = new ComboBox();
      btClearGraph = new Button();
      lbPointsCount = new Label();
      udGraphUpdTm = new NumericUpDown();
      lbUpdateTime = new Label();
      cbFilter0Hz = new CheckBox();
      cbShowPoints = new CheckBox();
      cbAntiAlias = new CheckBox();
      cbShowLegend = new CheckBox();
      cbGraphType = new ComboBox();
      lbGraphType = new Label();
      gbStatistics = new GroupBox();
      lbPoints = new Label();
      lbMinValue = new Label();
      lbMaxValue = new Label();
      lbDrawTime = new Label();
      lbVisibleCnt = new Label();
      glChart1 = new GLChart.GLChart();
      panelCfg.SuspendLayout();
      gbGrapgCfg.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)udGraphUpdTm).BeginInit();
      gbStatistics.SuspendLayout();
      SuspendLayout();

      // panelCfg
      panelCfg.Controls.Add(gbGrapgCfg);
      panelCfg.Controls.Add(gbStatistics);
      panelCfg.Dock = DockStyle.Top;
      panelCfg.Location = new Point(0, 0);
      panelCfg.Name = "panelCfg";
      panelCfg.Size = new Size(703, 127);
      panelCfg.TabIndex = 1;
      panelCfg.Visible = false;

      // gbGrapgCfg
      gbGrapgCfg.Controls.Add(btExport);
      gbGrapgCfg.Controls.Add(cbPointCount);
      gbGrapgCfg.Controls.Add(btClearGraph);
      gbGrapgCfg.Controls.Add(lbPointsCount);
      gbGrapgCfg.Controls.Add(udGraphUpdTm);
      gbGrapgCfg.Controls.Add(lbUpdateTime);
      gbGrapgCfg.Controls.Add(cbFilter0Hz);
      gbGrapgCfg.Controls.Add(cbShowPoints);
      gbGrapgCfg.Controls.Add(cbAntiAlias);
      gbGrapgCfg.Controls.Add(cbShowLegend);
      gbGrapgCfg.Controls.Add(cbGraphType);
      gbGrapgCfg.Controls.Add(lbGraphType);
      gbGrapgCfg.Dock = DockStyle.Fill;
      gbGrapgCfg.Location = new Point(0, 0);
      gbGrapgCfg.Name = "gbGrapgCfg";
      gbGrapgCfg.Size = new Size(534, 127);
      gbGrapgCfg.TabIndex = 0;
      gbGrapgCfg.TabStop = false;
      gbGrapgCfg.Text = "Graph settings";

      // btExport
      btExport.Location = new Point(295, 45);
      btExport.Name = "btExport";
      btExport.Size = new Size(75, 23);
      btExport.TabIndex = 19;
      btExport.Text = "Export";
      btExport.UseVisualStyleBackColor = true;
      btExport.Click += new EventHandler(BtExport_Click);

      // cbPointCount
      cbPointCount.FormattingEnabled = true;
      cbPointCount.Items.AddRange(new object[] { "100", "50", "25", "12.5" });
      cbPointCount.Location = new Point(139, 44);
      cbPointCount.Name = "cbPointCount";
      cbPointCount.Size = new Size(150, 21);
      cbPointCount.TabIndex = 18;
      cbPointCount.SelectedIndexChanged += new EventHandler(CbPointCount_SelectedIndexChanged);

      // btClearGraph
      btClearGraph.Location = new Point(295, 19);
      btClearGraph.Name = "btClearGraph";
      btClearGraph.Size = new Size(75, 23);
      btClearGraph.TabIndex = 17;
      btClearGraph.Text = "Clear";
      btClearGraph.UseVisualStyleBackColor = true;
      btClearGraph.Click += new EventHandler(BtClearGraph_Click);

      // lbPointsCount
      lbPointsCount.AutoSize = true;
      lbPointsCount.Location = new Point(6, 48);
      lbPointsCount.Name = "lbPointsCount";
      lbPointsCount.Size = new Size(80, 13);
      lbPointsCount.TabIndex = 16;
      lbPointsCount.Text = "Points count, %";

      // udGraphUpdTm
      udGraphUpdTm.Increment = 50;
      udGraphUpdTm.Location = new Point(139, 72);
      udGraphUpdTm.Maximum = 10000;
      udGraphUpdTm.Minimum = 1;
      udGraphUpdTm.Name = "udGraphUpdTm";
      udGraphUpdTm.Size = new Size(150, 20);
      udGraphUpdTm.TabIndex = 14;
      udGraphUpdTm.Value = 200;
      udGraphUpdTm.Visible = false;
      udGraphUpdTm.ValueChanged += new EventHandler(UdGraphUpdTm_ValueChanged);

      // lbUpdateTime
      lbUpdateTime.AutoSize = true;
      lbUpdateTime.Location = new Point(6, 74);
      lbUpdateTime.Name = "lbUpdateTime";
      lbUpdateTime.Size = new Size(83, 13);
      lbUpdateTime.TabIndex = 13;
      lbUpdateTime.Text = "Update time, ms";
      lbUpdateTime.Visible = false;

      // cbFilter0Hz
      cbFilter0Hz.AutoSize = true;
      cbFilter0Hz.Checked = true;
      cbFilter0Hz.CheckState = CheckState.Checked;
      cbFilter0Hz.Location = new Point(385, 92);
      cbFilter0Hz.Name = "cbFilter0Hz";
      cbFilter0Hz.Size = new Size(84, 17);
      cbFilter0Hz.TabIndex = 5;
      cbFilter0Hz.Text = "Filter out DC";
      cbFilter0Hz.UseVisualStyleBackColor = true;
      cbFilter0Hz.CheckedChanged += new EventHandler(CbFilter0Hz_CheckedChanged);

      // cbShowPoints
      cbShowPoints.AutoSize = true;
      cbShowPoints.Checked = true;
      cbShowPoints.CheckState = CheckState.Checked;
      cbShowPoints.Location = new Point(385, 69);
      cbShowPoints.Name = "cbShowPoints";
      cbShowPoints.Size = new Size(109, 17);
      cbShowPoints.TabIndex = 4;
      cbShowPoints.Text = "Show ADC points";
      cbShowPoints.UseVisualStyleBackColor = true;
      cbShowPoints.CheckedChanged += new EventHandler(CbShowPoints_CheckedChanged);

      // cbAntiAlias
      cbAntiAlias.AutoSize = true;
      cbAntiAlias.Location = new Point(385, 46);
      cbAntiAlias.Name = "cbAntiAlias";
      cbAntiAlias.Size = new Size(79, 17);
      cbAntiAlias.TabIndex = 3;
      cbAntiAlias.Text = "Antialiasing";
      cbAntiAlias.UseVisualStyleBackColor = true;
      cbAntiAlias.CheckedChanged += new EventHandler(CbAntiAlias_CheckedChanged);

      // cbShowLegend
      cbShowLegend.AutoSize = true;
      cbShowLegend.Checked = true;
      cbShowLegend.CheckState = CheckState.Checked;
      cbShowLegend.Location = new Point(385, 23);
      cbShowLegend.Name = "cbShowLegend";
      cbShowLegend.Size = new Size(88, 17);
      cbShowLegend.TabIndex = 2;
      cbShowLegend.Text = "Show legend";
      cbShowLegend.UseVisualStyleBackColor = true;
      cbShowLegend.CheckedChanged += new EventHandler(CbShowLegend_CheckedChanged);

      // cbGraphType
      cbGraphType.FormattingEnabled = true;
      cbGraphType.Location = new Point(139, 19);
      cbGraphType.Name = "cbGraphType";
      cbGraphType.Size = new Size(150, 21);
      cbGraphType.TabIndex = 1;
      cbGraphType.SelectedIndexChanged += new EventHandler(CbGraphType_SelectedIndexChanged);

      // lbGraphType
      lbGraphType.AutoSize = true;
      lbGraphType.Location = new Point(6, 22);
      lbGraphType.Name = "lbGraphType";
      lbGraphType.Size = new Size(59, 13);
      lbGraphType.TabIndex = 0;
      lbGraphType.Text = "Graph type";

      // gbStatistics
      gbStatistics.Controls.Add(lbPoints);
      gbStatistics.Controls.Add(lbMinValue);
      gbStatistics.Controls.Add(lbMaxValue);
      gbStatistics.Controls.Add(lbDrawTime);
      gbStatistics.Controls.Add(lbVisibleCnt);
      gbStatistics.Dock = DockStyle.Right;
      gbStatistics.Location = new Point(534, 0);
      gbStatistics.Name = "gbStatistics";
      gbStatistics.Size = new Size(169, 127);
      gbStatistics.TabIndex = 13;
      gbStatistics.TabStop = false;
      gbStatistics.Text = "Statistics";
      gbStatistics.Visible = false;

      // lbPoints
      lbPoints.AutoSize = true;
      lbPoints.Location = new Point(6, 106);
      lbPoints.Name = "lbPoints";
      lbPoints.Size = new Size(65, 13);
      lbPoints.TabIndex = 4;
      lbPoints.Text = "Total points:";

      // lbMinValue
      lbMinValue.AutoSize = true;
      lbMinValue.Location = new Point(6, 84);
      lbMinValue.Name = "lbMinValue";
      lbMinValue.Size = new Size(51, 13);
      lbMinValue.TabIndex = 3;
      lbMinValue.Text = "Minimum:";

      // lbMaxValue
      lbMaxValue.AutoSize = true;
      lbMaxValue.Location = new Point(6, 62);
      lbMaxValue.Name = "lbMaxValue";
      lbMaxValue.Size = new Size(54, 13);
      lbMaxValue.TabIndex = 2;
      lbMaxValue.Text = "Maximum:";

      // lbDrawTime
      lbDrawTime.AutoSize = true;
      lbDrawTime.Location = new Point(6, 40);
      lbDrawTime.Name = "lbDrawTime";
      lbDrawTime.Size = new Size(90, 13);
      lbDrawTime.TabIndex = 1;
      lbDrawTime.Text = "Drawing time, ms:";

      // lbVisibleCnt
      lbVisibleCnt.AutoSize = true;
      lbVisibleCnt.Location = new Point(6, 18);
      lbVisibleCnt.Name = "lbVisibleCnt";
      lbVisibleCnt.Size = new Size(71, 13);
      lbVisibleCnt.TabIndex = 0;
      lbVisibleCnt.Text = "Visible points:";

      // glChart1
      glChart1.Dock = DockStyle.Fill;
      glChart1.Location = new Point(0, 127);
      glChart1.Name = "glChart1";
      glChart1.Size = new Size(703, 338);
      glChart1.TabIndex = 7;

      // MetersGraph
      AutoScaleDimensions = new SizeF(6f, 13f);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(glChart1);
      Controls.Add(panelCfg);
      DoubleBuffered = true;
      Name = "MetersGraph";
      Size = new Size(703, 465);
      panelCfg.ResumeLayout(false);
      gbGrapgCfg.ResumeLayout(false);
      gbGrapgCfg.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)udGraphUpdTm).EndInit();
      gbStatistics.ResumeLayout(false);
      gbStatistics.PerformLayout();
      ResumeLayout(false);
    }
  }
}
