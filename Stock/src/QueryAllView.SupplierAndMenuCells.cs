/*
 * Builds two list-row templates in code for this page. One lays out four bound fields in a
 * two-by-two grid, and the other puts an icon beside a title. Both methods are static and return a
 * new ViewCell on each call, so each row gets its own controls. Their bindings resolve against
 * whatever object becomes the cell's binding context.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    public partial class QueryAllView : BaseContentPage
    {
        private static ViewCell CreateSupplierCell()
        {
            var grid = new Grid { Padding = new Thickness(8) };
            // Two star rows and two star columns split the cell equally, giving each label a
            // quarter of the space.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var nameLabel = new Label { FontSize = 12, FontAttributes = FontAttributes.Bold };
            nameLabel.SetBinding(Label.TextProperty, "名称", stringFormat: "名称:{0}");
            // In this Add overload the column comes before the row, so (1, 0) on the next label
            // means the right column of the top row.
            grid.Children.Add(nameLabel, 0, 0);

            var categoryLabel = new Label { FontSize = 12 };
            categoryLabel.SetBinding(Label.TextProperty, "供应商分类", stringFormat: "供应商分类:{0}");
            grid.Children.Add(categoryLabel, 1, 0);

            var payableLabel = new Label { FontSize = 12 };
            // The "0.##" format keeps at most two decimals and drops trailing zeros, so 3.456
            // shows as 3.46 and 7.00 as 7.
            payableLabel.SetBinding(Label.TextProperty, "应付额", stringFormat: "应付额:{0:0.##}");
            grid.Children.Add(payableLabel, 0, 1);

            var prepaymentLabel = new Label { FontSize = 12 };
            prepaymentLabel.SetBinding(Label.TextProperty, "预付款", stringFormat: "预付款:{0:0.##}");
            grid.Children.Add(prepaymentLabel, 1, 1);

            return new ViewCell { View = grid };
        }

        private static ViewCell CreateMenuCell()
        {
            var stack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(20, 0, 10, 0)
            };

            // A fixed 25 by 25 size keeps the icons uniform whatever the source image's size.
            var icon = new Image
            {
                HeightRequest = 25,
                WidthRequest = 25,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            icon.SetBinding(Image.SourceProperty, "ImageSource");
            stack.Children.Add(icon);

            // FillAndExpand lets the title take the width the icon leaves.
            var titleLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                FontSize = 13,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            titleLabel.SetBinding(Label.TextProperty, "Title");
            stack.Children.Add(titleLabel);

            return new ViewCell { View = stack };
        }
    }
}
