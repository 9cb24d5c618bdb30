/*
 * Draws harmonic bar charts for the three phases of voltage or current on a GL chart. Callers fill
 * the public arrays amplitudes, iamplitudes, phases, iphases and ampmax, where channels 0-2 are
 * voltages and 3-5 are currents, and then call DrawHarmonics. DrawHarmonics allows at most one
 * redraw per 50 ms, copies the chosen channel and view into the bar series, and recomputes the
 * limit-warning band. Mouse movement snaps the cursor to a harmonic order and stores it in
 * lastPoint; Drawhighlighting turns that order into highlight bars and tooltip text, which the
 * chart's UserDraw handler paints. Every settings control writes to the shared cfg.harmonicBars,
 * which the constructor reads back into the controls.
 */
using GLChart;
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Linq;
using System.Text;

namespace NorreTo.Controls
{
	public partial class HarmonicsBars : UserControl
	{
		/// <summary>
		/// Shared settings object; the constructor reads harmonicBars from it and each settings
		/// handler writes its value back.
		/// </summary>
		private static readonly Config cfg = Config.cfg;
		/// <summary>
		/// Created only when the chart reports GLOK.
		/// </summary>
		private readonly GLFont highlightFont;
		private readonly string[] titlesI = {"Ia", "Ib", "Ic"};
		private readonly string[] titlesU = {"Ua", "Ub", "Uc"};
		private readonly string[] titlesL = {"Uab", "Ubc", "Uca"};

		private readonly SeriesBar[] glBars = new SeriesBar[3];
		private readonly SeriesBar[] glBarsHighlight = new SeriesBar[3];
		private readonly SeriesArea glBarWarning = new SeriesArea();
		private readonly SeriesFatLine glLineUMax = new SeriesFatLine();
		private double[] maxHarmonics;
		/// <summary>
		/// Limit tables in percent of the fundamental, 51 entries each; entry i belongs to harmonic
		/// order i+1, so entry 0 (order 1) is 100. Example: in the 0.38 table, order 5 is entry 4,
		/// a limit of 6%.
		/// </summary>
		private readonly double[] maxHarmonics0_4 = { 100, 2, 5, 1, 6, .5, 5, .5, 1.5, .5, 3.5, .2, 3.0, .2, .3, .2, 2, .2, 1.5, .2, .2, .2, 1.5, .2, 1.5, .2, .2, .2, 1.5, .2, 1.5, .2, .2, .2, 1.5, .2, 1.5, .2, .2, .2, 1.5, .2, 1.5, .2, .2, .2, 1.5, .2, 1.5, .2, .2};
		private readonly double[] maxHarmonics6 = { 100, 1.5, 3, .7, 4, .3, 3, .3, 1, .3, 2, .2, 2, .2, .3, .2, 1.5, .2, 1, .2, .2, .2, 1, .2, 1, .2, .2, .2, 1, .2, 1, .2, .2, .2, 1, .2, 1, .2, .2, .2, 1, .2, 1, .2, .2, .2, 1, .2, 1, .2, .2};
		private readonly double[] maxHarmonics35 = { 100, 1, 3, .5, 3, .3, 2.5, .3, 1, .3, 2, .2, 1.5, .2, .3, .2, 1, .2, 1, .2, .2, .2, 1, .2, 1, .2, .2, .2, 1, .2, 1, .2, .2, .2, 1, .2, 1, .2, .2, .2, 1, .2, 1, .2, .2, .2, 1, .2, 1, .2, .2};
		private readonly double[] maxHarmonics110 = { 100, .5, 1.5, .3, 1.5, .2, 1, .2, .4, .2, 1, .2, .7, .2, .2, .2, .5, .2, .4, .2, .2, .2, .4, .2, .4, .2, .2, .2, .4, .2, .4, .2, .2, .2, .4, .2, .4, .2, .2, .2, .4, .2, .4, .2, .2, .2, .4, .2, .4, .2, .2};
		public bool showIntergarmonics;
		/// <summary>
		/// Six channels of 50 values each; entry i of amplitudes and phases is order i+1, and entry
		/// i of iamplitudes and iphases is the interharmonic at i+0.5.
		/// </summary>
		public float[][] amplitudes = new float[6][];
		public float[][] iamplitudes = new float[6][];
		public float[][] phases = new float[6][];
		public float[][] iphases = new float[6][];
		/// <summary>
		/// Per-channel scale that turns a percentage into an absolute value for the tooltip's angle
		/// threshold.
		/// </summary>
		public float[] ampmax = new float[6];


		private readonly float[] xValues = new float[100];
		/// <summary>
		/// Hovered order or half-order; -1 means nothing is hovered.
		/// </summary>
		private float lastPoint = -1;
		private int ToolTipTop;
		private int ToolTipLeft;
		private bool ToolTipVisible;
		private bool glChartMouseRighthDown;
		private bool glChartCancelRigthClick;

		/// <summary>
		/// Time of the last full redraw, used by the 50 ms limit in DrawHarmonics.
		/// </summary>
		private DateTime graphUpdate = DateTime.Now;
		private string ToolTipText = "";
		/// <summary>
		/// Starting guesses for the tooltip size; GLChart_DrawToolTip replaces them with the
		/// measured size on each paint.
		/// </summary>
		private int ToolTipWidth = 315;
		private int ToolTipHeight = 70;

		public HarmonicsBars()
		{
			InitializeComponent();
			bindingSource1.DataSource = Locale.Harmonics;
			// With no saved settings, Cfg defaults are used (all phases visible, logMin 0.01).
			cfg.harmonicBars = cfg.harmonicBars ?? new Cfg();
			glChart1.MouseClick += GLChart1_MouseClick;
			glChart1.MouseEnter += (s, e) => glChart1.Select();
			// A wheel turn while the right button is held sets glChartCancelRigthClick, so the
			// click that follows does not toggle the settings panel.
			glChart1.MouseDown += (s, e) => { if (e.Button == MouseButtons.Right) glChartMouseRighthDown = true; };
			glChart1.MouseWheel += (s, e) => { if (glChartMouseRighthDown) glChartCancelRigthClick = true; };
			glChart1.ClickLegend += GLChart1_ClickLegend;
			glChart1.MouseMove += GLChart1_MouseMove;
			glChart1.MouseLeave += GLChart1_MouseLeave;
			glChart1.UserDraw += GLChart_DrawToolTip;
			if (glChart1.GLOK)
			{
				highlightFont = new GLFont("Consolas", 3.5f, FontStyle.Bold, GraphicsUnit.Millimeter);
			}

			glLineUMax.Color = Color.FromArgb(255, 192, 0, 0);
			glLineUMax.ShowInLegend = false;
			// Stair edges 0.5, 1.5 … 50.5 centre each step on an integer order; Count 0 hides the
			// line until a voltage range is chosen.
			glLineUMax.PointsX = Enumerable.Range(1, 51).Select(x => x - .5).ToArray();
			glLineUMax.PointsY = maxHarmonics0_4;
			glLineUMax.Count = 0;
			glLineUMax.Stairs = true;
			glLineUMax.Pattern = LinePattern.Dot;
			glChart1.SeriesCollection.Add(glLineUMax);

			glBarWarning.Color = Color.FromArgb(127, 255, 0, 0);
			glBarWarning.ShowInLegend = false;
			// 52 edges (0.5 … 51.5) for 51 stair steps; PointsY entry i lines up with entry i of
			// the limit tables.
			glBarWarning.PointsX = Enumerable.Range(1, 52).Select(x => x - .5).ToArray();
			glBarWarning.PointsY = new double[51];
			glBarWarning.Count = 51;
			glBarWarning.Stairs = true;
			glChart1.SeriesCollection.Add(glBarWarning);

			for (int k = 0; k < glBarsHighlight.Length; k++)
			{
				// Highlight bars are transparent with a cyan outline; DrawHighlighting sets their
				// heights to the data bar height at the hovered x and to 0 elsewhere, so only the
				// hovered bar is outlined.
				glBarsHighlight[k] = new SeriesBar();
				glBarsHighlight[k].Color = Color.Transparent;
				glBarsHighlight[k].PointsX = new double[100];
				glBarsHighlight[k].PointsY = new double[100];
				glBarsHighlight[k].Count = 50;
				glBarsHighlight[k].BarWidth = 70;
				glBarsHighlight[k].StackGroup = 1;
				glBarsHighlight[k].ShowInLegend = false;
				glBarsHighlight[k].OutlineWidth = 3;
				glBarsHighlight[k].OutlineColor = Color.FromArgb(255, 0, 255, 255);
				glChart1.SeriesCollection.Add(glBarsHighlight[k]);
			}

			Color[] cols = { Color.Yellow, Color.Green, Color.Red };
			for (int k = 0; k < glBars.Length; k++)
			{
				glBars[k] = new SeriesBar();
				glBars[k].Color = cols[k];
				// 100 slots hold 50 orders plus 50 interharmonics when both are shown.
				glBars[k].PointsX = new double[100];
				glBars[k].PointsY = new double[100];
				glBars[k].Count=50;
				glBars[k].BarWidth = 70;
				glBars[k].Title = titlesU[k];
				glChart1.SeriesCollection.Add(glBars[k]);
			}

			// Horizontal reference line at y = 0 across the whole order range.
			var glLineZero = new SeriesLine {Color = Color.FromArgb(255, 224, 224, 224), ShowInLegend = false,
				PointsX = new double[]{ 0, 51 }, PointsY = new double[2], Count = 2};
			glChart1.SeriesCollection.Add(glLineZero);

			glChart1.Axes.Left.Minimum = 0;
			glChart1.Axes.Left.Maximum = 100;
			glChart1.Axes.Left.Automatic = false;

			glChart1.Axes.Bottom.Minimum = 0.5;
			glChart1.Axes.Bottom.Maximum = 50.5;
			glChart1.Axes.Bottom.DateTime = false;
			glChart1.Axes.Bottom.LabelsFormat = "0";
			glChart1.Axes.Bottom.Increment = 1;
			glChart1.Axes.Bottom.GridColor = Color.FromArgb(32, 32, 32);
			glChart1.VerticalScroll = true;
			glChart1.HorizontalScroll = true;
			glChart1.vScroll.Animate = true;
			glChart1.hScroll.Animate = true;
			for (int i = 0; i < amplitudes.Length; i++)
			{
				amplitudes[i] = new float[50];
				phases[i] = new float[50];
				iamplitudes[i] = new float[50];
				iphases[i] = new float[50];
			}

			for (int i = 0; i < 50; i++)
			{
				xValues[i] = i + 1;
			}

			cblogarithmic.Checked = cfg.harmonicBars.logarithmic;
			// logMin is stored as a power of ten and mapped to its list position by -log10; for
			// example 0.01 gives 2, which is the "0.01" entry.
			cbLogMin.SelectedIndex = (int)-Math.Log10(cfg.harmonicBars.logMin);
			rbCurrent.Checked = cfg.harmonicBars.showCurrent;
			rbPhase.Checked = cfg.harmonicBars.showAngles;
			glBars[0].Visible = cfg.harmonicBars.showPhaseA;
			glBars[1].Visible = cfg.harmonicBars.showPhaseB;
			glBars[2].Visible = cfg.harmonicBars.showPhaseC;
			// An unknown or missing saved range falls back to entry 0 ("---", no limits); setting
			// SelectedIndex fires CBVoltageRange_SelectedIndexChanged, which loads the matching
			// table.
			string voltageRange = cfg.harmonicBars.voltageRange ?? "";
			int index = cbVoltageRange.Items.IndexOf(voltageRange);
			if (index < 0) index = 0;
			cbVoltageRange.SelectedIndex = index;
		}

		public void AnimationCheck()
		{
			// Both scroll animations are stepped on every call, and the chart repaints only if
			// either one advanced.
			bool checkhighlight = false;
			if (glChart1.vScroll.AnimCheck()) checkhighlight = true;
			if (glChart1.hScroll.AnimCheck()) checkhighlight = true;
			if (checkhighlight) glChart1.Invalidate();
		}

		/// <summary>
		/// point is an integer order or a half-order, as produced by GLChart1_MouseMove.
		/// </summary>
		private void Drawhighlighting(float point)
		{
			for (int k = 0; k < glBars.Length; k++)
			{
				glBarsHighlight[k].Visible = glBars[k].Visible;
				if (!glBars[k].Visible) continue;
				for (int i = 0; i < glBarsHighlight[k].Count; i++)
				{
					// Only bars within 0.1 of point keep their height, so just the hovered bar
					// gets an outline.
					glBarsHighlight[k].PointsY[i] = Math.Abs(point - glBars[k].PointsX[i]) < 0.1 ? glBars[k].PointsY[i] : 0;
				}
			}

			float[][] amps, pha;
			int index;
			// A zero fraction selects the harmonic arrays with index point-1 (5 → 4); otherwise
			// the interharmonic arrays with index point-0.5 (5.5 → 5).
			if (point - Math.Truncate(point) < 0.1)
			{
				amps = amplitudes;
				pha = phases;
				index = (int)Math.Round(point - 1);
			}
			else
			{
				amps = iamplitudes;
				pha = iphases;
				index = (int)Math.Round(point - 0.5);
			}
			float ampUa = amps[0][index];
			float angUa = pha[0][index];
			float ampUb = amps[1][index];
			float angUb = pha[1][index];
			float ampUc = amps[2][index];
			float angUc = pha[2][index];
			float ampIa = amps[3][index];
			float angIa = pha[3][index];
			float ampIb = amps[4][index];
			float angIb = pha[4][index];
			float ampIc = amps[5][index];
			float angIc = pha[5][index];
			// Below these absolute thresholds, derived from the device scales, an angle is shown
			// as 0; the absolute value is amp% × ampmax / 100.
			double thrVoltage = 0.025f * Device.info.scaleU;
			double thrCurrent = 0.0025f * Device.info.scaleI;
			// Angles are shifted by index times the Ua fundamental angle; C# % keeps the sign, so
			// the result lies in (-360, 360). Example: raw 100°, index 2, fundamental 30° gives
			// 100 - 60 = 40°.
			angUa = (ampUa * ampmax[0] / 100 < thrVoltage) ? 0 : (angUa - index * phases[0][0]) % 360;
			angUb = (ampUb * ampmax[1] / 100 < thrVoltage) ? 0 : (angUb - index * phases[0][0]) % 360;
			angUc = (ampUc * ampmax[2] / 100 < thrVoltage) ? 0 : (angUc - index * phases[0][0]) % 360;
			angIa = (ampIa * ampmax[3] / 100 < thrCurrent) ? 0 : (angIa - index * phases[0][0]) % 360;
			angIb = (ampIb * ampmax[4] / 100 < thrCurrent) ? 0 : (angIb - index * phases[0][0]) % 360;
			angIc = (ampIc * ampmax[5] / 100 < thrCurrent) ? 0 : (angIc - index * phases[0][0]) % 360;
			// Wraps angles into 0..360 when the 0-360 view is chosen, otherwise into ±180.
			if (rbAngleU.Checked)
			{
				if (angUa < 0) angUa += 360;
				if (angUb < 0) angUb += 360;
				if (angUc < 0) angUc += 360;
				if (angIa < 0) angIa += 360;
				if (angIb < 0) angIb += 360;
				if (angIc < 0) angIc += 360;
			}
			else
			{
				if (angUa > 180) angUa -= 360;
				if (angUa < -180) angUa += 360;
				if (angUb > 180) angUb -= 360;
				if (angUb < -180) angUb += 360;
				if (angUc > 180) angUc -= 360;
				if (angUc < -180) angUc += 360;
				if (angIa > 180) angIa -= 360;
				if (angIa < -180) angIa += 360;
				if (angIb > 180) angIb -= 360;
				if (angIb < -180) angIb += 360;
				if (angIc > 180) angIc -= 360;
				if (angIc < -180) angIc += 360;
			}

			var sb = new StringBuilder();
			sb.Append(string.Format("{0} {1}{2} \r\n", Locale.Harmonics.Harmonic, Locale.Harmonics.Number, point));
			sb.Append(string.Format("Ua: {0,6:0.000}% {1,8:0.00°}  Ia: {2,6:0.000}% {3,8:0.00°} \r\n", ampUa, angUa, ampIa, angIa));
			sb.Append(string.Format("Ub: {0,6:0.000}% {1,8:0.00°}  Ib: {2,6:0.000}% {3,8:0.00°} \r\n", ampUb, angUb, ampIb, angIb));
			sb.Append(string.Format("Uc: {0,6:0.000}% {1,8:0.00°}  Ic: {2,6:0.000}% {3,8:0.00°} \r\n", ampUc, angUc, ampIc, angIc));
			ToolTipText = sb.ToString();
		}

		public void DrawHarmonics()
		{
			// A negative elapsed time (the clock moved back) resets the timer so the limit cannot
			// lock redraws out.
			if (DateTime.Now.Subtract(graphUpdate).TotalMilliseconds < 0) graphUpdate = DateTime.Now;
			// Within 50 ms of the last redraw only the scroll animations advance; handlers that
			// must redraw backdate graphUpdate by one second.
			if (DateTime.Now.Subtract(graphUpdate).TotalMilliseconds < 50)
			{
				AnimationCheck();
				return;
			}

			graphUpdate = DateTime.Now;

			int shift = 0;
			// Current view reads channels 3-5 instead of 0-2.
			if (rbCurrent.Checked) shift = 3;
			// With interharmonics the axis steps by 0.5 and its ends move inward so the 0.5 bar is
			// visible.
			if (showIntergarmonics)
			{
				glChart1.Axes.Bottom.LabelsFormat = "0.#";
				glChart1.Axes.Bottom.Minimum = 0.1;
				glChart1.Axes.Bottom.Maximum = 50.4;
				glChart1.Axes.Bottom.Increment = 0.5;
			}
			else
			{
				glChart1.Axes.Bottom.LabelsFormat = "0";
				glChart1.Axes.Bottom.Minimum = 0.5;
				glChart1.Axes.Bottom.Maximum = 50.5;
				glChart1.Axes.Bottom.Increment = 1;
			}

			for (int k = 0; k < glBars.Length; k++)
			{
				if (!glBars[k].Visible) continue;
				if (rbCurrent.Checked)
				{
					glBars[k].Title = titlesI[k];
				}
				else
				{
					// In triangle connection, voltage bars are titled with line-to-line names.
					glBars[k].Title = Device.info.triangle ? titlesL[k] : titlesU[k];
				}

				float[] harmonics, interharmonics;
				if (rbAmplitude.Checked)
				{
					harmonics = amplitudes[shift + k];
					interharmonics = iamplitudes[shift + k];
				}
				else
				{
					harmonics = phases[shift + k];
					interharmonics = iphases[shift + k];
				}
				// ptndx packs bars in x order: with interharmonics, each order writes i+0.5 and
				// then i+1, giving 100 bars; otherwise 50.
				int ptndx = 0;
				for (int i = 0; i < 50; i++)
				{
					float ph0 = harmonics[i];
					float ph1 = interharmonics[i];
					if (rbPhase.Checked)
					{
						// The same fundamental shift as in the tooltip, but phases are zeroed when
						// the amplitude percentage is below logMin, not the absolute thresholds.
						ph0 = (ph0 - i * phases[0][0]) % 360;
						ph1 = (ph1 - i * phases[0][0]) % 360;

						if (amplitudes[shift + k][i] < cfg.harmonicBars.logMin)
						{
							ph0 = 0;
						}
						if (iamplitudes[shift + k][i] < cfg.harmonicBars.logMin)
						{
							ph1 = 0;
						}

						if (rbAngleU.Checked)
						{
							if (ph0 < 0) ph0 += 360;
							if (ph1 < 0) ph1 += 360;
						}
						else
						{
							if (ph0 > 180) ph0 -= 360;
							if (ph0 < -180) ph0 += 360;
							if (ph1 > 180) ph1 -= 360;
							if (ph1 < -180) ph1 += 360;
						}
					}

					if (showIntergarmonics)
					{
						glBars[k].PointsY[ptndx] = ph1;
						glBars[k].PointsX[ptndx] = i + 0.5;
						glBarsHighlight[k].PointsX[ptndx] = i + 0.5;
						ptndx++;
					}

					glBars[k].PointsY[ptndx] = ph0;
					glBars[k].PointsX[ptndx] = i + 1;
					glBarsHighlight[k].PointsX[ptndx] = i + 1;
					ptndx++;
				}

				glBars[k].Count = ptndx;
				glBarsHighlight[k].Count = ptndx;
			}

			// i starts at 1, so the fundamental never warns and entry 0 of the band stays 0.
			for (int i = 1; i < 50; i++)
			{
				bool warn = false;
				if (maxHarmonics != null)
				{
					float max = (float)maxHarmonics[i];
					for (int k = 0; k < 3; k++)
					{
						// Compares voltage channels 0-2 against the table, counting only visible
						// phases; a phase over its limit raises that order's band to 100.
						if (glBars[k].Visible && amplitudes[k][i] > max) warn = true;
					}
				}

				if (warn)
				{
					glBarWarning.PointsY[i] = 100;
				}
				else
				{
					glBarWarning.PointsY[i] = 0;
				}
			}

			// Rebuilds the hover highlight and tooltip from the new data.
			if (lastPoint > 0) Drawhighlighting(lastPoint);
			glChart1.Invalidate();
		}

		private void GLChart_DrawToolTip(object sender, EventArgs e)
		{
			if (!ToolTipVisible) return;
			// The measured size is saved for GLChart1_MouseMove, which uses it to keep the next
			// tooltip inside the chart.
			Rectangle textRect = glChart1.GLMeasureString(highlightFont, ToolTipText);
			int rectX = ToolTipLeft, rectY = ToolTipTop;
			int rectW = textRect.Width + 15, rectH = textRect.Height;
			ToolTipWidth = rectW;
			ToolTipHeight = rectH;
			glChart1.GLBlurRectangle(rectX, rectY, rectW, rectH);
			float[] borderColor = GLChart.GLChart.GLColor(Color.White);
			int index = 0;
			// Four 2-pixel white strips form the border and are drawn together by
			// RenderColorTrinagles.
			glChart1.AddCRect(rectX, rectY, rectW, 2, borderColor, ref index);
			glChart1.AddCRect(rectX + rectW - 2, rectY, 2, rectH, borderColor, ref index);
			glChart1.AddCRect(rectX, rectY + rectH - 2, rectW, 2, borderColor, ref index);
			glChart1.AddCRect(rectX, rectY, 2, rectH, borderColor, ref index);
			glChart1.RenderColorTrinagles(index / 6, glChart1.ColorShader);
			rectX += 9; rectY += 6;
			glChart1.FontVIndex = 0;
			// Four copies offset by one pixel, drawn in translucent black, give the white text a
			// dark outline.
			glChart1.GLDrawStringStep(highlightFont, rectX - 1, rectY - 1, ToolTipText);
			glChart1.GLDrawStringStep(highlightFont, rectX + 1, rectY + 1, ToolTipText);
			glChart1.GLDrawStringStep(highlightFont, rectX - 1, rectY + 1, ToolTipText);
			glChart1.GLDrawStringStep(highlightFont, rectX + 1, rectY - 1, ToolTipText);
			glChart1.GLDrawStringFinish(highlightFont, Color.FromArgb(128, 0, 0, 0));
			glChart1.GLDrawString(highlightFont, Color.White, rectX, rectY, ToolTipText);
		}

		private void GLChart1_MouseLeave(object sender, EventArgs e)
		{
			for (int k = 0; k < 3; k++) glBarsHighlight[k].Visible = false;
			lastPoint = -1;
			ToolTipVisible = false;
			// Backdated like a hover, so the 50 ms throttle does not keep the cleared tooltip on
			// screen.
			graphUpdate = DateTime.Now.Subtract(new TimeSpan(0, 0, 1));
			DrawHarmonics();
		}

		private void GLChart1_MouseMove(object sender, MouseEventArgs e)
		{
			float value;
			// Snaps to the nearest half-order when interharmonics are shown (7.3 → round(14.6)/2 =
			// 7.5), otherwise to the nearest integer.
			if (showIntergarmonics)
				value = (float)(Math.Round(glChart1.Axes.Bottom.ScreenToValue(e.X) * 2) / 2);
			else
				value = (float)Math.Round(glChart1.Axes.Bottom.ScreenToValue(e.X));
			// Outside the range of the bars, the hover state is cleared the same way as in
			// GLChart1_MouseLeave.
			if (value < 0.4 || value > 50.1)
			{
				for (int k = 0; k < 3; k++) glBarsHighlight[k].Visible = false;
				lastPoint = -1;
				ToolTipVisible = false;
				graphUpdate = DateTime.Now.Subtract(new TimeSpan(0, 0, 1));
				DrawHarmonics();
				return;
			}

			// Setup tool tip rectangle
			var toolTipRect = new RectangleF(e.X, e.Y, 0.01f, 0.01f);
			// The tooltip is hidden while the cursor is over the legend.
			ToolTipVisible = !glChart1.Legend.rect.IntersectsWith(toolTipRect);
			// Flips the tooltip left or above the cursor when the last measured size would run
			// past the right or bottom edge.
			if (e.X + ToolTipWidth > glChart1.Width) ToolTipLeft = e.X - ToolTipWidth + 10; else ToolTipLeft = e.X;
			if (e.Y + 20 + ToolTipHeight > glChart1.Height) ToolTipTop = e.Y - ToolTipHeight - 5; else ToolTipTop = e.Y + 20;

			lastPoint = value;
			graphUpdate = DateTime.Now.Subtract(new TimeSpan(0, 0, 1));
			DrawHarmonics();

		}

		private void GLChart1_MouseClick(object sender, MouseEventArgs e)
		{
			// A right click toggles the settings panel unless a wheel turn cancelled it; both
			// flags are reset on every click.
			if (e.Button == MouseButtons.Right && !glChartCancelRigthClick)
			{
				panelCfg.Visible = !panelCfg.Visible;
				Refresh();
			}
			Padding = panelCfg.Visible ? new Padding(0, 5, 0, 0) : new Padding(0);
			glChartCancelRigthClick = false;
			glChartMouseRighthDown = false;
		}

		private void GLChart1_ClickLegend(object sender, MouseEventArgs e)
		{
			// Reads the bar visibility that the legend click set and saves it to the settings.
			cfg.harmonicBars.showPhaseA = glBars[0].Visible;
			cfg.harmonicBars.showPhaseB = glBars[1].Visible;
			cfg.harmonicBars.showPhaseC = glBars[2].Visible;
		}

		private void CBLlogarithmic_CheckedChanged(object sender, EventArgs e)
		{
			if (cblogarithmic.Checked)
			{
				// A logarithmic axis starts at the saved logMin instead of 0.
				glChart1.Axes.Left.Logarithmic = true;
				glChart1.Axes.Left.Minimum = cfg.harmonicBars.logMin;
				glChart1.Axes.Left.MinorTickCount = 8;
			}
			else
			{
				glChart1.Axes.Left.Logarithmic = false;
				glChart1.Axes.Left.Minimum = 0;
				glChart1.Axes.Left.MinorTickCount = 0;
			}

			cfg.harmonicBars.logarithmic = cblogarithmic.Checked;
			DrawHarmonics();
		}

		private void RBPhase_CheckedChanged(object sender, EventArgs e)
		{
			// The angle view turns off the log scale and the limit series; going back restores
			// 0..100 and lets the current and log handlers decide the limit visibility and the
			// axis.
			cfg.harmonicBars.showAngles = rbPhase.Checked;
			if (rbPhase.Checked)
			{
				cblogarithmic.Enabled = false;
				glChart1.Axes.Left.Logarithmic = false;
				glChart1.Axes.Left.Minimum = 0;
				glChart1.Axes.Left.MinorTickCount = 0;
				glLineUMax.Visible = false;
				glBarWarning.Visible = false;
				RBAngleU_CheckedChanged(sender, e);
			}
			else
			{
				cblogarithmic.Enabled = true;
				glChart1.Axes.Left.Maximum = 100;
				glChart1.Axes.Left.Minimum = 0;
				RBCurrent_CheckedChanged(sender, e);
				CBLlogarithmic_CheckedChanged(sender, e);
			}
		}

		private void RBCurrent_CheckedChanged(object sender, EventArgs e)
		{
			// Limit line and warning band are shown only for voltage amplitudes.
			if (rbCurrent.Checked)
			{
				glLineUMax.Visible = false;
				glBarWarning.Visible = false;
			}
			else
			{
				glLineUMax.Visible = rbAmplitude.Checked;
				glBarWarning.Visible = rbAmplitude.Checked;
			}
			cfg.harmonicBars.showCurrent = rbCurrent.Checked;
			DrawHarmonics();
		}

		private void CBVoltageRange_SelectedIndexChanged(object sender, EventArgs e)
		{
			cfg.harmonicBars.voltageRange = cbVoltageRange.Text;
			// Entries 1-4 choose a limit table; "---" or no selection gives null, which hides the
			// line and stops warnings in DrawHarmonics.
			switch (cbVoltageRange.SelectedIndex)
			{
				case 1: maxHarmonics = maxHarmonics0_4; break;
				case 2: maxHarmonics = maxHarmonics6; break;
				case 3: maxHarmonics = maxHarmonics35; break;
				case 4: maxHarmonics = maxHarmonics110; break;
				default: maxHarmonics = null; break;
			}

			if (maxHarmonics == null)
				glLineUMax.Count = 0;
			else
			{
				glLineUMax.Count = 51;
				glLineUMax.PointsY = maxHarmonics;
			}

			DrawHarmonics();
		}

		private void RBAngleU_CheckedChanged(object sender, EventArgs e)
		{
			// The axis range follows the angle format only in the phase view; the amplitude view
			// keeps its own range.
			if (!rbAmplitude.Checked)
			{
				if (rbAngleU.Checked)
				{
					glChart1.Axes.Left.Maximum = 360;
					glChart1.Axes.Left.Minimum = 0;
				}
				else
				{
					glChart1.Axes.Left.Maximum = 180;
					glChart1.Axes.Left.Minimum = -180;
				}
			}
			if (!rbAmplitude.Checked)
			{
				if (rbAngleU.Checked)
				{
					glChart1.Axes.Left.Maximum = 360;
					glChart1.Axes.Left.Minimum = 0;
				}
				else
				{
					glChart1.Axes.Left.Maximum = 180;
					glChart1.Axes.Left.Minimum = -180;
				}
			}
			glChart1.Invalidate();
		}

		private void CBLogMin_SelectedIndexChanged(object sender, EventArgs e)
		{
			string NumberDecimalSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			// Both '.' and ',' become the culture's decimal separator before parsing, so "0.01"
			// parses the same in every culture.
			string val = cbLogMin.Text.Replace(".", NumberDecimalSeparator).Replace(",", NumberDecimalSeparator); 
			cfg.harmonicBars.logMin = double.Parse(val);
			// The angle view keeps its own axis range.
			if (cblogarithmic.Checked && !rbPhase.Checked)
			{
				glChart1.Axes.Left.Minimum = double.Parse(val);
			}
		}

		/// <summary>
		/// Settings persisted through Config; the constructor applies each field to its control
		/// except showAverage.
		/// </summary>
		public class Cfg
		{
			public bool logarithmic;
			public bool showCurrent;
			public bool showAngles;
			public bool showAverage;
			public bool showPhaseA;
			public bool showPhaseB;
			public bool showPhaseC;
			public string voltageRange;
			public double logMin;

			public Cfg()
			{
				showPhaseA = true;
				showPhaseB = true;
				showPhaseC = true;
				// 0.01 matches the "0.01" entry of cbLogMin.
				logMin = 0.01;
			}
		}
	}
}
