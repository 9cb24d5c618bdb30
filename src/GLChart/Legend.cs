/*
 * Holds the chart legend's visibility, whose setter raises the internal OnVisibleChanged event,
 * plus internal layout fields.
 */
using System;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;
using System.Drawing;

namespace GLChart
{
    /// <summary>
    /// Легенда графика
    /// </summary>
    public class Legend
    {
        /// <summary>
        /// Признак видимости Легенды на графике
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
            // The event fires on every assignment, even when the value does not change, and it
            // passes a null sender and null arguments.
            set { _visible = value;
                if (OnVisibleChanged != null)
                    OnVisibleChanged(null, null);
            }
        }

        private bool _visible;

        internal int LastX;
        internal RectangleF rect;

        internal event EventHandler OnVisibleChanged;

        public Legend()
        {
            _visible = true;
        }
    }
}
