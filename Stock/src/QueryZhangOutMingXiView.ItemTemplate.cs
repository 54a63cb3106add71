/*
 * Builds the item template for the detail list. Each created cell is a two-row grid: a header with
 * the 品名 and 规格 labels, and a wrap layout of formatted, bound detail labels followed by four
 * custom-field labels. Every control is registered under a name in a name scope created for that
 * cell, and the scope is attached to the cell. The wrap layout also gets a DgvColumnSetBehavior
 * that carries the view model's SelectedColumnNames. Binding paths and formats are fixed here, and
 * the values come from whatever item the cell is bound to.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Frame;

namespace Stock
{
    //商品帐查询明细账
    public partial class QueryZhangOutMingXiView : BaseContentPage
    {
        private DataTemplate CreateMingXiItemTemplate()
        {
            // The factory runs once per created cell, so each cell gets its own NameScope and
            // controls. Registering the same names in one shared scope would clash on the second
            // cell.
            return new DataTemplate(() =>
            {
                INameScope nameScope = new NameScope();

                var grid = new Grid
                {
                    Padding = new Thickness(6),
                    RowSpacing = 0
                };
                // Row 0 has a fixed height of 32 for the header, and the Star row gives the detail
                // area whatever height remains.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var header = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };
                Grid.SetRow(header, 0);

                // EndAndExpand puts the text at the bottom of the 32-unit header row. Tail
                // truncation keeps a long name on one line.
                var nameLabel = Named(nameScope, "品名", new Label
                {
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Style = (Style)FindStaticResource("TitleStyle"),
                    Margin = new Thickness(10, 0, 0, 0)
                });
                nameLabel.SetBinding(Label.TextProperty, "品名");
                header.Children.Add(nameLabel);

                var specLabel = Named(nameScope, "规格", new Label
                {
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Style = (Style)FindStaticResource("TitleStyle")
                });
                // The converter gets the 规格 value together with the parameter "规格". Its output
                // depends on the resource registered under that key.
                specLabel.SetBinding(Label.TextProperty, new Binding("规格",
                    converter: (IValueConverter)FindStaticResource("converter_规格斜杠"),
                    converterParameter: "规格"));
                header.Children.Add(specLabel);

                grid.Children.Add(header);

                var wrapLayout = Named(nameScope, "wrapLayout", new WrapLayout
                {
                    VerticalOptions = LayoutOptions.Start
                });
                Grid.SetRow(wrapLayout, 1);
                var columnSetBehavior = new DgvColumnSetBehavior();
                // SelectedColumnNames is read from a static member, so every cell's behavior
                // receives the same value.
                columnSetBehavior.SetValue(DgvColumnSetBehavior.SelectedColumnNamesProperty, QueryZhangOutMingXiViewModel.SelectedColumnNames);
                wrapLayout.Behaviors.Add(columnSetBehavior);

                // Labels are added in call order, and the wrap layout places them in that order.
                AddDetailLabel(wrapLayout, nameScope, "日期", "日期", "日期：{0:yyyy-MM-dd}");
                AddDetailLabel(wrapLayout, nameScope, "时间", "时间", "时间：{0:HH:mm:ss}");
                AddDetailLabel(wrapLayout, nameScope, "票号", "票号", "票号：{0}");
                // 0.### shows up to three decimals and drops trailing zeros: 2.5 shows as
                // "利润：2.5", 3.14159 as "利润：3.142" and 2 as "利润：2".
                AddDetailLabel(wrapLayout, nameScope, "利润", "利润", "利润：{0:0.###}");
                AddDetailLabel(wrapLayout, nameScope, "商家编码", "商家编码", "商家编码：{0}");
                AddDetailLabel(wrapLayout, nameScope, "单位", "单位", "单位：{0}");
                AddDetailLabel(wrapLayout, nameScope, "数量", "数量", "数量：{0:0.###}");
                AddDetailLabel(wrapLayout, nameScope, "卖价", "卖价", "卖价：{0:0.###}");
                AddDetailLabel(wrapLayout, nameScope, "进价", "进价", "进价：{0:0.###}");
                AddDetailLabel(wrapLayout, nameScope, "成本金额", "成本金额", "成本金额：{0:0.###}");
                AddDetailLabel(wrapLayout, nameScope, "货位", "货位", "货位：{0}");
                AddDetailLabel(wrapLayout, nameScope, "折扣", "折扣", "折扣：{0:0.###}");
                AddDetailLabel(wrapLayout, nameScope, "顾客分类", "顾客分类", "顾客分类：{0}");
                AddDetailLabel(wrapLayout, nameScope, "销售金额", "销售金额", "销售金额：{0:0.###}");
                AddDetailLabel(wrapLayout, nameScope, "顾客名称", "顾客名称", "顾客名称：{0}");
                AddDetailLabel(wrapLayout, nameScope, "顾客地址", "顾客地址", "顾客地址：{0}");
                AddDetailLabel(wrapLayout, nameScope, "联系电话", "联系电话", "联系电话：{0}");
                AddDetailLabel(wrapLayout, nameScope, "品牌", "品牌", "品牌：{0}");
                AddDetailLabel(wrapLayout, nameScope, "批号", "批号", "批号：{0}");
                AddDetailLabel(wrapLayout, nameScope, "收银", "收银", "收银：{0:0.###}");
                AddDetailLabel(wrapLayout, nameScope, "业务员", "业务员", "业务员：{0}");
                AddDetailLabel(wrapLayout, nameScope, "收款员", "收款员", "收款员：{0}");
                AddDetailLabel(wrapLayout, nameScope, "仓库名称", "仓库名称", "仓库名称：{0}");
                AddDetailLabel(wrapLayout, nameScope, "付款方式", "付款方式", "付款方式：{0}");
                // A DetailLabel instance is passed in place of a plain Label, and it still
                // receives the same binding, font size and margin.
                AddDetailLabel(wrapLayout, nameScope, "序列号", "序列号", "序列号：{0}", new DetailLabel());
                AddDetailLabel(wrapLayout, nameScope, "销售方式", "销售方式", "销售方式：{0}");
                AddDetailLabel(wrapLayout, nameScope, "供应商名称", "供应商名称", "供应商名称：{0}");
                AddDetailLabel(wrapLayout, nameScope, "有效期", "有效期", "有效期：{0}");
                AddDetailLabel(wrapLayout, nameScope, "帐备注", "帐备注", "帐备注：{0}", new DetailLabel());
                // This is registered as 顾客分类2 because 顾客分类 is already registered in this scope
                // above, yet it binds the same 顾客分类 path.
                AddDetailLabel(wrapLayout, nameScope, "顾客分类2", "顾客分类", "顾客分类：{0}");
                AddDetailLabel(wrapLayout, nameScope, "商品分类名称", "商品分类名称", "商品分类名称：{0}");
                AddDetailLabel(wrapLayout, nameScope, "单据号", "单据号", "单据号：{0}");
                AddDetailLabel(wrapLayout, nameScope, "售价", "售价", "售价：{0:0.###}");
                AddDetailLabel(wrapLayout, nameScope, "条码", "条码", "条码：{0}");
                AddDetailLabel(wrapLayout, nameScope, "销售量", "销售量", "销售量：{0:0.###}");
                AddDetailLabel(wrapLayout, nameScope, "基本单位", "基本单位", "基本单位：{0}");
                AddDetailLabel(wrapLayout, nameScope, "门店", "门店", "门店：{0}");
                // Unlike the other amount fields, this format has no numeric pattern, so the
                // value's default string form is shown.
                AddDetailLabel(wrapLayout, nameScope, "含税金额", "含税金额", "含税金额：{0}");

                // The caption text comes from GoodsCustomFiledsBinding, while the name serves as
                // both the registered name and the binding path.
                AddCustomFieldLabel(wrapLayout, nameScope, "自定义1", GoodsCustomFiledsBinding.自定义1);
                AddCustomFieldLabel(wrapLayout, nameScope, "自定义2", GoodsCustomFiledsBinding.自定义2);
                AddCustomFieldLabel(wrapLayout, nameScope, "自定义3", GoodsCustomFiledsBinding.自定义3);
                AddCustomFieldLabel(wrapLayout, nameScope, "自定义4", GoodsCustomFiledsBinding.自定义4);

                grid.Children.Add(wrapLayout);

                var cell = new ViewCell { View = grid };
                // Attaching the scope lets names registered above be resolved starting from this
                // cell.
                NameScope.SetNameScope(cell, nameScope);
                return cell;
            });
        }

        /// <summary>
        /// Resources are looked up first in the page's own Resources, then in the application's.
        /// The application-level indexer is reached even when the key exists in neither place.
        /// Because this runs inside the template factory, lookups happen each time a cell is built.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// The element is registered under the name, and the name is copied into StyleId only when
        /// StyleId is unset. The element is returned so controls can be built inline.
        /// </summary>
        private static T Named<T>(INameScope nameScope, string name, T element) where T : Element
        {
            nameScope.RegisterName(name, element);
            if (element.StyleId == null)
                element.StyleId = name;
            return element;
        }

        /// <summary>
        /// When label is null, a new Label is created. The text binding resolves against the cell's
        /// binding context, which is the row item.
        /// </summary>
        private static void AddDetailLabel(WrapLayout layout, INameScope nameScope, string name, string path, string format, Label label = null)
        {
            label = Named(nameScope, name, label ?? new Label());
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: format));
            label.FontSize = 13;
            label.Margin = new Thickness(10, 3, 0, 3);
            layout.Children.Add(label);
        }

        /// <summary>
        /// The text is made of three spans, caption, ":" and value, and only the value span is
        /// bound, to the path given by name.
        /// </summary>
        private static void AddCustomFieldLabel(WrapLayout layout, INameScope nameScope, string name, string caption)
        {
            var formatted = new FormattedString();
            formatted.Spans.Add(new Span { Text = caption });
            formatted.Spans.Add(new Span { Text = ":" });
            var valueSpan = new Span();
            valueSpan.SetBinding(Span.TextProperty, name);
            formatted.Spans.Add(valueSpan);

            var label = Named(nameScope, name, new Label
            {
                Margin = new Thickness(10, 3, 0, 3),
                FontSize = 13,
                IsVisible = false,
                FormattedText = formatted
            });
            layout.Children.Add(label);
        }
    }
}
