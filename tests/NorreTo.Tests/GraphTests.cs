/*
 * Runs the Graphs page inside a full ProgramRun and checks what its OpenGL chart renders. The
 * constructor sets which curves are shown, activates the page and reads the chart and its curve
 * array from private fields. It then fills the samples and draws once. Each test works from that
 * drawn state: it reads screen pixels at the first curve's peak, clicks a legend entry through
 * Control's protected mouse handler, or zooms with the mouse wheel. Dispose shuts the run down.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GLChart;
using NorreTo;
using NorreTo.Controls;
using Xunit;

namespace NorreTo.Tests
{
  /// <summary>
  /// The OpenGL chart as the Measurements\Graph page draws the meter's waveforms on it.
  /// </summary>
  public class GraphTests : IDisposable
  {
    readonly ProgramRun run = new ProgramRun();
    readonly MetersGraph graph;
    readonly GLChart.GLChart chart;
    readonly SeriesLine[] curves;

    public GraphTests()
    {
      // Currents off, so that only the voltage curves are drawn.
      Config.cfg.graph = new MetersGraph.Cfg { showCurve = new[] { true, true, true, false, false, false } };
      // The graph settings are replaced after ProgramRun has built the form and before the page is
      // activated, so they are in place when the page comes up.
      run.menu.ActivateNode(run.menu.Graphs);
      graph = run.menu.Graphs;
      chart = ProgramRun.Get<GLChart.GLChart>(graph, "glChart1");
      // The field holds SeriesFatLine[], and array covariance lets it be stored as SeriesLine[],
      // so the tests use only base-class members.
      curves = ProgramRun.Get<SeriesFatLine[]>(graph, "glCurves");
      graph.SamplesUpdate();
      graph.DrawCurves();
      Draw();
    }

    void Draw()
    {
      // Refresh repaints at once, and DoEvents then handles any queued messages, so the screen
      // holds the new frame before a test copies pixels from it.
      chart.Refresh();
      Application.DoEvents();
    }

    void Mouse(string handler, Point at, int delta = 0)
    {
      // OnMouseDown and OnMouseWheel are protected on Control. Invoking the MethodInfo found there
      // still dispatches virtually to the chart's override. A delta of 120 is one wheel notch.
      typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
          .Invoke(chart, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, delta) });
    }

    public void Dispose()
    {
      run.Dispose();
    }

    [Fact]
    public void Chart_DrawsTheCurveInItsColourWhereItsPeakLies()
    {
      Assert.True(chart.GLOK);
      // The voltage axis glides to the curves' peak over 20 draws.
      for (int i = 0; i < 20; i++) graph.DrawCurves();
      Draw();
      var ua = curves[0];
      // This is the index of the largest Y value; OrderByDescending is stable, so on a tie the
      // first sample wins.
      int peak = Enumerable.Range(0, ua.Count).OrderByDescending(i => ua.PointsY[i]).First();
      // ValueToScreen gives pixels in the chart's client area, while CopyFromScreen needs screen
      // coordinates, hence PointToScreen.
      var at = chart.PointToScreen(new Point((int)chart.Axes.Bottom.ValueToScreen(ua.PointsX[peak]),
          (int)chart.Axes.Left.ValueToScreen(ua.PointsY[peak])));
      using (var shot = new Bitmap(9, 9))
      {
        // Grabs the 9x9 square centred on the peak, from 4 pixels before it to 4 pixels after it
        // on each axis.
        using (var g = Graphics.FromImage(shot)) g.CopyFromScreen(at.X - 4, at.Y - 4, 0, 0, shot.Size);
        // Passes if any of the 81 pixels is within a summed RGB distance of 60 of the curve
        // colour. For example, a colour of (255,0,0) and a pixel of (230,10,10) give 25+10+10 =
        // 45.
        Assert.Contains(Enumerable.Range(0, 81).Select(i => shot.GetPixel(i % 9, i / 9)),
            c => Math.Abs(c.R - ua.Color.R) + Math.Abs(c.G - ua.Color.G) + Math.Abs(c.B - ua.Color.B) < 60);
      }
    }

    [Fact]
    public void Chart_LegendClickHidesTheCurveAndTheSettingFollows()
    {
      var ub = curves[1];
      var entry = ProgramRun.Get<RectangleF>(ub, "LegendRectangle");
      // Clicks the centre of the legend rectangle, rounded to whole pixels.
      Mouse("OnMouseDown", Point.Round(new PointF(entry.X + entry.Width / 2, entry.Y + entry.Height / 2)));
      Assert.False(ub.Visible);
      Assert.False(Config.cfg.graph.showCurve[1]);
    }

    [Fact]
    public void Chart_WheelZoomKeepsTheWindowInsideTheDataAndTheAxisMapsBack()
    {
      var axis = chart.Axes.Bottom;
      // Aims 2 pixels left of the visible maximum at half the chart height, so the cursor sits
      // inside the plot near its right edge.
      var right = new Point((int)axis.ValueToScreen(axis.VisibleMaximum) - 2, chart.Height / 2);
      for (int i = 0; i < 5; i++)
      {
        Mouse("OnMouseWheel", right, 120);
        Draw();
      }
      // These asserts treat Interval and Shift as fractions of the whole range. Interval below 1
      // means the view is zoomed, and the sum may exceed 1 only by 1e-9 of rounding.
      Assert.True(chart.hScroll.Interval < 1);
      Assert.True(chart.hScroll.Shift + chart.hScroll.Interval <= 1 + 1e-9);
      double middle = (axis.VisibleMinimum + axis.VisibleMaximum) / 2;
      // A value mapped to screen and back must match to 6 decimal places.
      Assert.Equal(middle, axis.ScreenToValue(axis.ValueToScreen(middle)), 6);
      Assert.True(axis.VisibleMaximum - axis.VisibleMinimum < axis.Maximum - axis.Minimum);
    }
  }
}
