/*
 * Behavior bound to one WrapLayout that re-evaluates child visibility when the name list changes,
 * when it attaches, and when each new child is added.
 */
using System.Linq;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 自定义列：布局里 StyleId 不在所选列名（逗号分隔）中的子项隐藏
    /// </summary>
    public class DgvColumnSetBehavior : Behavior<WrapLayout>
    {
        public static readonly BindableProperty SelectedColumnNamesProperty = BindableProperty.Create(nameof(SelectedColumnNames), typeof(string),
            typeof(DgvColumnSetBehavior), "", propertyChanged: (b, o, n) => ((DgvColumnSetBehavior)b).Apply());

        public string SelectedColumnNames { get { return (string)GetValue(SelectedColumnNamesProperty); } set { SetValue(SelectedColumnNamesProperty, value); } }

        WrapLayout layout;

        protected override void OnAttachedTo(WrapLayout bindable)
        {
            base.OnAttachedTo(bindable);
            layout = bindable;
            // Children added after attaching are checked as they arrive; the handler is removed
            // again on detach.
            layout.ChildAdded += Layout_ChildAdded;
            Apply();
        }

        protected override void OnDetachingFrom(WrapLayout bindable)
        {
            layout.ChildAdded -= Layout_ChildAdded;
            layout = null;
            base.OnDetachingFrom(bindable);
        }

        void Layout_ChildAdded(object sender, ElementEventArgs e) { Show(e.Element as View); }

        void Apply()
        {
            if (layout == null) return;
            foreach (var child in layout.Children) Show(child);
        }

        void Show(View child)
        {
            // Children with no StyleId keep whatever visibility they already had.
            if (child == null || string.IsNullOrEmpty(child.StyleId)) return;
            // Matching is exact and case-sensitive after trimming. "品名, 规格" shows StyleIds 品名 and
            // 规格 and hides 品牌, while an empty list yields one empty name and so hides every child
            // that has a StyleId.
            child.IsVisible = (SelectedColumnNames ?? "").Split(',').Select(s => s.Trim()).Contains(child.StyleId);
        }
    }

    /// <summary>
    /// 商品列表的自定义列
    /// </summary>
    public class GoodsDgvColumnSetBehavior : DgvColumnSetBehavior { }
}
