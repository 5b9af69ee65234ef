/*
 * Paints tool strips in the application's colours. The strip background gets a gradient between
 * the two shared background colours, and a hovered or pressed button gets a dark blue to dark
 * green fill. All item text is drawn white.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MobosPC.Common;

namespace SelneVel
{
    public class CustomRenderer : ToolStripRenderer
    {
        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            LinearGradientBrush gradientBrush = new LinearGradientBrush(e.AffectedBounds, InterFormCommunication.Singleton.StandardBackGroundAlternateColor, InterFormCommunication.Singleton.StandardBackGroundColor, 240.0f);
            e.Graphics.FillRectangle(gradientBrush, e.AffectedBounds);
            gradientBrush.Dispose();
        }
        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            // Only hovered or pressed buttons get a fill; otherwise nothing is drawn here and the
            // strip background shows through.
            if (e.Item.Selected || e.Item.Pressed)
            {
                LinearGradientBrush gradientBrush = new LinearGradientBrush(e.Item.Bounds, Color.DarkBlue, Color.DarkGreen, 1f);
                e.Graphics.FillRectangle(gradientBrush,0,0,e.Item.Width, e.Item.Height);
                gradientBrush.Dispose();
            }
        }
        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e) {
            e.TextColor = Color.White;
            base.OnRenderItemText(e); }
    }
}
