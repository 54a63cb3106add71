/*
 * Builds, in code, the list cell that shows one goods record on the stock query page: a two-row
 * grid with a name and spec header on top, a picture on the left and a wrapping panel of formatted
 * detail labels on the right. Every element is registered by name in the cell's own name scope and
 * bound by property path to the cell's binding context. Styles and the converter are looked up
 * first in the page resources, then in the application resources.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Stock
{
    public partial class QueryNowLibView : BaseContentPage
    {
        private ViewCell CreateGoodsCell()
        {
            var cell = new ViewCell();
            var nameScope = new NameScope();
            // Each cell gets a separate name scope, so the same names, registered again in every
            // cell, do not collide across rows.
            NameScope.SetNameScope(cell, nameScope);

            var grid = new Grid { Padding = new Thickness(5), RowSpacing = 0 };
            // Row 0 is a fixed 38 units for the header and row 1 takes the rest; column 0 is 124
            // wide, which fits the 100-wide image plus its 15 left margin.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(38) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(124) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var header = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            Grid.SetRow(header, 0);
            Grid.SetColumnSpan(header, 2);

            var nameLabel = new Label { VerticalOptions = LayoutOptions.EndAndExpand };
            RegisterName(nameScope, nameLabel, "品名");
            nameLabel.SetBinding(Label.TextProperty, "品名");
            nameLabel.LineBreakMode = LineBreakMode.WordWrap;
            nameLabel.Style = (Style)LookupResource("TitleStyle");
            nameLabel.Margin = new Thickness(10, 0, 0, 0);
            header.Children.Add(nameLabel);

            var specLabel = new Label { VerticalOptions = LayoutOptions.EndAndExpand, LineBreakMode = LineBreakMode.WordWrap };
            RegisterName(nameScope, specLabel, "规格");
            // The spec text goes through the converter found under "converter_规格斜杠", with "规格" as
            // its parameter, so the displayed text is whatever that converter returns.
            specLabel.SetBinding(Label.TextProperty, new Binding("规格",
                converter: (IValueConverter)LookupResource("converter_规格斜杠"),
                converterParameter: "规格"));
            specLabel.Style = (Style)LookupResource("TitleStyle");
            header.Children.Add(specLabel);
            grid.Children.Add(header);

            var imagePanel = new StackLayout();
            Grid.SetColumn(imagePanel, 0);
            Grid.SetRow(imagePanel, 1);

            var image = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            RegisterName(nameScope, image, "图片");
            image.SetBinding(Image.SourceProperty, "图片");
            image.HeightRequest = 100;
            image.WidthRequest = 100;
            image.Margin = new Thickness(15, 0, 0, 0);
            imagePanel.Children.Add(image);
            grid.Children.Add(imagePanel);

            var details = new WrapLayout();
            Grid.SetColumn(details, 1);
            Grid.SetRow(details, 1);

            var columnSetBehavior = new GoodsDgvColumnSetBehavior();
            // The selected column names are assigned with SetValue, not bound, so the behavior
            // gets the value present when this cell is built.
            columnSetBehavior.SetValue(GoodsDgvColumnSetBehavior.SelectedColumnNamesProperty, QueryNowLibViewModel.SelectedColumnNames);
            details.Behaviors.Add(columnSetBehavior);

            AddDetailLabel(details, nameScope, new Label(), "单位", "单位", "单位:{0}");
            AddDetailLabel(details, nameScope, new Label(), "品牌", "品牌", "品牌:{0}");
            AddDetailLabel(details, nameScope, new Label(), "条码", "条码", "条码:{0}");
            AddDetailLabel(details, nameScope, new Label(), "数量", "数量", "数量:{0:0.##}");
            AddDetailLabel(details, nameScope, new Label(), "零售价", "零售价", "零售价:{0:0.##}");
            AddDetailLabel(details, nameScope, new Label(), "金额", "金额", "金额:{0:0.##}");
            // Hidden labels are still registered and bound, so they exist in the name scope even
            // while not shown.
            AddDetailLabel(details, nameScope, new Label { IsVisible = false }, "拼音码", "拼音码", "拼音码:{0}");
            // Here the registered name "零售额" differs from the binding path "零售金额".
            AddDetailLabel(details, nameScope, new Label(), "零售额", "零售金额", "零售额:{0:0.##}");

            var merchantCodeLabel = new Label { Style = (Style)LookupResource("LabelEnd"), IsVisible = false };
            AddDetailLabel(details, nameScope, merchantCodeLabel, "商家编码", "商家编码", "商家编码:{0}");

            var remarkLabel = new DetailLabel { Style = (Style)LookupResource("LabelEnd"), IsVisible = false };
            AddDetailLabel(details, nameScope, remarkLabel, "商品备注", "商品备注", "商品备注:{0}");

            grid.Children.Add(details);
            cell.View = grid;
            return cell;
        }

        /// <summary>
        /// Labels are appended in call order, which fixes their order in the wrap panel. The format
        /// "0.##" keeps at most two decimals: for the quantity, 12.5 shows as "数量:12.5" and 3 shows
        /// as "数量:3".
        /// </summary>
        private static void AddDetailLabel(Layout<View> panel, INameScope nameScope, Label label, string name, string path, string format)
        {
            RegisterName(nameScope, label, name);
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: format));
            label.FontSize = 13;
            label.Margin = new Thickness(10, 3, 0, 3);
            panel.Children.Add(label);
        }

        private static void RegisterName(INameScope nameScope, Element element, string name)
        {
            nameScope.RegisterName(name, element);
            // An existing StyleId is kept; the name is only a default.
            if (element.StyleId == null)
                element.StyleId = name;
        }

        private object LookupResource(string key)
        {
            // Page resources take priority over application resources for the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // If neither dictionary holds the key, the application dictionary's indexer decides
            // the outcome.
            return Application.Current.Resources[key];
        }
    }
}
