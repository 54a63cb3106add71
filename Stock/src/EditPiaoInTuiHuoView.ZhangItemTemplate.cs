/*
 * Builds, in code, the row cell for a list of item lines. Each row is a ViewCell with a
 * context-menu entry whose click goes to the owning page's handler. The cell holds a two-row grid
 * of small labels bound to the row item's properties. The bracket converter is looked up once per
 * template load and shared by the labels that use it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;
using Acr.UserDialogs;
using Xamarin.Essentials;

namespace Stock
{
		public partial class EditPiaoInTuiHuoView : BaseContentPage
		{
        private sealed partial class ZhangItemTemplate
        {
            /// <summary>
            /// Owning page; must be set before LoadDataTemplate runs, since its handler and
            /// resources are used there.
            /// </summary>
            internal EditPiaoInTuiHuoView root;

            internal object LoadDataTemplate()
            {
                // May come back null, in which case those labels bind the raw value with no
                // conversion.
                IValueConverter kuoHaoConverter = FindConverter("kuoHaoConverter");

                var deleteItem = new MenuItem { Text = "删除商品行" };
                // Binds the row item's Guid as the parameter, so the shared click handler can tell
                // which row was chosen.
                deleteItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("Guid"));
                deleteItem.Clicked += root.MenuItem_删除商品行_Clicked;

                var grid = new Grid { Padding = new Thickness(5d) };
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                var topRow = new StackLayout { Orientation = StackOrientation.Horizontal };
                Grid.SetRow(topRow, 0);
                Label nameLabel = CreateLabel("品名");
                nameLabel.FontAttributes = FontAttributes.Bold;
                topRow.Children.Add(nameLabel);
                topRow.Children.Add(CreateLabel("规格", kuoHaoConverter));
                topRow.Children.Add(CreateLabel("品牌", kuoHaoConverter));
                grid.Children.Add(topRow);

                var bottomRow = new StackLayout { Orientation = StackOrientation.Horizontal };
                Grid.SetRow(bottomRow, 1);
                // The 0.## format drops trailing zeros, so price 12.5, quantity 2 and amount 25
                // show as 12.5, *2 and =25 after their prefixes.
                bottomRow.Children.Add(CreateLabel("进价", null, "进价:{0:0.##}"));
                bottomRow.Children.Add(CreateLabel("数量", null, "*{0:0.##}"));
                bottomRow.Children.Add(CreateLabel("单位", kuoHaoConverter));
                bottomRow.Children.Add(CreateLabel("金额", null, "={0:0.##}元"));
                grid.Children.Add(bottomRow);

                var cell = new ViewCell();
                cell.ContextActions.Add(deleteItem);
                cell.View = grid;
                return cell;
            }

            private static Label CreateLabel(string path, IValueConverter converter = null, string stringFormat = null)
            {
                var label = new Label { FontSize = 12d };
                label.SetBinding(Label.TextProperty, new Binding(path, BindingMode.Default, converter, null, stringFormat));
                return label;
            }

            private IValueConverter FindConverter(string key)
            {
                // Page resources win over application resources. If the key holds a non-converter
                // value, `as` gives null and the application resources are not tried.
                if (root.Resources != null && root.Resources.TryGetValue(key, out object value))
                {
                    return value as IValueConverter;
                }
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                {
                    return value as IValueConverter;
                }
                return null;
            }
        }
    }
}
