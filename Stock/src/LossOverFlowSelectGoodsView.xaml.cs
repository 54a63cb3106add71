/*
 * Builds a goods-picking page in code and drives it through the LossOverFlowSelectGoodsViewModel
 * found in the binding context. The view model sends category lists through MessagingCenter, and
 * the constructor turns them into buttons. The goods list runs RefreshGoods_Command with true when
 * its last item appears. Chosen goods go to a cart panel that the bottom bar toggles, and each
 * cart row is deleted by its Guid.
 */
namespace Stock
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    using System;
    using System.Linq;
    using Frame;
    using Business;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LossOverFlowSelectGoodsView : BaseContentPage
    {
        /// <summary>
        /// Builds the page in code; the title bar is added after backlayout so it draws on top.
        /// </summary>
        private void InitializeComponent()
        {
            thislayout = this;

            var goodsListTemplate = CreateGoodsItemTemplate();
            var resources = new ResourceDictionary();
            var labelStyle = new Style(typeof(Label))
            {
                Setters = { new Setter { Property = Label.FontSizeProperty, Value = 13d } }
            };
            resources.Add(labelStyle);
            resources.Add("Goods_ListTemplate", goodsListTemplate);
            Resources = resources;

            var blueColor = (Color)Application.Current.Resources["BackGroudBlueColor"];
            var transparentColor = (Color)Application.Current.Resources["TransparentBackColor"];
            var orangeColor = (Color)Application.Current.Resources["CheckedOrangeColor"];
            var boolToCountConverter = (IValueConverter)Application.Current.Resources["boolToCountConverter"];

            backlayout = new RelativeLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            RelativeLayout.SetYConstraint(backlayout, Constraint.RelativeToParent(parent => 40d));
            RelativeLayout.SetHeightConstraint(backlayout, Constraint.RelativeToParent(parent => parent.Height - 40d));

            var mainGrid = new Grid { RowSpacing = 0, Padding = new Thickness(5) };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(260) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });

            // Search bar with the category button
            var classifyButton = new Button
            {
                Text = "按分类",
                BackgroundColor = blueColor,
                FontSize = 14,
                BorderRadius = 1,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 40,
                WidthRequest = 80
            };
            classifyButton.Clicked += Button_Clicked;

            serchView = new SearchView { HorizontalOptions = LayoutOptions.FillAndExpand };
            serchView.SetBinding(SearchView.SearchCommandProperty, "RefreshGoods_Command");
            serchView.SetBinding(SearchView.TextValueProperty, "pinYiMa", BindingMode.TwoWay);
            serchView.TextChanged += SearchView_TextChanged;

            var searchBar = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(searchBar, 0);
            searchBar.Children.Add(classifyButton);
            searchBar.Children.Add(serchView);
            mainGrid.Children.Add(searchBar);

            // Categories and goods
            GoodsTypeLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 1,
                BackgroundColor = Color.LightGray,
                WidthRequest = 150
            };
            goodstypeScroll = new ScrollView
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = GoodsTypeLayout
            };

            var separator = new BoxView
            {
                Color = Color.LightGray,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1
            };
            separator.Triggers.Add(new DataTrigger(typeof(BoxView))
            {
                Binding = new Binding("IsVisible", source: goodstypeScroll),
                Value = true,
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
            });
            separator.Triggers.Add(new DataTrigger(typeof(BoxView))
            {
                Binding = new Binding("IsVisible", source: goodstypeScroll),
                Value = false,
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } }
            });

            lv_Goods = new CustomListView
            {
                RowHeight = 150,
                Margin = new Thickness(0, 10, 0, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            lv_Goods.ItemSelected += lv_Goods_ItemSelected;
            lv_Goods.SetBinding(ListView.ItemsSourceProperty, "Goods");
            lv_Goods.ItemAppearing += Lv_Goods_ItemAppearing;
            lv_Goods.ItemTemplate = goodsListTemplate;

            var goodsRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            goodsRow.Children.Add(goodstypeScroll);
            goodsRow.Children.Add(separator);
            goodsRow.Children.Add(lv_Goods);

            var goodsArea = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetRow(goodsArea, 1);
            Grid.SetRowSpan(goodsArea, 2);
            goodsArea.Children.Add(goodsRow);
            mainGrid.Children.Add(goodsArea);

            // Selected goods
            goodslayout = new StackLayout
            {
                BackgroundColor = blueColor,
                Padding = new Thickness(5, 10, 5, 0),
                IsVisible = false
            };
            Grid.SetRow(goodslayout, 2);

            var selectedPanel = new StackLayout
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            txt_尚无 = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 10, 0, 0),
                Text = "尚无添加商品",
                FontSize = 14
            };
            txt_尚无.SetBinding(VisualElement.IsVisibleProperty, new Binding("goodsCount", converter: boolToCountConverter, converterParameter: "goodsCount"));
            selectedPanel.Children.Add(txt_尚无);

            goodslist = new CustomListView
            {
                HeightRequest = 250,
                MinimumHeightRequest = 250,
                IsVisible = false
            };
            goodslist.SetBinding(ListView.ItemsSourceProperty, "ZhangIns");
            goodslist.RowHeight = 65;
            goodslist.ItemTemplate = new DataTemplate(CreateGoodsItemCell);
            selectedPanel.Children.Add(goodslist);

            goodslayout.Children.Add(selectedPanel);
            mainGrid.Children.Add(goodslayout);

            // Overlay that closes the selected goods panel
            transLayout = new StackLayout
            {
                BackgroundColor = transparentColor,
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

            var bottomLine = new BoxView
            {
                Color = Color.LightGray,
                HeightRequest = 1,
                Margin = new Thickness(5, 0, 5, 0)
            };
            Grid.SetRow(bottomLine, 0);
            Grid.SetColumnSpan(bottomLine, 3);
            bottomBar.Children.Add(bottomLine);

            var cartButton = new Button
            {
                FontSize = 15,
                BackgroundColor = blueColor,
                BorderRadius = 0,
                WidthRequest = 110,
                Margin = new Thickness(5, 0, 0, 0),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 46
            };
            cartButton.SetBinding(Button.TextProperty, "str购物车标题");
            Grid.SetColumn(cartButton, 0);
            Grid.SetRow(cartButton, 1);
            cartButton.Clicked += TapGestureRecognizer_Tapped;
            bottomBar.Children.Add(cartButton);

            var totalLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(totalLabel, 1);
            Grid.SetRow(totalLabel, 1);
            totalLabel.SetBinding(Label.TextProperty, new Binding("dec总金额", stringFormat: "总金额:{0:0.##}"));
            bottomBar.Children.Add(totalLabel);

            var confirmButton = new Button
            {
                BackgroundColor = orangeColor,
                Text = "选好了",
                FontSize = 15,
                BorderRadius = 0,
                TextColor = Color.White,
                WidthRequest = 110,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 46
            };
            Grid.SetRow(confirmButton, 1);
            Grid.SetColumn(confirmButton, 2);
            confirmButton.SetBinding(Button.CommandProperty, "Confirm_Command");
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

            // Loading indicator
            animations = new BoxView
            {
                Color = blueColor,
                IsVisible = false
            };
            RelativeLayout.SetXConstraint(animations, Constraint.RelativeToParent(parent => parent.Width * 0.5 - 20d));
            RelativeLayout.SetYConstraint(animations, Constraint.RelativeToParent(parent => parent.Height * 0.5 - 20d));
            RelativeLayout.SetWidthConstraint(animations, Constraint.RelativeToParent(parent => 40d));
            RelativeLayout.SetHeightConstraint(animations, Constraint.RelativeToParent(parent => 40d));
            ((Layout<View>)backlayout).Children.Add(animations);

            // Title bar
            TopTitleBtnView = new TopTitleButtonView();
            RelativeLayout.SetWidthConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => 40d));
            Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(TopTitleButtonView.TitleProperty, "Title");
            TopTitleBtnView.SetBinding(TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");
            TopTitleBtnView.Triggers.Add(new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowDialogProperty,
                Value = true,
                Setters = { new Setter { Property = RelativeLayout.HeightConstraintProperty, Value = Constraint.RelativeToParent(parent => parent.Height) } }
            });
            TopTitleBtnView.Triggers.Add(new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowQueryProperty,
                Value = true,
                Setters = { new Setter { Property = RelativeLayout.HeightConstraintProperty, Value = Constraint.RelativeToParent(parent => parent.Height) } }
            });

            var rootLayout = new RelativeLayout();
            ((Layout<View>)rootLayout).Children.Add(backlayout);
            ((Layout<View>)rootLayout).Children.Add(TopTitleBtnView);
            Content = rootLayout;
        }

        public LossOverFlowSelectGoodsView()
        {
            InitializeComponent();
            // This must follow InitializeComponent, because the handler clears and refills
            // GoodsTypeLayout, which is created there. Parent categories get no indent and their
            // children get two spaces.
            MessagingCenter.Subscribe<LossOverFlowSelectGoodsViewModel, System.Collections.ObjectModel.ObservableCollection<GoodsType上级>>(this, "RefreshGoodsTypeList", (sender, list) =>
            {
                GoodsTypeLayout.Children.Clear();
                foreach (var it in list)
                {
                    AddGoodsTypeButton(it.父级分类, "");
                    foreach (var child in it.子级分类)
                        AddGoodsTypeButton(child, "  ");
                }
            });
        }

        BaseContentPage thislayout;
        RelativeLayout backlayout;
        SearchView serchView;
        ScrollView goodstypeScroll;
        StackLayout GoodsTypeLayout;
        CustomListView lv_Goods;
        StackLayout goodslayout;
        Label txt_尚无;
        CustomListView goodslist;
        StackLayout transLayout;
        BoxView animations;
        TopTitleButtonView TopTitleBtnView;

        LossOverFlowSelectGoodsViewModel vm { get { return BindingContext as LossOverFlowSelectGoodsViewModel; } }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A binding context of another type leaves the title bar unassigned.
            if (vm != null)
                vm.TitleView = TopTitleBtnView;
        }

        void AddGoodsTypeButton(GoodsTypeQuery type, string indent)
        {
            var btn = new Button { Text = indent + type.名称, FontSize = 13d };
            // vm is read when the button is clicked, so the binding context current at that moment
            // is used.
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
            if (vm.Goods != null && vm.Goods.Count > 0 && vm.Goods[vm.Goods.Count - 1] == e.Item)
                vm.RefreshGoods_Command.Execute(true);
        }

        void lv_Goods_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            vm.SelectedGoods_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same goods be picked twice in a row, since
            // ItemSelected fires only when the selection changes.
            lv_Goods.SelectedItem = null;
        }

        //购物车
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The panel, the overlay and the list share one toggle so they stay in step; tapping
            // the overlay hides all three.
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
            // If no line has a matching Guid, FirstOrDefault passes null to the command.
            vm.DeleteZhangIn_Command.Execute(vm.ZhangIns.FirstOrDefault(z => z.Guid == guid as string));
        }

        void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The null check covers text set by the binding before a view model is attached.
            vm?.ZhangIn_HeJi_Command.Execute(null);
        }
    }
}
