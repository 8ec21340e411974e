/*
 * Carries the graphics surface and clip rectangle of a paint call, plus three mouse-state flags,
 * so a paint handler can draw an up-down button for hover, press and whether the pointer is in the
 * up button.
 */
using System.Windows.Forms;

namespace UI
{
    public class UpDownButtonPaintEventArgs : PaintEventArgs
    {
        private bool _mouseOver;
        private bool _mousePress;
        private bool _mouseInUpButton;
        /// <summary>
        /// The graphics and clip rectangle go to PaintEventArgs; the flags are only set here and
        /// are read-only afterwards.
        /// </summary>
        public UpDownButtonPaintEventArgs(System.Drawing.Graphics graphics, System.Drawing.Rectangle clipRect, bool mouseOver, bool mousePress, bool mouseInUpButton)
            : base(graphics, clipRect)
        {
            _mouseOver = mouseOver;
            _mousePress = mousePress;
            _mouseInUpButton = mouseInUpButton;
        }
        public bool MouseOver
        {
            get
            {
                return _mouseOver;
            }
        }
        public bool MousePress
        {
            get
            {
                return _mousePress;
            }
        }
        public bool MouseInUpButton
        {
            get
            {
                return _mouseInUpButton;
            }
        }
    }
}
