/*
 * A user control that declares no members of its own.
 */
using System.Windows.Forms;

namespace NorreTo.Controls
{
    public class EnergyStore : UserControl
    {
    }
}
