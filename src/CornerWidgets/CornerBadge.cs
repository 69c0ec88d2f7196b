/*
 * Draws a 30x30 control pinned to the top-right of its layout slot and nudged 5 right and 3 up,
 * with its look taken from a default style keyed to its own type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CornerWidgets
{
    internal class CornerBadge : Control
    {
        static CornerBadge()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CornerBadge), new FrameworkPropertyMetadata(typeof(CornerBadge)));
        }

        public CornerBadge()
        {
        }

        /// <summary>
        /// Size, alignment and offset are reset on every arrange pass before the base arrange runs.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            this.Width = 30;
            this.Height = 30;
            this.HorizontalAlignment = HorizontalAlignment.Right;
            this.VerticalAlignment = VerticalAlignment.Top;
            TranslateTransform offset = new TranslateTransform();
            offset.X = 5;
            offset.Y = -3;
            this.RenderTransform = offset;
            return base.ArrangeOverride(arrangeBounds);
        }
    }
}
