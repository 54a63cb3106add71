/*
 * Builds the row template for a list of goods lines: each row is a two-row grid whose top line
 * shows 品名 in bold followed by 规格 and 品牌, and whose bottom line shows price, quantity, unit and
 * amount. A context menu item on every row passes the row's Guid as its command parameter to
 * MenuItem_删除商品行_Clicked. Converters are fetched by key through FindStaticResource, which searches
 * the page's resources before the application's.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Acr.UserDialogs;

namespace Stock
{
    public partial class EditPiaoOutTuiHuoView : Frame.BaseContentPage
    {
        private DataTemplate LoadDataTemplate()
        {
            // The factory lambda runs once for each cell the list creates, so every row gets its
            // own ViewCell, labels and menu item, and all bindings resolve against that row's
            // BindingContext.
            return new DataTemplate(() =>
            {
                var cell = new ViewCell();
                Grid grid = new Grid()
                {
                    Padding = new Thickness(5)
                };
                // Two equal star rows split the cell height evenly between the text line and the
                // figures line.
                grid.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Star),
                });
                grid.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Star),
                });

                cell.ContextActions.Add(new MenuItem
                {
                    StyleId = "MenuItem_删除商品行",
                    Text = "删除商品行",
                });
                ((MenuItem)cell.ContextActions[0]).SetBinding(MenuItem.CommandParameterProperty, new Binding("Guid"));
                ((MenuItem)cell.ContextActions[0]).Clicked += MenuItem_删除商品行_Clicked;

                StackLayout stackLayoutP_品名_品牌_规格 = new StackLayout() { Orientation = StackOrientation.Horizontal, };
                Grid.SetRow(stackLayoutP_品名_品牌_规格, 0);
                {
                    var label = new Label()
                    {
                        FontSize = 12,
                        FontAttributes = FontAttributes.Bold,
                    };
                    label.SetBinding(Label.TextProperty, new Binding { Path = "品名" });
                    stackLayoutP_品名_品牌_规格.Children.Add(label);
                }
                {
                    // Converting the invariant string "12" yields 12.0, the same size the first
                    // label sets directly.
                    var label = new Label()
                    {
                        FontSize = (double)(new FontSizeConverter().ConvertFromInvariantString("12")),
                    };
                    var binding1 = new Binding { Path = "规格" };
                    // If the key exists in neither dictionary this is null, and the binding then
                    // shows the raw 规格 value without conversion.
                    var kuoHaoConverter = (IValueConverter)FindStaticResource("kuoHaoConverter");
                    binding1.Converter = kuoHaoConverter;
                    label.SetBinding(Label.TextProperty, binding1);
                    stackLayoutP_品名_品牌_规格.Children.Add(label);
                }
                {
                    var label = new Label()
                    {
                        FontSize = (double)(new FontSizeConverter().ConvertFromInvariantString("12")),
                    };
                    var binding1 = new Binding { Path = "品牌" };
                    var kuoHaoConverter = (IValueConverter)FindStaticResource("kuoHaoConverter");
                    binding1.Converter = kuoHaoConverter;
                    label.SetBinding(Label.TextProperty, binding1);
                    stackLayoutP_品名_品牌_规格.Children.Add(label);
                }

                grid.Children.Add(stackLayoutP_品名_品牌_规格);

                StackLayout stackLayoutQ_售价_数量_售价 = new StackLayout() { Orientation = StackOrientation.Horizontal, };
                Grid.SetRow(stackLayoutQ_售价_数量_售价, 1);

                {
                    var label = new Label()
                    {
                        FontSize = (double)(new FontSizeConverter().ConvertFromInvariantString("12")),
                    };
                    // The format "0.##" keeps at most two decimals and drops trailing zeros, so
                    // 12.5 shows as "售价:12.5" and 3.456 as "售价:3.46"; the caption reads 售价 while
                    // the bound property is 卖价.
                    var binding1 = new Binding { StringFormat = "售价:{0:0.##}" };
                    binding1.Path = "卖价";

                    label.SetBinding(Label.TextProperty, binding1);

                    stackLayoutQ_售价_数量_售价.Children.Add(label);
                }
                {
                    var label = new Label()
                    {
                        FontSize = (double)(new FontSizeConverter().ConvertFromInvariantString("12")),
                    };
                    // A quantity of 2 shows as "*2", reading as a multiplication after the price
                    // label.
                    var binding1 = new Binding { StringFormat = "*{0:0.##}" };
                    binding1.Path = "数量";

                    label.SetBinding(Label.TextProperty, binding1);

                    stackLayoutQ_售价_数量_售价.Children.Add(label);
                }
                {
                    var label = new Label()
                    {
                        FontSize = (double)(new FontSizeConverter().ConvertFromInvariantString("12")),
                    };
                    var binding1 = new Binding { Path = "单位" };
                    var kuoHaoConverter = (IValueConverter)FindStaticResource("kuoHaoConverter");
                    binding1.Converter = kuoHaoConverter;
                    label.SetBinding(Label.TextProperty, binding1);
                    stackLayoutQ_售价_数量_售价.Children.Add(label);
                }
                {
                    var label = new Label()
                    {
                        FontSize = (double)(new FontSizeConverter().ConvertFromInvariantString("12")),
                    };
                    // A 销售金额 of 25.00 shows as "=25元", completing the price times quantity line.
                    var binding1 = new Binding { StringFormat = "={0:0.##}元" };
                    binding1.Path = "销售金额";

                    label.SetBinding(Label.TextProperty, binding1);

                    stackLayoutQ_售价_数量_售价.Children.Add(label);
                }

                grid.Children.Add(stackLayoutQ_售价_数量_售价);
                cell.View = grid;
                return cell;
            });
        }

        /// <summary>
        /// Looks in the page's own dictionary first, so a page key shadows the same key in the
        /// application; the null-conditional guards a missing Application.Current, and null is
        /// returned when neither dictionary holds the key.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
