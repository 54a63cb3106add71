/*
 * Builds the row template for a goods list: each item becomes a ViewCell holding a two-by-two grid
 * of labels, each bound to one item property.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;
using Business;
using Acr.UserDialogs;
namespace Stock
{
    public partial class QueryAllView : BaseContentPage
    {
        private DataTemplate CreateGoodsItemTemplate()
        {
            // The factory runs each time a cell's content is created, so every row gets its own
            // grid and labels.
            return new DataTemplate(() =>
            {
                var grid = new Grid { Padding = new Thickness(8) };
                // Two star rows and two star columns split the cell evenly into four equal
                // quarters.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var nameLabel = new Label { FontSize = 12, FontAttributes = FontAttributes.Bold };
                // The path resolves against the item's BindingContext at runtime, so a misspelled
                // path throws nothing and just leaves the label unset.
                nameLabel.SetBinding(Label.TextProperty, new Binding("品名", stringFormat: "品名:{0}"));
                // Children.Add takes column before row, so (0, 0) is top-left and (1, 0) is
                // top-right.
                grid.Children.Add(nameLabel, 0, 0);

                var specLabel = new Label { FontSize = 12 };
                specLabel.SetBinding(Label.TextProperty, new Binding("规格", stringFormat: "规格:{0}"));
                grid.Children.Add(specLabel, 1, 0);

                var categoryLabel = new Label { FontSize = 12 };
                categoryLabel.SetBinding(Label.TextProperty, new Binding("分类", stringFormat: "分类:{0}"));
                grid.Children.Add(categoryLabel, 0, 1);

                var brandLabel = new Label { FontSize = 12 };
                brandLabel.SetBinding(Label.TextProperty, new Binding("品牌", stringFormat: "品牌:{0}"));
                grid.Children.Add(brandLabel, 1, 1);

                return new ViewCell { View = grid };
            });
        }
    }
}
