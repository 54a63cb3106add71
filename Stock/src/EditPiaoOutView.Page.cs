/*
 * Code-behind for an editing page for one 销售单: it hands the binding context's title view to the
 * view model, opens the buyer and 库 pickers from image taps, and sends row taps and row delete
 * actions to commands on EditPiaoOutViewModel. It also builds a code-made ViewCell template that
 * lays out each goods row in a 2×2 grid and looks up converters from page resources, then
 * application resources.
 */
using Business;
using Frame;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 销售单编辑界面
    /// </summary>
    public partial class EditPiaoOutView : BaseContentPage
    {
		public EditPiaoOutView ()
		{
			InitializeComponent ();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Only a context derived from ViewModelBase gets the title view; any other context is
            // left alone, and this runs again on every context change.
            if (BindingContext is Frame.ViewModelBase vm)
                vm.TitleView = TopTitleBtnView;
        }

        /// <summary>
        /// Focusing the picker opens its chooser, so the image acts as a tap target for the picker.
        /// </summary>
        void Onclick_BuyerImage(object sender, EventArgs e) { BuyerPicker.Focus(); }
        void Onclick_LibImage(object sender, EventArgs e) { LibPicker.Focus(); }

        void listview_Zhang_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises this event again with a null item, and
            // this guard ends that second call.
            if (e.SelectedItem == null) return;
            ((EditPiaoOutViewModel)BindingContext).EditGoods_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again to re-edit it.
            listview_Zhang.SelectedItem = null;
        }

        /// <summary>
        /// The MenuItem takes the row item as its BindingContext from its ViewCell, and that whole
        /// item goes to the command. The Guid bound to CommandParameter in the template is not read
        /// here.
        /// </summary>
        void MenuItem_删除商品行_Clicked(object sender, EventArgs e)
        {
            ((EditPiaoOutViewModel)BindingContext).DeleteGoods_Command.Execute(((MenuItem)sender).BindingContext);
        }

        /// <summary>
        /// 按键查找资源（先页面，后应用）
        /// </summary>
        private object FindResource(string key)
        {
            object value;
            // Page resources win over application resources with the same key. If neither has the
            // key, null is returned.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        /// <summary>
        /// 单元项概览模板
        /// </summary>
        /// <returns></returns>
        private DataTemplate LoadDataTemplate()
        {
            // The factory runs once per created cell, so each cell gets its own controls, menu
            // item and Clicked subscription.
            DataTemplate d = new DataTemplate(() =>
            {
                // 菜单
                MenuItem menuItem_delete = new MenuItem { Text = "删除商品行" };
                menuItem_delete.SetBinding(MenuItem.CommandParameterProperty, new Binding("Guid"));
                menuItem_delete.Clicked += MenuItem_删除商品行_Clicked;

                Grid grid = new Grid { Padding = new Thickness(5, 5, 5, 5) };
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // The right column has a fixed width of 70, and the left takes the rest. Row 0
                // spans both columns; row 1 splits into details and the 赠品 mark.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });

                StackLayout s1 = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                Grid.SetRow(s1, 0);
                Grid.SetColumnSpan(s1, 2);
                {
                    Label label_1 = new Label() { FontSize = 12, FontAttributes = FontAttributes.Bold };
                    label_1.SetBinding(Label.TextProperty, new Binding("品名"));
                    s1.Children.Add(label_1);

                    Label label_2 = new Label { FontSize = 12 };
                    // If the resource is missing or is not an IValueConverter, `as` yields null
                    // and the binding shows the raw value.
                    label_2.SetBinding(Label.TextProperty, new Binding("规格", converter: (FindResource("kuoHaoConverter") as IValueConverter)));
                    s1.Children.Add(label_2);

                    Label label_3 = new Label { FontSize = 12 };
                    label_3.SetBinding(Label.TextProperty, new Binding("品牌", converter: (FindResource("kuoHaoConverter") as IValueConverter)));
                    s1.Children.Add(label_3);

                    grid.Children.Add(s1);
                }

                StackLayout s2 = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                Grid.SetRow(s2, 1);
                Grid.SetColumn(s2, 0);
                {
                    Label label_1 = new Label() { FontSize = 12 };
                    // "0.##" drops trailing zeros and rounds to two places, so 12.50 shows as
                    // "售价:12.5" and 1.256 as "售价:1.26".
                    label_1.SetBinding(Label.TextProperty, new Binding("卖价", stringFormat: "售价:{0:0.##}"));
                    s2.Children.Add(label_1);

                    Label label_2 = new Label { FontSize = 12 };
                    label_2.SetBinding(Label.TextProperty, new Binding("数量", stringFormat: "*{0:0.##}"));
                    s2.Children.Add(label_2);

                    Label label_3 = new Label { FontSize = 12 };
                    label_3.SetBinding(Label.TextProperty, new Binding("单位", converter: (FindResource("kuoHaoConverter") as IValueConverter)));
                    s2.Children.Add(label_3);

                    Label label_4 = new Label { FontSize = 12 };
                    // A 销售金额 of 25 shows as "=25元".
                    label_4.SetBinding(Label.TextProperty, new Binding("销售金额", stringFormat: "={0:0.##}元"));
                    s2.Children.Add(label_4);

                    grid.Children.Add(s2);
                }

                StackLayout s3 = new StackLayout();
                Grid.SetRow(s3, 1);
                Grid.SetColumn(s3, 1);
                {
                    Label label_1 = new Label { Text = "【赠品】", FontSize = 13 };
                    // The converter turns 赠品标志 into the bool that IsVisible needs, so the red mark
                    // shows only on rows it marks.
                    label_1.SetBinding(Label.IsVisibleProperty, new Binding("赠品标志", converter: (FindResource("boolTo12Converter") as IValueConverter)));
                    label_1.TextColor = Color.Red;
                    s3.Children.Add(label_1);

                    grid.Children.Add(s3);
                }

                // 菜单
                ViewCell viewCell = new ViewCell();
                viewCell.View = grid;
                // The delete action is reached through the cell's context menu, on long press or
                // swipe depending on platform.
                viewCell.ContextActions.Add(menuItem_delete);

                return viewCell;
            });

            return d;
        }
    }
}
