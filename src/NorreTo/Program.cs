/*
 * Starts the WinForms application after loading configuration and applying the chosen language. It
 * also formats the version string and shows message boxes on the main form's thread.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

namespace NorreTo
{
  public static class Program
  {
    public static Form1 form1;
    /// <summary>
    /// Runs from start-up on; pages throttle their requests by it.
    /// </summary>
    public static readonly System.Diagnostics.Stopwatch updateTimer = System.Diagnostics.Stopwatch.StartNew();

    public static string Version()
    {
      Version v;

      int rev;
      string modstr;

      // The build number counts days from 1 January 2000 and the revision counts two-second steps
      // from midnight; build 100 with revision 1800 gives 10 April 2000 at 01:00, and only the
      // date is shown.
      v = Assembly.GetExecutingAssembly().GetName().Version;
      DateTime d;
      DateTime baseDate = new DateTime(2000, 1, 1);
      baseDate = baseDate.AddDays(v.Build);
      d = baseDate.AddSeconds(v.Revision * 2);
      rev = Revision.revision;
      modstr = Revision.revmod == 0 ? "" : "+";
      return Locale.Brand.ProgrammName + " (Rev." + rev + modstr + " " + d.ToShortDateString() + ")";
    }

    public static DialogResult Message(string message, MessageBoxButtons buttons, MessageBoxIcon icons)
    {
      // Invoke runs the box on the form's UI thread so worker threads can call this; once
      // Form1.closed is set the call returns Abort without showing anything.
      if (Form1.closed) return DialogResult.Abort;
      return (DialogResult)form1.Invoke((Func<DialogResult>)(() =>
          MessageBox.Show(form1, message, Locale.Brand.ProgrammName, buttons, icons)
      ));
    }

    public static void ErrorMessage(string message)
    {
      if (Form1.closed) return;
      form1.Invoke((MethodInvoker)(() =>
          MessageBox.Show(form1, message, Locale.Brand.ProgrammName, MessageBoxButtons.OK, MessageBoxIcon.Error)
      ));
    }

    static void ApplyLocale()
    {
      if (Config.cfg.language == "English")
      {
        Locale_en.Apply();
      }
    }

    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main()
    {
      // Configuration must load first because ApplyLocale reads the language setting from it.
      Config.Load();
      ApplyLocale();
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      Application.Run(new Form1());
    }
  }
}
