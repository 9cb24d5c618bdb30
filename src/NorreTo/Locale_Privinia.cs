/*
 * Apply overwrites three brand names on the static Locale.Brand. It must run before those names
 * are shown for the branding to take effect.
 */
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace NorreTo
{
    /// <summary>
    /// Брендирование программы и устройств
    /// </summary>
    class Locale_Privinia
    {
        public static void Apply()
        {
            Locale.Brand.ProgrammName = "PRM SM Test";
            Locale.Brand.DeviceName = "PRM SM";
            Locale.Brand.DeviceNameEnmv = "PRM DIO";
        }
    }
}
