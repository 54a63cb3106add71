/*
 * Flow layout that places visible children left to right at their requested sizes, with no
 * spacing, and starts a new row when the next child would go past the available width; invisible
 * children take no space.
 */
using System;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 从左到右排列、放不下就换行的布局
    /// </summary>
    public class WrapLayout : Layout<View>
    {
        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            double x = 0, y = 0, rowHeight = 0, width = 0;
            foreach (var child in Children)
            {
                if (!child.IsVisible) continue;
                var size = child.Measure(widthConstraint, heightConstraint).Request;
                // Example with width 100 and children 60×20, 50×30 and 30×10: the second child
                // wraps and the third fits beside it, giving rows 20 and 30 high and a requested
                // height of 50. A child wider than the limit still sits alone on its own row.
                if (x > 0 && x + size.Width > widthConstraint) { x = 0; y += rowHeight; rowHeight = 0; }
                x += size.Width;
                width = Math.Max(width, x);
                rowHeight = Math.Max(rowHeight, size.Height);
            }
            // Under a finite width constraint the layout asks for all of it; under infinite width
            // it asks for its widest row.
            return new SizeRequest(new Size(double.IsInfinity(widthConstraint) ? width : widthConstraint, y + rowHeight));
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            double left = x, top = y, rowHeight = 0;
            foreach (var child in Children)
            {
                if (!child.IsVisible) continue;
                var size = child.Measure(width, height).Request;
                // Uses the same wrap rule as OnMeasure, measured from the layout's origin, so the
                // rows match the measured height.
                if (left > x && left + size.Width > x + width) { left = x; top += rowHeight; rowHeight = 0; }
                LayoutChildIntoBoundingRegion(child, new Rectangle(left, top, size.Width, size.Height));
                left += size.Width;
                rowHeight = Math.Max(rowHeight, size.Height);
            }
        }
    }
}
