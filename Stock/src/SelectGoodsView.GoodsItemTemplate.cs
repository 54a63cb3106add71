/*
 * Builds the cell template for the goods list. Each cell is a two-column grid with the name across
 * the top row, a picture filling the left column below it, and five formatted detail labels
 * stacked in the right column. The template's factory lambda wires each picture's tap to
 * Picture_Click. CreateDetailLabel produces every detail label, binding it to one item property
 * and placing it in a given row.
 */
using Frame;
using System.Xml.Serialization;
using Xamarin.Forms;

using Business;

namespace Stock
{
    public partial class SelectGoodsView : BaseContentPage
    {
        private DataTemplate CreateGoodsItemTemplate()
        {
            // The lambda runs each time the list creates a cell, so every cell gets its own grid,
            // labels and tap recognizer rather than sharing them.
            return new DataTemplate(() =>
            {
                var grid = new Grid { Padding = new Thickness(5) };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // Six equal star rows: row 0 holds the name and rows 1–5 hold the five details,
                // matching the picture's row span of 5.
                for (int i = 0; i < 6; i++)
                {
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                }

                var nameLabel = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 14,
                    HeightRequest = 20,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                nameLabel.SetBinding(Label.TextProperty, new Binding("品名"));
                var nameStack = new StackLayout();
                nameStack.Children.Add(nameLabel);
                // Spanning both columns lets the name run above the picture column as well.
                Grid.SetColumnSpan(nameStack, 2);
                Grid.SetRow(nameStack, 0);
                grid.Children.Add(nameStack);

                grid.Children.Add(CreateDetailLabel("规格", "规格:{0}", 1, LineBreakMode.MiddleTruncation));
                grid.Children.Add(CreateDetailLabel("品牌", "品牌:{0}", 2, LineBreakMode.WordWrap));
                // The "0.##" format drops trailing zeros, so 12.50 shows as 12.5 and 3 as 3.
                grid.Children.Add(CreateDetailLabel("总数量", "数量:{0:0.##}", 3, LineBreakMode.WordWrap));
                grid.Children.Add(CreateDetailLabel("单位", "单位:{0}", 4, LineBreakMode.WordWrap));
                grid.Children.Add(CreateDetailLabel("默认进价", "默认进价:{0:0.##}", 5, LineBreakMode.WordWrap));

                var picture = new Image();
                picture.SetBinding(Image.SourceProperty, new Binding("图片", BindingMode.TwoWay));
                Grid.SetRow(picture, 1);
                // Starting at row 1 with a span of 5 covers rows 1–5, beside all five detail
                // labels.
                Grid.SetRowSpan(picture, 5);
                Grid.SetColumn(picture, 0);
                var pictureTap = new TapGestureRecognizer();
                pictureTap.Tapped += Picture_Click;
                picture.GestureRecognizers.Add(pictureTap);
                grid.Children.Add(picture);

                return new ViewCell { View = grid };
            });
        }

        /// <summary>
        /// The label's text comes from the bound value formatted through the format string, and the
        /// label always lands in column 1 at the given row.
        /// </summary>
        private static Label CreateDetailLabel(string path, string format, int row, LineBreakMode lineBreakMode)
        {
            var label = new Label
            {
                LineBreakMode = lineBreakMode,
                FontSize = 13
            };
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: format));
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 1);
            return label;
        }
    }
}
