/*
 * An empty user control, adding nothing to UserControl.
 */
using System.Windows.Forms;

namespace NorreTo.Controls
{
    public class QualityReports : UserControl
    {
    }
}
