/*
 * A user control class with no members beyond UserControl's.
 */
using System.Windows.Forms;

namespace NorreTo.Controls
{
    public class ProfilesClear : UserControl
    {
    }
}
