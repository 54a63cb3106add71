/*
 * Builds the list cell for each row of the query: a ViewCell whose grid holds a fixed-height
 * header with two title labels, and below it a wrap layout of captioned detail labels. Each label
 * binds to a property of the cell's binding context and is registered under a name in the cell's
 * own NameScope. Styles and the converter come from FindResource, which searches parentValues in
 * order and then the application resources. The wrap layout carries a DgvColumnSetBehavior that is
 * given the view model's SelectedColumnNames.
 */
using Acr.UserDialogs;
using Frame;
using System;
using Business;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Net.Http;

namespace Stock
{
    public partial class QueryZhangInMingXiView : BaseContentPage
    {
        private sealed partial class ZhangInItemTemplate
        {
            internal QueryZhangInMingXiView root;
            /// <summary>
            /// Resource lookup chain for FindResource; the first element whose Resources holds a
            /// key wins, so its order matters.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Each call returns a new cell tree with its own NameScope, so the same names can be
            /// registered again in every cell without clashing.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();
                // The scope is attached to the cell before any names are registered, so every
                // RegisterName call below fills this cell's scope.
                var nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);

                var grid = new Grid
                {
                    Padding = new Thickness(6),
                    RowSpacing = 0
                };
                // Row 0 is a fixed 32-unit header and row 1 takes the remaining height for the
                // detail labels.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var header = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };
                Grid.SetRow(header, 0);

                var nameLabel = new Label
                {
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Style = (Style)FindResource("TitleStyle"),
                    Margin = new Thickness(10, 0, 0, 0)
                };
                nameLabel.SetBinding(Label.TextProperty, new Binding("品名"));
                RegisterName(nameScope, "品名", nameLabel);
                header.Children.Add(nameLabel);

                var specLabel = new Label
                {
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                // The converter receives "规格" as its parameter, and its result becomes the text of
                // the second header label.
                specLabel.SetBinding(Label.TextProperty, new Binding("规格",
                    converter: (IValueConverter)FindResource("converter_规格斜杠"),
                    converterParameter: "规格"));
                specLabel.Style = (Style)FindResource("TitleStyle");
                RegisterName(nameScope, "规格", specLabel);
                header.Children.Add(specLabel);

                grid.Children.Add(header);

                var wrapLayout = new Frame.WrapLayout
                {
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetRow(wrapLayout, 1);
                RegisterName(nameScope, "wrapLayout", wrapLayout);

                var columnSetBehavior = new DgvColumnSetBehavior();
                // Every cell's behavior gets the same value, read from a static member of
                // QueryZhangInMingXiViewModel rather than from the cell's data.
                columnSetBehavior.SetValue(DgvColumnSetBehavior.SelectedColumnNamesProperty, QueryZhangInMingXiViewModel.SelectedColumnNames);
                wrapLayout.Behaviors.Add(columnSetBehavior);

                // The order of these Add calls is the order in which the labels flow through the
                // wrap layout. Each format string puts a caption before the value; for example,
                // "{0:0.###}" renders 12.34567 as "12.346" and 5 as "5".
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "日期", "日期", "日期：{0:yyyy-MM-dd}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "时间", "时间", "时间：{0:HH:mm:ss}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "票号", "票号", "票号：{0}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "利润", "利润", "利润：{0:0.###}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "商家编码", "商家编码", "商家编码：{0}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "单位", "单位", "单位：{0}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "数量", "数量", "数量：{0:0.###}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "卖价", "卖价", "卖价：{0:0.###}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "进价", "进价", "进价：{0:0.###}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "成本金额", "成本金额", "成本金额：{0:0.###}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "货位", "货位", "货位：{0}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "折扣", "折扣", "折扣：{0:0.###}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "顾客分类", "顾客分类", "顾客分类：{0}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "销售金额", "销售金额", "销售金额：{0:0.###}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "顾客名称", "顾客名称", "顾客名称：{0}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "顾客地址", "顾客地址", "顾客地址：{0}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "联系电话", "联系电话", "联系电话：{0}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "品牌", "品牌", "品牌：{0}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "批号", "批号", "批号：{0}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "收银", "收银", "收银：{0:0.###}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "业务员", "业务员", "业务员：{0}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "收款员", "收款员", "收款员：{0}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "仓库名称", "仓库名称", "仓库名称：{0}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "付款方式", "付款方式", "付款方式：{0}"));
                // This field and 帐备注 use Frame.DetailLabel instead of Label, but the binding, font
                // size, margin and naming are the same.
                wrapLayout.Children.Add(CreateDetailLabel<Frame.DetailLabel>(nameScope, "序列号", "序列号", "序列号：{0}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "销售方式", "销售方式", "销售方式：{0}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "备注", "备注", "备注：{0}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "供应商名称", "供应商名称", "供应商名称：{0}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "有效期", "有效期", "有效期：{0}"));
                wrapLayout.Children.Add(CreateDetailLabel<Frame.DetailLabel>(nameScope, "帐备注", "帐备注", "帐备注：{0}"));
                // This label binds the same path as the 顾客分类 label, so it shows the same value.
                // The distinct name 顾客分类2 gives it its own entry in the name scope.
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "顾客分类2", "顾客分类", "顾客分类：{0}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "商品分类名称", "商品分类名称", "商品分类名称：{0}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "单据号", "单据号", "单据号：{0}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "售价", "售价", "售价：{0:0.###}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "条码", "条码", "条码：{0}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "销售量", "销售量", "销售量：{0:0.###}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "基本单位", "基本单位", "基本单位：{0}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "门店", "门店", "门店：{0}"));
                wrapLayout.Children.Add(CreateDetailLabel<Label>(nameScope, "含税金额", "含税金额", "含税金额：{0}"));

                // The custom-field labels are built differently: a fixed caption taken from
                // GoodsCustomFiledsBinding followed by a bound value, and they start hidden.
                wrapLayout.Children.Add(CreateCustomFieldLabel(nameScope, "自定义1", GoodsCustomFiledsBinding.自定义1));
                wrapLayout.Children.Add(CreateCustomFieldLabel(nameScope, "自定义2", GoodsCustomFiledsBinding.自定义2));
                wrapLayout.Children.Add(CreateCustomFieldLabel(nameScope, "自定义3", GoodsCustomFiledsBinding.自定义3));
                wrapLayout.Children.Add(CreateCustomFieldLabel(nameScope, "自定义4", GoodsCustomFiledsBinding.自定义4));

                grid.Children.Add(wrapLayout);

                cell.View = grid;
                return cell;
            }

            /// <summary>
            /// The new() constraint lets one helper create either Label or a subclass such as
            /// Frame.DetailLabel. The binding has no explicit source, so it reads from whatever
            /// BindingContext the cell receives. Because of the format string, the text is never
            /// the bare value.
            /// </summary>
            private static T CreateDetailLabel<T>(INameScope nameScope, string name, string path, string stringFormat) where T : Label, new()
            {
                var label = new T();
                label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
                label.FontSize = 13;
                label.Margin = new Thickness(10, 3, 0, 3);
                RegisterName(nameScope, name, label);
                return label;
            }

            /// <summary>
            /// The name is used both as the binding path of the value span and as the registered
            /// name. The caption is static text, so a row yields "caption:value".
            /// </summary>
            private static Label CreateCustomFieldLabel(INameScope nameScope, string name, string caption)
            {
                var label = new Label
                {
                    Margin = new Thickness(10, 3, 0, 3),
                    FontSize = 13,
                    IsVisible = false
                };

                var formattedText = new FormattedString();
                formattedText.Spans.Add(new Span { Text = caption });
                formattedText.Spans.Add(new Span { Text = ":" });
                var valueSpan = new Span();
                // Only this span is bound; the caption and the ":" span keep their fixed text
                // whatever the data holds.
                valueSpan.SetBinding(Span.TextProperty, new Binding(name));
                formattedText.Spans.Add(valueSpan);
                label.FormattedText = formattedText;

                RegisterName(nameScope, name, label);
                return label;
            }

            /// <summary>
            /// Every named element in the template goes through here, so each one is both
            /// registered in the scope and, unless it already has a StyleId, gets the name as its
            /// StyleId.
            /// </summary>
            private static void RegisterName(INameScope nameScope, string name, Element element)
            {
                nameScope.RegisterName(name, element);
                // An element that already has a StyleId keeps it; only a null StyleId is replaced
                // with the registered name.
                if (element.StyleId == null)
                {
                    element.StyleId = name;
                }
            }

            /// <summary>
            /// The lookup goes from the first entry of parentValues to the last, then to the
            /// application dictionary, and finally returns null. For example, a key defined both on
            /// a parent and in App resources resolves to the parent's value. Entries that are not
            /// VisualElements, or that have no Resources, are skipped.
            /// </summary>
            private object FindResource(string key)
            {
                // With no parent chain, the search falls straight through to the application
                // resources.
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        {
                            return value;
                        }
                    }
                }

                var application = Application.Current;
                // Application.Current may be null, for example outside a running app; the
                // null-conditional check then skips this step and the method returns null.
                if (application?.Resources != null && application.Resources.TryGetValue(key, out var applicationValue))
                {
                    return applicationValue;
                }

                return null;
            }
        }
    }
}
