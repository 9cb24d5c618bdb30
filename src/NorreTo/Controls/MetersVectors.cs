/*
 * Draws a phasor diagram of three-phase voltages and currents on a picture box, with a hidden
 * checkbox panel that picks which vectors appear and whether they keep their measured angles or
 * are turned so the first vector points up. Draw reads magnitudes and angles from MetersID into
 * UIvectors and invalidates the picture box only when a vector changed. The Paint handler then
 * stores a buffered Graphics in a field, sizes the diagram, draws the grid and picks the star or
 * triangle layout from Device.info.triangle. The helpers share that Graphics, one pen and one
 * brush whose settings each step overwrites, so they only work inside a paint pass and in this
 * order.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vector = System.Windows.Vector;

namespace NorreTo.Controls {
  public class MetersVectors : UserControl {
    // draw
    private Graphics graphics;
    /// <summary>
    /// Recomputed at the start of every paint by DrawVectorsPaint; cx, cy is the diagram centre in
    /// pixels and radius is the outer grid circle.
    /// </summary>
    private int width;
    private int height;
    private int cx;
    private int cy;
    private int radius;
    readonly SolidBrush brush = new SolidBrush(Color.Black);
    readonly Pen pen = new Pen(Color.FromArgb(60, 60, 60));
    readonly Font font = new Font("Tahoma", 10);
    /// <summary>
    /// Indexed by phase; the drawing loops read only the first three entries.
    /// </summary>
    readonly Color[] vcolors = { Color.Yellow, Color.Green, Color.Red, Color.Yellow, Color.Green, Color.Red };

    // vectors
    public Vector[] UIvectors = new Vector[6];
    /// <summary>
    /// Copy of UIvectors from the last repaint request, which Draw compares against to skip
    /// repaints when nothing changed. UIvectors holds phase voltages a, b, c at 0 to 2 and currents
    /// at 3 to 5.
    /// </summary>
    private Vector[] UILastVectors = new Vector[6];

    //form
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.CheckBox cbShowUL;
    private System.Windows.Forms.CheckBox cbShowU;
    private System.Windows.Forms.CheckBox cbShowI;
    private System.Windows.Forms.CheckBox cbRotateVectors;
    private System.Windows.Forms.CheckBox cbShowU0;
    private System.Windows.Forms.CheckBox cbShowI0;
    private System.ComponentModel.IContainer components;

    public MetersVectors() {
      InitializeComponent();
      cbRotateVectors.Text = Locale.Graphs.CbRotateVectors;
      cbShowUL.Text = Locale.Graphs.CbShowVectorsUL;
      cbShowU.Text = Locale.Graphs.CbShowVectorsU;
      cbShowI.Text = Locale.Graphs.CbShowVectorsI;
      cbShowI0.Text = Locale.Graphs.CbShowVectorsI0;
      cbShowU0.Text = Locale.Graphs.CbShowVectorsU0;

      // double bufering
      SetStyle(ControlStyles.ContainerControl, false);
      SetStyle(ControlStyles.UserPaint, true);
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

      // A missing vectors section is replaced by defaults before the checkboxes read it, so the
      // handler below can write to it without a null check.
      Config.cfg.vectors = Config.cfg.vectors ?? new Cfg();
      cbRotateVectors.Checked = Config.cfg.vectors.rotateVectors;
      cbShowI.Checked = Config.cfg.vectors.showI;
      cbShowU.Checked = Config.cfg.vectors.showU;
      cbShowUL.Checked = Config.cfg.vectors.showUL;
      cbShowI0.Checked = Config.cfg.vectors.showI0;
      cbShowU0.Checked = Config.cfg.vectors.showU0;
      // These are hooked after loading, so setting Checked above does not fire them.
      cbRotateVectors.CheckedChanged += Cb_CheckedChanged;
      cbShowI.CheckedChanged += Cb_CheckedChanged;
      cbShowU.CheckedChanged += Cb_CheckedChanged;
      cbShowUL.CheckedChanged += Cb_CheckedChanged;
      cbShowI0.CheckedChanged += Cb_CheckedChanged;
      cbShowU0.CheckedChanged += Cb_CheckedChanged;
    }
    /// <summary>
    /// Shared by all six checkboxes, so it writes every box back rather than only the sender.
    /// Resetting UILastVectors to zero vectors makes Draw treat any nonzero vector as changed, so
    /// the new settings get repainted.
    /// </summary>
    private void Cb_CheckedChanged(object sender, EventArgs e) {
      Config.cfg.vectors.rotateVectors = cbRotateVectors.Checked;
      Config.cfg.vectors.showI = cbShowI.Checked;
      Config.cfg.vectors.showU = cbShowU.Checked;
      Config.cfg.vectors.showUL = cbShowUL.Checked;
      Config.cfg.vectors.showI0 = cbShowI0.Checked;
      Config.cfg.vectors.showU0 = cbShowU0.Checked;
      UILastVectors = new Vector[6];
      Draw();
    }
    /// <summary>
    /// Scales the first three entries in place by one common factor so the longest becomes length
    /// pixels, keeping ratios and angles. For example, lengths 230, 220 and 115 with length 100
    /// give factor 100/230, so 100, about 95.7 and 50. Entries past index 2 are ignored.
    /// </summary>
    private void VectorsNormalize(Vector[] vectors, double length) {
      //find longest
      double max = vectors[0].Length;
      double len = vectors[1].Length;
      if (len > max) max = len;
      len = vectors[2].Length;
      if (len > max) max = len;
      //normalize length
      double multiplier = (length) / max;
      for (var i = 0; i < 3; i++) {
        vectors[i] = Vector.Multiply(multiplier, vectors[i]);
      }
    }
    /// <summary>
    /// Rotates counterclockwise in y-up coordinates. Meter vectors start as (0, magnitude), so 90
    /// degrees turns (0, 10) into (-10, 0), pointing left on screen; the grid labels count the same
    /// way.
    /// </summary>
    public Vector VectorRotate(Vector v, double degrees) {
      double radians = degrees / 180 * Math.PI;
      double cos = Math.Cos(radians);
      double sin = Math.Sin(radians);
      return new Vector(v.X * cos - v.Y * sin, v.X * sin + v.Y * cos);
    }
    /// <summary>
    /// Draws v starting at offset start from the centre. Y values are subtracted because screen y
    /// grows downward while the vectors are y-up.
    /// </summary>
    private void VectorDraw(Vector v, Vector start, Color color) {
      pen.Color = color;
      float sx = cx + (float)start.X;
      float sy = cy - (float)start.Y;
      float ex = sx + (float)v.X;
      float ey = sy - (float)v.Y;
      graphics.DrawLine(pen, sx, sy, ex, ey);
    }
    /// <summary>
    /// Clears the box to black, then draws the dashed grid: 12 spokes 30° apart, labels 40 px
    /// outside the outer circle, the outer circle and one inner circle. It leaves the pen dashed,
    /// so DrawVectorsPaint has to reset it.
    /// </summary>
    private void DrawGrid() {
      brush.Color = Color.FromArgb(0, 0, 0);
      graphics.FillRectangle(brush, 0, 0, width - 1, height - 1);
      pen.Color = Color.FromArgb(60, 60, 60);
      pen.EndCap = System.Drawing.Drawing2D.LineCap.NoAnchor;
      pen.Width = 1.5f;
      pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
      pen.DashPattern = new float[] { 6, 2 };
      brush.Color = Color.FromArgb(60, 60, 60);
      for (int i = 0; i < 12; i++) {
        // i steps π/6, 30° per spoke, matching the 30 * i label. Sin goes to x and cos to y, so 0°
        // points straight up.
        float y = (float)(radius * Math.Sin(Math.PI / 6 * i));
        float x = (float)(radius * Math.Cos(Math.PI / 6 * i));
        graphics.DrawLine(pen, cx, cy, cx + y, cy - x);
        y = (float)((radius + 40) * Math.Sin(Math.PI / 6 * i));
        x = (float)((radius + 40) * Math.Cos(Math.PI / 6 * i));
        // At i == 0 y is 0, so this moves the 0° label from cx - 15 to cx - 5.
        if (i == 0) y -= 10;
        graphics.DrawString((30 * i).ToString() + "°", font, brush, cx - y - 15, cy - x - 5);
      }
      graphics.DrawEllipse(pen, cx - radius, cy - radius, radius * 2, radius * 2);
      // The inner circle is 0.6 of the radius when all three phase voltages read zero but the line
      // voltages do not, matching the corner scale in DrawVectorsTriangle. Otherwise it is 0.7,
      // matching the current scale in DrawVectorsStar.
      if (MetersID.Meter(MetersID.ID.U1a) + MetersID.Meter(MetersID.ID.U1b) + MetersID.Meter(MetersID.ID.U1c) == 0 && MetersID.Meter(MetersID.ID.U1ab) + MetersID.Meter(MetersID.ID.U1bc) + MetersID.Meter(MetersID.ID.U1ca) != 0)
        graphics.DrawEllipse(pen, cx - radius * 0.6f, cy - radius * 0.6f, (radius * 0.6f) * 2, (radius * 0.6f) * 2);
      else
        graphics.DrawEllipse(pen, cx - radius * 0.7f, cy - radius * 0.7f, (radius * 0.7f) * 2, (radius * 0.7f) * 2);
      brush.Color = Color.Black;
      graphics.FillEllipse(brush, cx - 2, cy - 2, 4, 4);
    }
    /// <summary>
    /// Star layout: phase voltages and currents start at the centre, line voltages run between
    /// voltage tips, and U0 and I0 are the averages. It works on local copies, so UIvectors keep
    /// their raw values for the change check in Draw.
    /// </summary>
    private void DrawVectorsStar() {
      Vector centerUI = new Vector(0, 0);
      Vector vu1 = new Vector(0, 1);
      Vector[] vectorsU = { UIvectors[0], UIvectors[1], UIvectors[2] };
      Vector[] vectorsI = { UIvectors[3], UIvectors[4], UIvectors[5] };
      //orient
      if (!Config.cfg.vectors.rotateVectors) {
        // Angle from straight up to Ua via atan2(cross, dot), in degrees. For Ua = (-10, 0), cross
        // = 10 and dot = 0, so the angle is 90, and rotating by -90 gives (0, 10). Currents turn
        // by the same angle, so their phase relative to Ua is kept.
        double angle = Math.Atan2(Vector.CrossProduct(vu1, vectorsU[0]), vu1 * vectorsU[0]) * 180 / Math.PI;
        for (int i = 0; i < 3; i++) {
          vectorsU[i] = VectorRotate(vectorsU[i], -angle);
          vectorsI[i] = VectorRotate(vectorsI[i], -angle);
        }
      }
      //Normalize
      VectorsNormalize(vectorsU, radius);
      // Voltages and currents are scaled separately: voltages so the longest reaches the outer
      // circle, currents to 0.7 of it. Lengths are therefore only comparable within each set.
      VectorsNormalize(vectorsI, radius * 0.7);

      for (int i = 0; i < 3; i++) {
        // Each line voltage is the difference of two phase tips, drawn from the tip of phase i+1
        // to the tip of phase i; (i + 1) % 3 wraps c back to a. Sides under 4 px are skipped.
        Vector v = Vector.Subtract(vectorsU[i], vectorsU[(i + 1) % 3]);
        if (v.Length > 4 && Config.cfg.vectors.showUL)
          VectorDraw(v, vectorsU[(i + 1) % 3], Color.FromArgb(100, 100, 100));
      }
      //draw
      string[] namesU = { "Ua", "Ub", "Uc" };
      string[] namesI = { "Ia", "Ib", "Ic" };
      brush.Color = Color.Black;
      for (int i = 0; i < 3; i++) {
        double len = vectorsU[i].Length;
        // Vectors shorter than 4 px are left out. The label sits 15 px past the tip: with len 100
        // the vector is scaled by 1.15, and the -10 and -5 offsets roughly centre the text on that
        // point.
        if (len >= 4 && Config.cfg.vectors.showU) {
          VectorDraw(vectorsU[i], centerUI, vcolors[i]);
          Vector r = Vector.Multiply(((len + 15) / len), vectorsU[i]);
          brush.Color = vcolors[i];
          graphics.DrawString(namesU[i], font, brush, cx + (float)r.X - 10, cy - (float)r.Y - 5);
        }
        len = vectorsI[i].Length;
        if (len >= 4 && Config.cfg.vectors.showI) {
          VectorDraw(vectorsI[i], centerUI, vcolors[i]);
          Vector r = Vector.Multiply(((len + 15) / len), vectorsI[i]);
          brush.Color = vcolors[i];
          graphics.DrawString(namesI[i], font, brush, cx + (float)r.X - 10, cy - (float)r.Y - 5);
        }
      }

      // These are averages of the already scaled vectors, so they share their set's pixel scale; a
      // balanced set sums to about zero and falls below the 4 px threshold.
      var vu0 = (vectorsU[0] + vectorsU[1] + vectorsU[2]) / 3;
      var vi0 = (vectorsI[0] + vectorsI[1] + vectorsI[2]) / 3;

      //draw zero vec
      {
        var len = vu0.Length;
        if (Config.cfg.vectors.showU0 && len > 4) {
          VectorDraw(vu0, centerUI, Color.FromArgb(100, 100, 100));
          Vector r = Vector.Multiply(((len + 15) / len), vu0);
          brush.Color = Color.FromArgb(100, 100, 100);
          graphics.DrawString("U0", font, brush, cx + (float)r.X - 10, cy - (float)r.Y - 5);
        }
      }
      {
        var len = vi0.Length;
        if (Config.cfg.vectors.showI0 && len > 4) {
          VectorDraw(vi0, centerUI, Color.FromArgb(100, 100, 100));
          Vector r = Vector.Multiply(((len + 15) / len), vi0);
          brush.Color = Color.FromArgb(100, 100, 100);
          graphics.DrawString("I0", font, brush, cx + (float)r.X - 10, cy - (float)r.Y - 5);
        }
      }
      //draw center point
      brush.Color = Color.Black;
      graphics.FillEllipse(brush, cx - 2, cy - 2, 4, 4);
    }
    /// <summary>
    /// Triangle layout: line voltages from the U1ab, U1bc and U1ca meters are chained head to tail,
    /// and the currents from UIvectors[3..5], held in vectorsU, hang from the triangle's corners.
    /// </summary>
    private void DrawVectorsTriangle() {
      Vector v0 = new Vector(0, 1);
      Vector[] vectorsU = { UIvectors[3], UIvectors[4], UIvectors[5] };
      Vector[] vectorsCircle = new Vector[3];
      Vector[] delta = {
        VectorRotate(new Vector(0,MetersID.Meter(MetersID.ID.U1ab)),MetersID.Meter(MetersID.ID.φU1a)),
        VectorRotate(new Vector(0,MetersID.Meter(MetersID.ID.U1bc)),MetersID.Meter(MetersID.ID.φU1b)),
        VectorRotate(new Vector(0,MetersID.Meter(MetersID.ID.U1ca)),MetersID.Meter(MetersID.ID.φU1c)),
      };
      // With the sides chained, the corners sit at 0, d0 and d0 + d1. Each vectorsCircle entry
      // runs from one corner to the midpoint of the opposite side, given the sides close: entry 0
      // is d0 + d1/2, entry 1 is d0 + d1 + d2/2 minus d0, and entry 2 is d0/2 minus (d0 + d1).
      // Seen from the centre, their tips become the on-screen corners.
      double sx = 0, sy = 0, ex, ey;
      ex = delta[0].X + delta[1].X / 2;
      ey = delta[0].Y + delta[1].Y / 2;
      vectorsCircle[0] = new Vector(ex - sx, ey - sy);
      sx = delta[0].X;
      sy = delta[0].Y;
      ex = delta[0].X + delta[1].X + delta[2].X / 2;
      ey = delta[0].Y + delta[1].Y + delta[2].Y / 2;
      vectorsCircle[1] = new Vector(ex - sx, ey - sy);
      sx = delta[0].X + delta[1].X;
      sy = delta[0].Y + delta[1].Y;
      ex = (0 + delta[0].X / 2);
      ey = (0 + delta[0].Y / 2);
      vectorsCircle[2] = new Vector(ex - sx, ey - sy);

      //rotate orientation
      if (!Config.cfg.vectors.rotateVectors) {
        // Same up-alignment as in DrawVectorsStar, keyed on the first corner vector, with the
        // currents turning along with it.
        var angle = Math.Atan2(Vector.CrossProduct(v0, vectorsCircle[0]), v0 * vectorsCircle[0]) * 180 / Math.PI;
        for (var i = 0; i < 3; i++) {
          vectorsCircle[i] = Vector.Multiply(vectorsCircle[i], 2.0 / 3.0);
          vectorsCircle[i] = VectorRotate(vectorsCircle[i], -angle);
          vectorsU[i] = VectorRotate(vectorsU[i], -angle);
        }
      }
      //Normalize
      VectorsNormalize(vectorsCircle, radius * 0.6);
      // Corners reach 0.6 of the radius and currents 0.4, each set scaled on its own.
      VectorsNormalize(vectorsU, radius * 0.4);

      //draw
      string[] namesU = { "Uab", "Ubc", "Uca" };
      string[] namesI = { "Ia", "Ib", "Ic" };
      brush.Color = Color.Black;
      for (int i = 0; i < 3; i++) {
        // delta is reused for the on-screen sides: corner i minus corner i+1, drawn from corner
        // i+1. The side label goes 15 px past corner i, with coordinates cut to whole pixels.
        delta[i] = Vector.Subtract(vectorsCircle[i], vectorsCircle[(i + 1) % 3]);
        if (delta[i].Length >= 4 && Config.cfg.vectors.showUL) {
          var len = vectorsCircle[i].Length;
          VectorDraw(delta[i], vectorsCircle[(i + 1) % 3], vcolors[i]);
          Vector r = Vector.Multiply(((len + 15) / len), vectorsCircle[i]);
          brush.Color = vcolors[i];
          graphics.DrawString(namesU[i], font, brush, (float)(cx + (int)r.X - 10), (float)(cy - (int)r.Y - 5));
        }
        var len2 = vectorsU[i].Length;
        // Each current starts at the same corner as side i, and its label point is shifted by that
        // corner too.
        if (len2 >= 4 && Config.cfg.vectors.showI) {
          VectorDraw(vectorsU[i], vectorsCircle[(i + 1) % 3], vcolors[i]);
          len2 = vectorsU[i].Length;
          Vector r = Vector.Multiply(((len2 + 15) / len2), vectorsU[i]);
          r = Vector.Add(r, vectorsCircle[(i + 1) % 3]);
          brush.Color = vcolors[i];
          graphics.DrawString(namesI[i], font, brush, (float)(cx + (int)r.X - 10), (float)(cy - (int)r.Y - 5));
        }
      }
    }
    /// <summary>
    /// Sets the paint geometry and draws one frame. The radius leaves a 55 px margin for labels
    /// placed up to 40 px beyond the circle: a 685 by 544 box gives centre (342, 272) and radius
    /// 217. A zero width or a height under 100 returns before anything is drawn.
    /// </summary>
    private void DrawVectorsPaint() {
      width = pictureBox1.Width;
      height = pictureBox1.Height;
      cx = width / 2;
      cy = height / 2;
      radius = ((width < height ? width : height) / 2) - 55;
      if (width == 0 || height < 100) return;
      DrawGrid();
      // DrawGrid left the pen dashed; the vectors use a solid 2 px line with an arrow head.
      pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
      using (var cap = new System.Drawing.Drawing2D.AdjustableArrowCap(3, 5f)) pen.CustomEndCap = cap;
      pen.Width = 2.0f;
      if (Device.info.triangle)
        DrawVectorsTriangle();
      else
        DrawVectorsStar();
      // When meter Un exceeds Up by more than 1, a red localized warning is written in the
      // top-left corner.
      if (MetersID.Meter(MetersID.ID.Un) - MetersID.Meter(MetersID.ID.Up) > 1) {
        brush.Color = Color.Red;
        graphics.DrawString(Locale.Graphs.VoltagePhasingErr, font, brush, 10, 5);
      }
      brush.Color = Color.Red;
    }
    /// <summary>
    /// Draws into an off-screen buffer and copies it to the screen in one step. The buffer's
    /// Graphics goes into the shared field for the helpers and is valid only until the using block
    /// ends.
    /// </summary>
    private void PictureBox1_Paint(object sender, PaintEventArgs e) {
      using (var bufferGraphics = BufferedGraphicsManager.Current.Allocate(e.Graphics, e.ClipRectangle)) {
        bufferGraphics.Graphics.SetClip(pictureBox1.ClientRectangle);
        graphics = bufferGraphics.Graphics;
        graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
        DrawVectorsPaint();
        bufferGraphics.Render();
      }
    }
    /// <summary>
    /// Draw only invalidates when readings change, so a resize has to request the repaint itself to
    /// refit the diagram.
    /// </summary>
    private void PictureBox1_SizeChanged(object sender, EventArgs e) {
      pictureBox1.Invalidate();
    }
    /// <summary>
    /// Each reading becomes (0, magnitude) rotated by its angle in degrees, so a 0° phase points
    /// straight up.
    /// </summary>
    private void UpdateVectors() {
      UIvectors[0] = VectorRotate(new Vector(0, MetersID.Meter(MetersID.ID.U1a)), MetersID.Meter(MetersID.ID.φU1a));
      UIvectors[1] = VectorRotate(new Vector(0, MetersID.Meter(MetersID.ID.U1b)), MetersID.Meter(MetersID.ID.φU1b));
      UIvectors[2] = VectorRotate(new Vector(0, MetersID.Meter(MetersID.ID.U1c)), MetersID.Meter(MetersID.ID.φU1c));
      UIvectors[3] = VectorRotate(new Vector(0, MetersID.Meter(MetersID.ID.I1a)), MetersID.Meter(MetersID.ID.φI1a));
      UIvectors[4] = VectorRotate(new Vector(0, MetersID.Meter(MetersID.ID.I1b)), MetersID.Meter(MetersID.ID.φI1b));
      UIvectors[5] = VectorRotate(new Vector(0, MetersID.Meter(MetersID.ID.I1c)), MetersID.Meter(MetersID.ID.φI1c));
    }
    /// <summary>
    /// Reads the meters and invalidates when at least one of the six vectors differs from the last
    /// stored set, then stores all six. Identical readings cause no repaint.
    /// </summary>
    public void Draw() {
      UpdateVectors();
      for (var i = 0; i < UIvectors.Length; i++) {
        if (UIvectors[i] != UILastVectors[i]) {
          UIvectors.CopyTo(UILastVectors, 0);
          pictureBox1.Invalidate();
          break;
        }
      }
    }

    /// <summary>
    /// A right click toggles the options panel, which starts hidden.
    /// </summary>
    private void PictureBox1_MouseClick(object sender, MouseEventArgs e) {
      if (e.Button == MouseButtons.Right)
        panel1.Visible = !panel1.Visible;
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The options panel docks at the top and starts hidden, and the picture box fills the rest.
    /// The constructor overwrites the Checked values set here with values from Config.
    /// </summary>
    private void InitializeComponent() {
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbShowU0 = new System.Windows.Forms.CheckBox();
            this.cbShowI0 = new System.Windows.Forms.CheckBox();
            this.cbShowUL = new System.Windows.Forms.CheckBox();
            this.cbShowU = new System.Windows.Forms.CheckBox();
            this.cbShowI = new System.Windows.Forms.CheckBox();
            this.cbRotateVectors = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(0, 100);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(685, 544);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.SizeChanged += new System.EventHandler(this.PictureBox1_SizeChanged);
            this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.PictureBox1_Paint);
            this.pictureBox1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.PictureBox1_MouseClick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cbShowU0);
            this.panel1.Controls.Add(this.cbShowI0);
            this.panel1.Controls.Add(this.cbShowUL);
            this.panel1.Controls.Add(this.cbShowU);
            this.panel1.Controls.Add(this.cbShowI);
            this.panel1.Controls.Add(this.cbRotateVectors);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(685, 100);
            this.panel1.TabIndex = 1;
            this.panel1.Visible = false;
            // 
            // cbShowU0
            // 
            this.cbShowU0.AutoSize = true;
            this.cbShowU0.Checked = true;
            this.cbShowU0.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbShowU0.Location = new System.Drawing.Point(249, 52);
            this.cbShowU0.Name = "cbShowU0";
            this.cbShowU0.Size = new System.Drawing.Size(103, 17);
            this.cbShowU0.TabIndex = 5;
            this.cbShowU0.Text = "Show vector U0";
            this.cbShowU0.UseVisualStyleBackColor = true;
            // 
            // cbShowI0
            // 
            this.cbShowI0.AutoSize = true;
            this.cbShowI0.Checked = true;
            this.cbShowI0.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbShowI0.Location = new System.Drawing.Point(249, 29);
            this.cbShowI0.Name = "cbShowI0";
            this.cbShowI0.Size = new System.Drawing.Size(98, 17);
            this.cbShowI0.TabIndex = 4;
            this.cbShowI0.Text = "Show vector I0";
            this.cbShowI0.UseVisualStyleBackColor = true;
            // 
            // cbShowUL
            // 
            this.cbShowUL.AutoSize = true;
            this.cbShowUL.Checked = true;
            this.cbShowUL.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbShowUL.Location = new System.Drawing.Point(6, 75);
            this.cbShowUL.Name = "cbShowUL";
            this.cbShowUL.Size = new System.Drawing.Size(108, 17);
            this.cbShowUL.TabIndex = 3;
            this.cbShowUL.Text = "Show vectors UL";
            this.cbShowUL.UseVisualStyleBackColor = true;
            // 
            // cbShowU
            // 
            this.cbShowU.AutoSize = true;
            this.cbShowU.Checked = true;
            this.cbShowU.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbShowU.Location = new System.Drawing.Point(6, 52);
            this.cbShowU.Name = "cbShowU";
            this.cbShowU.Size = new System.Drawing.Size(102, 17);
            this.cbShowU.TabIndex = 2;
            this.cbShowU.Text = "Show vectros U";
            this.cbShowU.UseVisualStyleBackColor = true;
            // 
            // cbShowI
            // 
            this.cbShowI.AutoSize = true;
            this.cbShowI.Checked = true;
            this.cbShowI.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbShowI.Location = new System.Drawing.Point(6, 29);
            this.cbShowI.Name = "cbShowI";
            this.cbShowI.Size = new System.Drawing.Size(97, 17);
            this.cbShowI.TabIndex = 1;
            this.cbShowI.Text = "Show vectors I";
            this.cbShowI.UseVisualStyleBackColor = true;
            // 
            // cbRotateVectors
            // 
            this.cbRotateVectors.AutoSize = true;
            this.cbRotateVectors.Location = new System.Drawing.Point(6, 6);
            this.cbRotateVectors.Name = "cbRotateVectors";
            this.cbRotateVectors.Size = new System.Drawing.Size(100, 17);
            this.cbRotateVectors.TabIndex = 0;
            this.cbRotateVectors.Text = "Vectors rotation";
            this.cbRotateVectors.UseVisualStyleBackColor = true;
            // 
            // MetersVectors
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.panel1);
            this.Name = "MetersVectors";
            this.Size = new System.Drawing.Size(685, 644);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

    }

    /// <summary>
    /// Persisted display options. A new instance shows I, U and line voltages, while rotation, I0
    /// and U0 start off.
    /// </summary>
    public class Cfg {
      public bool rotateVectors;
      public bool showI;
      public bool showU;
      public bool showUL;
      public bool showI0;
      public bool showU0;
      public Cfg() {
        showI = showU = showUL = true;
      }
    }

  }
}
