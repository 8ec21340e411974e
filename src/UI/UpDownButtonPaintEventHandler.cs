/*
 * Declares the delegate signature for handlers taking a sender and UpDownButtonPaintEventArgs.
 */
namespace UI
{
    public delegate void UpDownButtonPaintEventHandler(object sender, UpDownButtonPaintEventArgs e);
}
