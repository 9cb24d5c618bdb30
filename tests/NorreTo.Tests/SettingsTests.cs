/*
 * SettingsForm takes the config by ref and edits a copy. OK writes the chosen values into that
 * copy and leaves Config.cfg as it was. A second form disposed without OK leaves the copy it was
 * handed unchanged.
 */
using System.Reflection;
using System.Windows.Forms;
using NorreTo;
using Xunit;

namespace NorreTo.Tests
{
  public class SettingsTests
  {
    [Fact]
    public void SettingsForm_AppliesOnOkOnlyToTheCopy()
    {
      Config.cfg = new Config();
      var c = Config.cfg;
      using (var form = new SettingsForm(ref c))
      {
        Assert.NotSame(Config.cfg, c);
        ProgramRun.Get<RadioButton>(form, "rbTCP").Checked = true;
        ProgramRun.Get<CheckBox>(form, "cbAutoscan").Checked = false;
        ProgramRun.Get<TextBox>(form, "tbIP").Text = "127.0.0.1:5020";
        ProgramRun.Get<ComboBox>(form, "cbAccessLevel").SelectedIndex = 2;
        // BtOK_Click is private and is invoked with null sender and args, as no event data is
        // needed.
        form.GetType().GetMethod("BtOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, null });
        Assert.Equal(DialogResult.OK, form.DialogResult);
      }
      Assert.Equal(ConnectType.TCP, c.connect);
      Assert.False(c.autoscan);
      Assert.Equal("127.0.0.1:5020", c.ip);
      // Combo index 2 is stored as access level 3.
      Assert.Equal(3, c.accessLevel);
      Assert.Equal(c.language, Config.cfg.language);
      Assert.Equal(ConnectType.USB, Config.cfg.connect);

      // Keeps a reference to the first copy, so the check below looks at that object whatever the
      // second form does with c.
      var unchanged = c;
      using (var form = new SettingsForm(ref c))
      {
        ProgramRun.Get<RadioButton>(form, "rbCOM").Checked = true;
      }
      Assert.Equal(ConnectType.TCP, unchanged.connect);
    }
  }
}
