/*
 * Builds the row template for a list of bills: each row is a three-row grid with a bound
 * customer-name header, a wrapping panel of formatted detail labels, and a "数据分享" button. Detail
 * labels come from CreateFieldLabel, which binds one property with a format string and sets its
 * initial visibility. FindStyle supplies their named styles, searching page resources first and
 * then application resources. A DgvColumnSetBehavior on the wrap panel is handed the view model's
 * SelectedColumnNames, and every label's StyleId carries its field name.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;
using Business;


namespace Stock
{
    public partial class QueryPiaoOutView : BaseContentPage
    {
        //单据列表的行模板
        private DataTemplate CreateItemTemplate()
        {
            // The factory lambda runs for each cell the list creates, so every row gets its own
            // controls, bindings and Clicked subscription.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(6),
                    RowSpacing = 0
                };
                // Fixed 32 for the header and 40 for the button row; the star row between them
                // takes whatever height is left for the details.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

                //顾客名称
                var 顾客名称 = new Label
                {
                    StyleId = "顾客名称",
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    Style = FindStyle("TitleStyle"),
                    Margin = new Thickness(10, 0, 0, 0)
                };
                // The path is resolved against the row's BindingContext, which is the list item
                // shown in that row.
                顾客名称.SetBinding(Label.TextProperty, "顾客名称");
                var header = new StackLayout();
                header.Children.Add(顾客名称);
                Grid.SetRow(header, 0);
                grid.Children.Add(header);

                //明细字段
                var wrapLayout = new WrapLayout
                {
                    StyleId = "wrapLayout",
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetRow(wrapLayout, 1);
                var behavior = new DgvColumnSetBehavior();
                // The value is read once, when the template is built.
                behavior.SetValue(DgvColumnSetBehavior.SelectedColumnNamesProperty, QueryPiaoOutViewModel.SelectedColumnNames);
                wrapLayout.Behaviors.Add(behavior);

                // The last argument sets initial visibility: true labels show at once, false ones
                // start hidden. "{0:0.##}" keeps at most two decimals, so 12.5 shows as "利润：12.5"
                // and 3 as "利润：3".
                wrapLayout.Children.Add(CreateFieldLabel("日期", "日期", "日期：{0:yyyy-MM-dd}", true));
                wrapLayout.Children.Add(CreateFieldLabel("票号", "票号", "票号：{0}", true));
                wrapLayout.Children.Add(CreateFieldLabel("利润", "利润", "利润：{0:0.##}", true));
                wrapLayout.Children.Add(CreateFieldLabel("仓库", "仓库", "仓库：{0}", false));
                wrapLayout.Children.Add(CreateFieldLabel("时间", "时间", "时间：{0:HH:mm}", false));
                wrapLayout.Children.Add(CreateFieldLabel("品种数", "品种数", "品种数：{0}", true));
                wrapLayout.Children.Add(CreateFieldLabel("收款员", "收款员", "收款员：{0}", false));
                wrapLayout.Children.Add(CreateFieldLabel("操作员", "操作员", "操作员：{0}", false));
                wrapLayout.Children.Add(CreateFieldLabel("业务员", "业务员", "业务员：{0}", true));
                wrapLayout.Children.Add(CreateFieldLabel("收款额", "收款额", "收款额：{0:0.##}", true));
                wrapLayout.Children.Add(CreateFieldLabel("欠款额", "欠款额", "欠款额：{0:0.##}", true));
                wrapLayout.Children.Add(CreateFieldLabel("优惠额", "优惠额", "优惠额：{0:0.##}", true));
                // Here the StyleId "销售额" differs from the bound property "销售金额"; the same split
                // occurs for 顾客电话, which binds "联系电话".
                wrapLayout.Children.Add(CreateFieldLabel("销售额", "销售金额", "销售额：{0:0.##}", true));
                wrapLayout.Children.Add(CreateFieldLabel("成本金额", "成本金额", "成本金额：{0:0.##}", true));
                wrapLayout.Children.Add(CreateFieldLabel("付款方式", "付款方式", "付款方式：{0}", false));
                wrapLayout.Children.Add(CreateFieldLabel("销售方式", "销售方式", "销售方式：{0}", false));
                wrapLayout.Children.Add(CreateFieldLabel("顾客电话", "联系电话", "顾客电话：{0}", false));
                wrapLayout.Children.Add(CreateFieldLabel("顾客地址", "顾客地址", "顾客地址：{0}", false));
                wrapLayout.Children.Add(CreateFieldLabel("顾客分类", "顾客分类", "顾客分类：{0}", false));
                wrapLayout.Children.Add(CreateFieldLabel("优惠后利润", "优惠后利润", "优惠后利润：{0:0.##}", true));
                wrapLayout.Children.Add(CreateFieldLabel("单据号", "单据号", "单据号：{0}", true));

                // 备注 is built directly rather than through CreateFieldLabel, so it gets no named
                // style, no visibility flag and no line wrapping.
                var 备注 = new DetailLabel
                {
                    StyleId = "备注",
                    LineBreakMode = LineBreakMode.NoWrap,
                    FontSize = 13,
                    Margin = new Thickness(10, 3, 0, 3),
                    HeightRequest = 26.5
                };
                备注.SetBinding(Label.TextProperty, new Binding("备注", stringFormat: "备注：{0}"));
                wrapLayout.Children.Add(备注);

                grid.Children.Add(wrapLayout);

                //数据分享
                var btn_数据共享 = new Button
                {
                    StyleId = "btn_数据共享",
                    Text = "数据分享"
                };
                Grid.SetRow(btn_数据共享, 2);
                // Every row subscribes the same page-level handler.
                btn_数据共享.Clicked += btn_数据共享_Clicked;
                grid.Children.Add(btn_数据共享);

                return new ViewCell { View = grid };
            });
        }

        /// <summary>
        /// name becomes the StyleId, path the binding source property, and format the StringFormat
        /// applied to the bound value.
        /// </summary>
        private Label CreateFieldLabel(string name, string path, string format, bool isVisible)
        {
            var label = new Label
            {
                StyleId = name,
                Style = FindStyle("LabelEnd"),
                IsVisible = isVisible,
                HeightRequest = 26.5,
                FontSize = 13,
                Margin = new Thickness(10, 3, 0, 3)
            };
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: format));
            return label;
        }

        private Style FindStyle(string key)
        {
            // Page resources are checked first, so a page key shadows an application key of the
            // same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            // Null is returned when the key is missing in both places or its value is not a Style;
            // callers assign it unchecked, leaving the label unstyled.
            return null;
        }
    }
}
