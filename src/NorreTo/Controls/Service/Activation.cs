/*
 * Declares a user control with no fields or methods.
 */
using System.Windows.Forms;

namespace NorreTo.Controls.Service
{
    public class Activation : UserControl
    {
    }
}
