/*
 * Builds, in code, the list row for one goods line on this page. The row has a context-menu delete
 * action and a two-row grid. The top row shows 品名, 规格 and 品牌. The bottom row shows 进价 × an
 * editable 数量 (单位) = 金额, with a delete button spanning both rows. The row's binding context must
 * expose those property names plus Guid. Both delete paths carry the row's Guid to this page's
 * handlers, and quantity edits reach Entry_TextChanged.
 */
using Frame;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    public partial class LossOverFlowSelectGoodsView : BaseContentPage
    {
        /// <summary>
        /// Each call creates new controls and new handler subscriptions, so no two rows share a
        /// view instance.
        /// </summary>
        private ViewCell CreateGoodsItemCell()
        {
            var cell = new ViewCell();

            var deleteMenuItem = new MenuItem
            {
                StyleId = "MenuItem_删除商品行",
                Text = "删除商品行"
            };
            // The Guid travels as CommandParameter so the click handler can tell which row was
            // deleted.
            deleteMenuItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Guid"));
            deleteMenuItem.Clicked += MenuItem_删除商品行_Clicked;
            cell.ContextActions.Add(deleteMenuItem);

            var grid = new Grid
            {
                Padding = new Thickness(10),
                RowSpacing = 0
            };
            // Both row heights are fixed at 20 and 37. The star column takes whatever width is
            // left after the fixed 30-unit column for the delete button.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(37) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });

            var titleLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(titleLayout, 0);
            Grid.SetColumn(titleLayout, 0);

            var nameLabel = new Label
            {
                FontSize = 12,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontAttributes = FontAttributes.Bold
            };
            nameLabel.SetBinding(Label.TextProperty, new Binding("品名"));
            titleLayout.Children.Add(nameLabel);

            var specLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = 12
            };
            // The parentheses come from the format, e.g. a 规格 of "500g" shows as "(500g)".
            specLabel.SetBinding(Label.TextProperty, new Binding("规格", stringFormat: "({0})"));
            titleLayout.Children.Add(specLabel);

            var brandLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = 12
            };
            brandLabel.SetBinding(Label.TextProperty, new Binding("品牌", stringFormat: "({0})"));
            titleLayout.Children.Add(brandLabel);

            grid.Children.Add(titleLayout);

            var amountLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            Grid.SetRow(amountLayout, 1);
            Grid.SetColumn(amountLayout, 0);

            var priceLabel = new Label
            {
                FontSize = 12,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // "0.####" keeps up to four decimals and drops trailing zeros, so 12.5000 shows "进价:
            // 12.5  *". The "*" reads as multiplying by the quantity entry placed right after it.
            priceLabel.SetBinding(Label.TextProperty, new Binding("进价", stringFormat: "进价: {0:0.####}  *"));
            amountLayout.Children.Add(priceLabel);

            var quantityEntry = new Entry();
            // TextChanged fires on any change to Text, including values pushed in by the binding,
            // not only typing.
            quantityEntry.TextChanged += Entry_TextChanged;
            // TwoWay writes edits back to 数量 through the converter_Decimal resource with parameter
            // "2". If no resource has that key, FindResource returns null and the binding runs
            // without a converter.
            quantityEntry.SetBinding(Entry.TextProperty, new Binding("数量", BindingMode.TwoWay, (IValueConverter)FindResource("converter_Decimal"), "2"));
            quantityEntry.VerticalOptions = LayoutOptions.CenterAndExpand;
            quantityEntry.Keyboard = Keyboard.Numeric;
            quantityEntry.WidthRequest = 60;
            quantityEntry.HorizontalTextAlignment = TextAlignment.Center;
            quantityEntry.FontSize = 12;
            amountLayout.Children.Add(quantityEntry);

            var unitLabel = new Label
            {
                FontSize = 12,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            unitLabel.SetBinding(Label.TextProperty, new Binding("单位", stringFormat: "({0})"));
            amountLayout.Children.Add(unitLabel);

            var sumLabel = new Label
            {
                FontSize = 12,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // "0.##" rounds to two decimals, e.g. 37.456 shows " = 37.46元".
            sumLabel.SetBinding(Label.TextProperty, new Binding("金额", stringFormat: " = {0:0.##}元"));
            amountLayout.Children.Add(sumLabel);

            grid.Children.Add(amountLayout);

            var deleteLayout = new StackLayout();
            Grid.SetColumn(deleteLayout, 1);
            // Spanning both rows keeps the button in the narrow right column beside the whole row.
            Grid.SetRowSpan(deleteLayout, 2);

            var deleteButton = new ListViewDeleteBtn
            {
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            deleteButton.click += ListViewDeleteBtn_click;
            // The button carries the row's Guid for ListViewDeleteBtn_click, mirroring the
            // context-menu parameter.
            deleteButton.SetBinding(ListViewDeleteBtn.GuidProperty, new Binding("Guid"));
            deleteButton.HeightRequest = 25;
            deleteButton.WidthRequest = 25;
            deleteButton.Margin = new Thickness(0, 10, 0, 0);
            deleteButton.VerticalOptions = LayoutOptions.CenterAndExpand;
            deleteLayout.Children.Add(deleteButton);

            grid.Children.Add(deleteLayout);

            cell.View = grid;
            return cell;
        }

        /// <summary>
        /// Searches the page's resources first, then the application's, so a page key shadows an
        /// app key of the same name. Returns null when neither holds the key or either dictionary
        /// is missing.
        /// </summary>
        private object FindResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
