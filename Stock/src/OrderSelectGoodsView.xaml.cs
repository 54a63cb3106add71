/*
 * Order goods-picking page. InitializeComponent builds the layout in code and binds it to an
 * OrderSelectGoodsViewModel set as BindingContext, and the handlers below turn taps, selections,
 * scrolling and quantity edits into that view model's commands. Category buttons are rebuilt
 * whenever an OrderSelectGoodsViewModel sends the "RefreshGoodsTypeList" message. The cart panel,
 * its list and the overlay are shown and hidden together.
 */
using System;
using Business;
using Frame;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderSelectGoodsView : BaseContentPage
    {
        /// <summary>
        /// Holds this page itself, assigned at the start of InitializeComponent.
        /// </summary>
        private OrderSelectGoodsView thislayout;
        private RelativeLayout backlayout;
        private SearchView serchView;
        private ScrollView goodstypeScroll;
        private StackLayout GoodsTypeLayout;
        private CustomListView lv_Goods;
        private StackLayout goodslayout;
        private Label txt_尚无;
        private CustomListView goodslist;
        private StackLayout transLayout;
        private Button btn_购物车;
        private BoxView animations;
        private TopTitleButtonView TopTitleBtnView;

        /// <summary>
        /// Reads an app-level resource; casts at call sites throw if the key is absent.
        /// </summary>
        private static object AppResource(string key)
        {
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds the page in code: title bar fixed at 40 high above a body offset by 40, goods
        /// list, cart panel shown in the grid's 260-high row, and the bottom bar.
        /// </summary>
        private void InitializeComponent()
        {
            thislayout = this;

            // Page resources
            Resources = new ResourceDictionary();
            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 14d });
            Resources.Add(labelStyle);
            Resources.Add("Goods_ListTemplate", new DataTemplate(new GoodsItemTemplate { root = this }.LoadDataTemplate));

            var root = new RelativeLayout();

            backlayout = new RelativeLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            RelativeLayout.SetYConstraint(backlayout, Constraint.Constant(40));
            RelativeLayout.SetHeightConstraint(backlayout, Constraint.RelativeToParent(parent => parent.Height - 40));

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                Padding = new Thickness(5)
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(260) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });

            // Search row
            var searchRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(searchRow, 0);

            var categoryButton = new Button
            {
                Text = "按分类",
                BackgroundColor = (Color)AppResource("BackGroudBlueColor"),
                FontSize = 14d,
                BorderRadius = 1,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 40,
                WidthRequest = 80
            };
            categoryButton.Clicked += Button_Clicked;
            searchRow.Children.Add(categoryButton);

            serchView = new SearchView();
            serchView.SetBinding(SearchView.SearchCommandProperty, new Binding("RefreshGoods_Command"));
            serchView.SetBinding(SearchView.TextValueProperty, new Binding("pinYiMa", BindingMode.TwoWay));
            serchView.HorizontalOptions = LayoutOptions.FillAndExpand;
            serchView.TextChanged += SearchView_TextChanged;
            serchView.SetValue(SearchView.FocusCursorProperty, Device.RuntimePlatform == Device.Android);
            searchRow.Children.Add(serchView);

            mainGrid.Children.Add(searchRow);

            // Goods area
            var goodsArea = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetRow(goodsArea, 1);
            Grid.SetRowSpan(goodsArea, 2);

            var goodsRow = new StackLayout { Orientation = StackOrientation.Horizontal };

            goodstypeScroll = new ScrollView
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            GoodsTypeLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 1,
                BackgroundColor = Color.LightGray,
                WidthRequest = 150
            };
            goodstypeScroll.Content = GoodsTypeLayout;
            goodsRow.Children.Add(goodstypeScroll);

            var typeDivider = new BoxView
            {
                Color = Color.LightGray,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1
            };
            typeDivider.Triggers.Add(new DataTrigger(typeof(BoxView))
            {
                Binding = new Binding("IsVisible", source: goodstypeScroll),
                Value = true,
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
            });
            typeDivider.Triggers.Add(new DataTrigger(typeof(BoxView))
            {
                Binding = new Binding("IsVisible", source: goodstypeScroll),
                Value = false,
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } }
            });
            goodsRow.Children.Add(typeDivider);

            lv_Goods = new CustomListView();
            Grid.SetRow(lv_Goods, 1);
            lv_Goods.RowHeight = 150;
            lv_Goods.Margin = new Thickness(0, 10, 0, 10);
            lv_Goods.ItemAppearing += Lv_Goods_ItemAppearing;
            lv_Goods.ItemSelected += lv_Goods_ItemSelected;
            lv_Goods.SetBinding(ListView.ItemsSourceProperty, new Binding("Goods"));
            lv_Goods.ItemTemplate = (DataTemplate)Resources["Goods_ListTemplate"];
            goodsRow.Children.Add(lv_Goods);

            goodsArea.Children.Add(goodsRow);
            mainGrid.Children.Add(goodsArea);

            // Cart panel
            goodslayout = new StackLayout
            {
                BackgroundColor = (Color)AppResource("BackGroudBlueColor"),
                Padding = new Thickness(5, 10, 5, 0),
                IsVisible = false
            };
            Grid.SetRow(goodslayout, 2);

            var cartContent = new StackLayout
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            txt_尚无 = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 10, 0, 0),
                Text = "尚无添加商品",
                FontSize = 14d
            };
            txt_尚无.SetBinding(VisualElement.IsVisibleProperty, new Binding("goodsCount",
                converter: (IValueConverter)AppResource("boolToCountConverter"),
                converterParameter: "goodsCount"));
            cartContent.Children.Add(txt_尚无);

            goodslist = new CustomListView
            {
                HeightRequest = 250,
                MinimumHeightRequest = 250,
                IsVisible = false
            };
            goodslist.SetBinding(ListView.ItemsSourceProperty, new Binding("ZhangOutOrders"));
            goodslist.RowHeight = 65;
            goodslist.ItemTemplate = new DataTemplate(CreateGoodsRowCell);
            cartContent.Children.Add(goodslist);

            goodslayout.Children.Add(cartContent);
            mainGrid.Children.Add(goodslayout);

            // Transparent overlay
            transLayout = new StackLayout
            {
                BackgroundColor = (Color)AppResource("TransparentBackColor"),
                IsVisible = false
            };
            Grid.SetRowSpan(transLayout, 2);
            Grid.SetRow(transLayout, 0);
            var overlayTap = new TapGestureRecognizer();
            overlayTap.Tapped += TransLayout_Click;
            transLayout.GestureRecognizers.Add(overlayTap);
            mainGrid.Children.Add(transLayout);

            // Bottom bar
            var bottomBar = new Grid { HeightRequest = 50 };
            Grid.SetRow(bottomBar, 3);
            bottomBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            bottomBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            bottomBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            bottomBar.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            bottomBar.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var bottomDivider = new BoxView
            {
                Color = Color.LightGray,
                HeightRequest = 1,
                Margin = new Thickness(5, 0, 5, 0)
            };
            Grid.SetRow(bottomDivider, 0);
            Grid.SetColumnSpan(bottomDivider, 3);
            bottomBar.Children.Add(bottomDivider);

            btn_购物车 = new Button();
            btn_购物车.SetBinding(Button.TextProperty, new Binding("str购物车标题"));
            btn_购物车.FontSize = 15d;
            Grid.SetColumn(btn_购物车, 0);
            Grid.SetRow(btn_购物车, 1);
            btn_购物车.BackgroundColor = (Color)AppResource("BackGroudBlueColor");
            btn_购物车.BorderRadius = 0;
            btn_购物车.Clicked += TapGestureRecognizer_Tapped;
            btn_购物车.WidthRequest = 110;
            btn_购物车.Margin = new Thickness(5, 0, 0, 0);
            btn_购物车.TextColor = Color.White;
            btn_购物车.VerticalOptions = LayoutOptions.CenterAndExpand;
            btn_购物车.HeightRequest = 46;
            bottomBar.Children.Add(btn_购物车);

            var totalLabel = new Label { Margin = new Thickness(10, 0, 0, 0) };
            Grid.SetColumn(totalLabel, 1);
            Grid.SetRow(totalLabel, 1);
            totalLabel.SetBinding(Label.TextProperty, new Binding("dec总金额", stringFormat: "总金额:{0:0.##}"));
            totalLabel.FontSize = 13d;
            totalLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            bottomBar.Children.Add(totalLabel);

            var confirmButton = new Button
            {
                BackgroundColor = (Color)AppResource("CheckedOrangeColor"),
                Text = "选好了",
                FontSize = 15d,
                BorderRadius = 0,
                TextColor = Color.White,
                WidthRequest = 110,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 46
            };
            Grid.SetRow(confirmButton, 1);
            Grid.SetColumn(confirmButton, 2);
            confirmButton.SetBinding(Button.CommandProperty, new Binding("Confirm_Command"));
            confirmButton.Triggers.Add(new DataTrigger(typeof(Button))
            {
                Binding = new Binding("IsVisible", source: txt_尚无),
                Value = true,
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } }
            });
            confirmButton.Triggers.Add(new DataTrigger(typeof(Button))
            {
                Binding = new Binding("IsVisible", source: txt_尚无),
                Value = false,
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
            });
            bottomBar.Children.Add(confirmButton);

            mainGrid.Children.Add(bottomBar);
            ((Layout<View>)backlayout).Children.Add(mainGrid);

            // Add-to-cart animation marker
            animations = new BoxView
            {
                Color = (Color)AppResource("BackGroudBlueColor"),
                IsVisible = false
            };
            RelativeLayout.SetXConstraint(animations, Constraint.RelativeToParent(parent => parent.Width * 0.5 - 20));
            RelativeLayout.SetYConstraint(animations, Constraint.RelativeToParent(parent => parent.Height * 0.5 - 20));
            RelativeLayout.SetWidthConstraint(animations, Constraint.Constant(40));
            RelativeLayout.SetHeightConstraint(animations, Constraint.Constant(40));
            ((Layout<View>)backlayout).Children.Add(animations);

            ((Layout<View>)root).Children.Add(backlayout);

            // Title bar
            TopTitleBtnView = new TopTitleButtonView();
            RelativeLayout.SetWidthConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(TopTitleBtnView, Constraint.Constant(40));
            Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(TopTitleButtonView.TitleProperty, new Binding("Title"));
            TopTitleBtnView.SetBinding(TopTitleButtonView.CloseCommandProperty, new Binding("BackButton_Command"));
            TopTitleBtnView.SetBinding(TopTitleButtonView.ItemsSourceProperty, new Binding("MenubtnLists"));
            TopTitleBtnView.Triggers.Add(new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowDialogProperty,
                Value = true,
                Setters =
                {
                    new Setter
                    {
                        Property = RelativeLayout.HeightConstraintProperty,
                        Value = Constraint.RelativeToParent(parent => parent.Height)
                    }
                }
            });
            TopTitleBtnView.Triggers.Add(new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowQueryProperty,
                Value = true,
                Setters =
                {
                    new Setter
                    {
                        Property = RelativeLayout.HeightConstraintProperty,
                        Value = Constraint.RelativeToParent(parent => parent.Height)
                    }
                }
            });
            ((Layout<View>)root).Children.Add(TopTitleBtnView);

            Content = root;
        }

        public OrderSelectGoodsView()
        {
            InitializeComponent();
            MessagingCenter.Subscribe<OrderSelectGoodsViewModel, System.Collections.ObjectModel.ObservableCollection<GoodsType上级>>(this, "RefreshGoodsTypeList", (sender, list) =>
            {
                // Cleared first, so each new message replaces the buttons instead of adding a
                // second copy.
                GoodsTypeLayout.Children.Clear();
                foreach (var it in list)
                {
                    AddGoodsTypeButton(it.父级分类, "");
                    // Child categories follow their parent and get a two-space indent, so they
                    // read as nested.
                    foreach (var child in it.子级分类)
                        AddGoodsTypeButton(child, "  ");
                }
            });
        }

        /// <summary>
        /// Null when BindingContext is not an OrderSelectGoodsViewModel; only Entry_TextChanged
        /// checks for that.
        /// </summary>
        OrderSelectGoodsViewModel vm { get { return BindingContext as OrderSelectGoodsViewModel; } }

        void AddGoodsTypeButton(GoodsTypeQuery type, string indent)
        {
            var btn = new Button { Text = indent + type.名称, FontSize = 13d };
            // The lambda captures this call's type, so each button passes its own 分类编号.
            btn.Clicked += (s, e) => vm.RefreshGoods_FromClass_Command.Execute(type.分类编号);
            GoodsTypeLayout.Children.Add(btn);
        }

        void Button_Clicked(object sender, EventArgs e)
        {
            goodstypeScroll.IsVisible = !goodstypeScroll.IsVisible;
        }

        void SearchView_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void Lv_Goods_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Only the last item triggers it: with 20 goods, only Goods[19] appearing runs
            // RefreshGoods_Command.
            if (vm.Goods != null && vm.Goods.Count > 0 && vm.Goods[vm.Goods.Count - 1] == e.Item)
                vm.RefreshGoods_Command.Execute(true);
        }

        void lv_Goods_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises ItemSelected again with null, which this
            // ignores; clearing it also lets the same goods be picked twice.
            if (e.SelectedItem == null)
                return;
            vm.SelectedGoods_Command.Execute(e.SelectedItem);
            lv_Goods.SelectedItem = null;
        }

        void Picture_Click(object sender, EventArgs e)
        {
            vm.QueryPicture_Command.Execute((sender as View).BindingContext);
        }

        //购物车
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The new state comes from goodslayout alone, so all three views always end up equal.
            goodslayout.IsVisible = transLayout.IsVisible = goodslist.IsVisible = !goodslayout.IsVisible;
        }

        void TransLayout_Click(object sender, EventArgs e)
        {
            goodslayout.IsVisible = transLayout.IsVisible = goodslist.IsVisible = false;
        }

        void MenuItem_删除商品行_Clicked(object sender, EventArgs e)
        {
            删除商品行((sender as MenuItem).CommandParameter);
        }

        void ListViewDeleteBtn_click(object sender, EventArgs e)
        {
            删除商品行((sender as ListViewDeleteBtn).Guid);
        }

        void 删除商品行(object guid)
        {
            // A guid that is not a string reaches the lookup as null.
            vm.DeleteZhangIn_Command.Execute(Biz_所有业务.libOut_订单.get_By_GUID(vm.ZhangOutOrders, guid as string));
        }

        void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs for every text change, including ones written by the two-way binding.
            vm?.ZhangIn_HeJi_Command.Execute(null);
        }
    }
}
