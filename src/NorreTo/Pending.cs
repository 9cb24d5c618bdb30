// TEMPORARY while the GLChart control and the missing pages are written: removed when they land.
namespace NorreTo { public partial class Form1 : System.Windows.Forms.Form { public static bool closed; } }
namespace NorreTo.Controls {
  public class MetersGraph { public class Cfg { public string type; public bool showLegend, antiAlias, showPoints, filter0Hz; public bool[] showCurve, showMeters; public int refreshTime; public string showPointsCount; } }
  public class HarmonicsBars { public class Cfg { public bool logarithmic, showCurrent, showAngles, showAverage, showPhaseA, showPhaseB, showPhaseC; public string voltageRange; public double logMin; } }
}
namespace NorreTo { public partial class Form1 { public void SetStatus(string s) {} public void SetProgress(double v) {} public void OpenDevice() {} } }
