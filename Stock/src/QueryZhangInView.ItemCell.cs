/*
 * Builds, in code, the list cell for each item of this page: a grid whose fixed-height top row
 * holds the item's name and spec labels and whose lower row is a wrap layout of formatted detail
 * labels, each bound to a field of the row's data. Every named element is registered in a name
 * scope private to its cell and given that name as its StyleId unless it already has one. Styles
 * and the spec converter are looked up in the page's resources first, then in the application's.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Stock
{
    public partial class QueryZhangInView : BaseContentPage
    {
        private ViewCell CreateItemCell()
        {
            var cell = new ViewCell();
            // Each call makes a fresh scope, so the same names ("品名", "单位" and so on) can be
            // registered once in every cell without clashing across cells.
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);

            var grid = new Grid
            {
                Padding = new Thickness(6),
                RowSpacing = 0
            };
            // Row 0 is a fixed 32-unit title strip; row 1 takes all remaining height for the
            // details.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var titleLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            Grid.SetRow(titleLayout, 0);

            var nameLabel = new Label();
            RegisterCellName(nameScope, "品名", nameLabel);
            // End alignment pins the title text to the bottom of the 32-unit strip, so the name
            // and spec labels share a baseline just above the details.
            nameLabel.VerticalOptions = LayoutOptions.EndAndExpand;
            nameLabel.SetBinding(Label.TextProperty, "品名");
            nameLabel.Style = (Style)FindStaticResource("TitleStyle");
            nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
            nameLabel.Margin = new Thickness(10, 0, 0, 0);
            titleLayout.Children.Add(nameLabel);

            var specLabel = new Label();
            RegisterCellName(nameScope, "规格", specLabel);
            specLabel.VerticalOptions = LayoutOptions.EndAndExpand;
            specLabel.LineBreakMode = LineBreakMode.TailTruncation;
            // The spec text goes through a converter from resources, with the field name passed as
            // the parameter.
            specLabel.SetBinding(Label.TextProperty, new Binding("规格",
                converter: (IValueConverter)FindStaticResource("converter_规格斜杠"),
                converterParameter: "规格"));
            specLabel.Style = (Style)FindStaticResource("TitleStyle");
            titleLayout.Children.Add(specLabel);

            grid.Children.Add(titleLayout);

            var wrapLayout = new WrapLayout();
            RegisterCellName(nameScope, "wrapLayout", wrapLayout);
            wrapLayout.VerticalOptions = LayoutOptions.Start;
            Grid.SetRow(wrapLayout, 1);

            var columnSetBehavior = new DgvColumnSetBehavior();
            // The behavior gets the view model's static SelectedColumnNames list before any detail
            // labels are added.
            columnSetBehavior.SetValue(DgvColumnSetBehavior.SelectedColumnNamesProperty, QueryZhangInViewModel.SelectedColumnNames);
            wrapLayout.Behaviors.Add(columnSetBehavior);

            wrapLayout.Children.Add(CreateDetailLabel(new Label(), nameScope, "单位", "单位：{0}"));
            wrapLayout.Children.Add(CreateDetailLabel(new Label(), nameScope, "品牌", "品牌：{0}"));
            // Barcode is the only detail label left without the LabelEnd style.
            wrapLayout.Children.Add(CreateDetailLabel(new Label(), nameScope, "条码", "条码：{0}", false));
            // "0.##" keeps at most two decimals and drops trailing zeros: 3.0 shows "数量：3", 12.5
            // shows "数量：12.5" and 1.236 shows "数量：1.24".
            wrapLayout.Children.Add(CreateDetailLabel(new Label(), nameScope, "数量", "数量：{0:0.##}"));
            wrapLayout.Children.Add(CreateDetailLabel(new Label(), nameScope, "金额", "金额：{0:0.##}"));
            wrapLayout.Children.Add(CreateDetailLabel(new Label(), nameScope, "拼音码", "拼音码：{0}"));
            wrapLayout.Children.Add(CreateDetailLabel(new Label(), nameScope, "商家编码", "商家编码：{0}"));
            // DetailLabel still goes through the same helper because the helper accepts any Label.
            wrapLayout.Children.Add(CreateDetailLabel(new DetailLabel(), nameScope, "商品备注", "商品备注：{0}"));

            grid.Children.Add(wrapLayout);

            cell.View = grid;
            return cell;
        }

        /// <summary>
        /// The path is used both as the element's registered name and as its binding path. Font
        /// size and margin are set as local values, so they override whatever the LabelEnd style
        /// sets for them.
        /// </summary>
        private Label CreateDetailLabel(Label label, INameScope nameScope, string path, string stringFormat, bool useLabelEndStyle = true)
        {
            RegisterCellName(nameScope, path, label);
            if (useLabelEndStyle)
            {
                label.Style = (Style)FindStaticResource("LabelEnd");
            }
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
            label.FontSize = 13;
            label.Margin = new Thickness(10, 3, 0, 3);
            return label;
        }

        private static void RegisterCellName(INameScope nameScope, string name, Element element)
        {
            nameScope.RegisterName(name, element);
            // An existing StyleId is kept; only an unset one is filled in with the registered
            // name.
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }

        /// <summary>
        /// Page-level entries win over application-level ones with the same key. A key found in
        /// neither makes the application dictionary's indexer throw.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
