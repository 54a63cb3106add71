/*
 * Shows an editable list of an order's goods lines. Each row is a cell built in code with a 删除商品行
 * context action. Tapping a row runs the view model's edit command. The context action finds the
 * row's item by its Guid in the view model's list and runs the delete command. The view model is
 * read from BindingContext and is handed the page's title view each time the binding context
 * changes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Business;
using Frame;
using Acr.UserDialogs;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Xamarin.Essentials;

namespace Stock
{
    public partial class EditPiaoOutOrderView : BaseContentPage
    {
        public EditPiaoOutOrderView()
        {
            InitializeComponent();
            // The template keeps a reference to this page so each cell can attach its menu item to
            // the page's handler and look up resources in the page first.
            listview_Zhang.ItemTemplate = new DataTemplate(new ZhangItemTemplate { root = this }.LoadDataTemplate);
        }

        /// <summary>
        /// This is null until an EditPiaoOutOrderViewModel is bound. The handlers below use it
        /// without a check, so they depend on that binding being present.
        /// </summary>
        EditPiaoOutOrderViewModel vm { get { return BindingContext as EditPiaoOutOrderViewModel; } }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // This skips the hand-off when the context is cleared or is of another type.
            if (vm != null)
                vm.TitleView = TopTitleBtnView;
        }

        void listview_Zhang_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            vm.EditGoods_Command.Execute(e.SelectedItem);
            // Clearing the selection lets a second tap on the same row raise ItemSelected again.
            // Setting it to null re-enters this handler, and the null check above stops it there.
            listview_Zhang.SelectedItem = null;
        }

        void MenuItem_删除商品行_Clicked(object sender, EventArgs e)
        {
            // CommandParameter carries the row's Guid string, bound in the template. That string
            // selects the matching entry of OutZhangInfos, and the entry is passed to the delete
            // command.
            vm.DeleteGoods_Command.Execute(Biz_所有业务.libOut_订单.get_By_GUID(vm.OutZhangInfos, (sender as MenuItem).CommandParameter as string));
        }

        private sealed partial class ZhangItemTemplate
        {
            internal EditPiaoOutOrderView root;

            internal object LoadDataTemplate()
            {
                // This runs once for each cell the list creates. Each cell gets its own name
                // scope, menu item and labels.
                ViewCell rootCell = new ViewCell();
                NameScope nameScope = new NameScope();
                NameScope.SetNameScope(rootCell, nameScope);

                MenuItem MenuItem_删除商品行 = new MenuItem();
                ((INameScope)nameScope).RegisterName("MenuItem_删除商品行", MenuItem_删除商品行);
                if (MenuItem_删除商品行.StyleId == null)
                {
                    MenuItem_删除商品行.StyleId = "MenuItem_删除商品行";
                }
                MenuItem_删除商品行.Text = "删除商品行";
                MenuItem_删除商品行.SetBinding(MenuItem.CommandParameterProperty, new Binding("Guid"));
                MenuItem_删除商品行.Clicked += root.MenuItem_删除商品行_Clicked;
                rootCell.ContextActions.Add(MenuItem_删除商品行);

                object kuoHaoConverter;
                // The converter is looked up in the page's resources first, then in the
                // application's. If neither has it, the cast yields null and those three bindings
                // show the raw value.
                if (!root.Resources.TryGetValue("kuoHaoConverter", out kuoHaoConverter) && Application.Current != null)
                {
                    Application.Current.Resources.TryGetValue("kuoHaoConverter", out kuoHaoConverter);
                }
                IValueConverter converter = (IValueConverter)kuoHaoConverter;

                Grid grid6 = new Grid { Padding = new Thickness(5) };
                grid6.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid6.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                StackLayout stackLayout5 = new StackLayout { Orientation = StackOrientation.Horizontal };
                Grid.SetRow(stackLayout5, 0);

                Label label_品名 = new Label { FontSize = 12, FontAttributes = FontAttributes.Bold };
                label_品名.SetBinding(Label.TextProperty, new Binding("品名"));
                stackLayout5.Children.Add(label_品名);

                Label label_规格 = new Label { FontSize = 12 };
                label_规格.SetBinding(Label.TextProperty, new Binding("规格", converter: converter));
                stackLayout5.Children.Add(label_规格);

                Label label_品牌 = new Label { FontSize = 12 };
                label_品牌.SetBinding(Label.TextProperty, new Binding("品牌", converter: converter));
                stackLayout5.Children.Add(label_品牌);

                grid6.Children.Add(stackLayout5);

                StackLayout stackLayout7 = new StackLayout { Orientation = StackOrientation.Horizontal };
                Grid.SetRow(stackLayout7, 1);

                Label label_售价 = new Label { FontSize = 12 };
                // The 0.## format drops trailing zeros and keeps at most two decimals. For
                // example, 12.50 shows as "售价:12.5", 3 as "售价:3" and 1.239 as "售价:1.24".
                label_售价.SetBinding(Label.TextProperty, new Binding("售价", stringFormat: "售价:{0:0.##}"));
                stackLayout7.Children.Add(label_售价);

                Label label_数量 = new Label { FontSize = 12 };
                label_数量.SetBinding(Label.TextProperty, new Binding("数量", stringFormat: "*{0:0.##}"));
                stackLayout7.Children.Add(label_数量);

                Label label_单位 = new Label { FontSize = 12 };
                label_单位.SetBinding(Label.TextProperty, new Binding("单位", converter: converter));
                stackLayout7.Children.Add(label_单位);

                Label label_金额 = new Label { FontSize = 12 };
                // The second row's labels sit side by side, so a price of 12.5, a quantity of 2
                // and an amount of 25 read as "售价:12.5*2", then the unit, then "=25元".
                label_金额.SetBinding(Label.TextProperty, new Binding("金额", stringFormat: "={0:0.##}元"));
                stackLayout7.Children.Add(label_金额);

                grid6.Children.Add(stackLayout7);

                rootCell.View = grid6;
                return rootCell;
            }
        }
    }
}
