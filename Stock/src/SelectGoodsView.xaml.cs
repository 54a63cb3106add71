/*
 * Builds the goods selection page in code: a search row, a category column that can be shown or
 * hidden beside the goods list, a cart panel with a tap-to-close overlay, a bottom bar and a title
 * bar, all bound to the BindingContext. Category buttons are rebuilt whenever SelectGoodsViewModel
 * sends "RefreshGoodsTypeList". Handlers reach the view model through vm, which is null until
 * BindingContext is a SelectGoodsViewModel.
 */
using Frame;
using System;
using System.Linq;
using Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectGoodsView : BaseContentPage
    {
        private void InitializeComponent()
        {
            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 13d });

            var goodsListTemplate = CreateGoodsItemTemplate();

            var resources = new ResourceDictionary();
            resources.Add(labelStyle);
            resources.Add("Goods_ListTemplate", goodsListTemplate);
            Resources = resources;

            var rootLayout = new RelativeLayout();

            backlayout = new RelativeLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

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
            var searchLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(searchLayout, 0);

            var classifyButton = new Button
            {
                Text = "按分类",
                BackgroundColor = (Color)Application.Current.Resources["BackGroudBlueColor"],
                FontSize = 14d,
                BorderRadius = 1,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 40d,
                WidthRequest = 80d
            };
            classifyButton.Clicked += Button_Clicked;
            searchLayout.Children.Add(classifyButton);

            serchView = new SearchView();
            serchView.SetBinding(SearchView.SearchCommandProperty, new Binding("RefreshGoods_Command"));
            serchView.SetBinding(SearchView.TextValueProperty, new Binding("pinYiMa", BindingMode.TwoWay));
            serchView.HorizontalOptions = LayoutOptions.FillAndExpand;
            serchView.TextChanged += SearchView_TextChanged;
            serchView.SetValue(SearchView.FocusCursorProperty, Device.RuntimePlatform == Device.Android);
            searchLayout.Children.Add(serchView);

            mainGrid.Children.Add(searchLayout);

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
                Spacing = 1d,
                BackgroundColor = Color.LightGray,
                WidthRequest = 150d
            };
            goodstypeScroll.Content = GoodsTypeLayout;
            goodsRow.Children.Add(goodstypeScroll);

            var typeSeparator = new BoxView
            {
                Color = Color.LightGray,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1d
            };
            var typeShownTrigger = new DataTrigger(typeof(BoxView))
            {
                Binding = new Binding("IsVisible", source: goodstypeScroll),
                Value = true
            };
            typeShownTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            typeSeparator.Triggers.Add(typeShownTrigger);
            var typeHiddenTrigger = new DataTrigger(typeof(BoxView))
            {
                Binding = new Binding("IsVisible", source: goodstypeScroll),
                Value = false
            };
            typeHiddenTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            typeSeparator.Triggers.Add(typeHiddenTrigger);
            goodsRow.Children.Add(typeSeparator);

            lv_Goods = new CustomListView
            {
                RowHeight = 150,
                Margin = new Thickness(0, 10, 0, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            lv_Goods.ItemSelected += lv_Goods_ItemSelected;
            lv_Goods.SetBinding(ListView.ItemsSourceProperty, new Binding("Goods"));
            lv_Goods.ItemAppearing += Lv_Goods_ItemAppearing;
            lv_Goods.ItemTemplate = goodsListTemplate;
            goodsRow.Children.Add(lv_Goods);

            goodsArea.Children.Add(goodsRow);
            mainGrid.Children.Add(goodsArea);

            // Cart panel
            goodslayout = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["BackGroudBlueColor"],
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
                converter: (IValueConverter)Application.Current.Resources["boolToCountConverter"],
                converterParameter: "goodsCount"));
            cartContent.Children.Add(txt_尚无);

            goodslist = new CustomListView
            {
                HeightRequest = 250d,
                MinimumHeightRequest = 250d,
                IsVisible = false
            };
            goodslist.SetBinding(ListView.ItemsSourceProperty, new Binding("ZhangIns"));
            goodslist.RowHeight = 65;
            goodslist.ItemTemplate = new DataTemplate(CreateCartItemCell);
            cartContent.Children.Add(goodslist);

            goodslayout.Children.Add(cartContent);
            mainGrid.Children.Add(goodslayout);

            // Transparent overlay
            transLayout = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["TransparentBackColor"],
                IsVisible = false
            };
            Grid.SetRowSpan(transLayout, 2);
            Grid.SetRow(transLayout, 0);
            var overlayTap = new TapGestureRecognizer();
            overlayTap.Tapped += TransLayout_Click;
            transLayout.GestureRecognizers.Add(overlayTap);
            mainGrid.Children.Add(transLayout);

            // Bottom bar
            var bottomGrid = new Grid { HeightRequest = 50d };
            Grid.SetRow(bottomGrid, 3);
            bottomGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            bottomGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            bottomGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            bottomGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            bottomGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var bottomLine = new BoxView
            {
                Color = Color.LightGray,
                HeightRequest = 1d,
                Margin = new Thickness(5, 0, 5, 0)
            };
            Grid.SetRow(bottomLine, 0);
            Grid.SetColumnSpan(bottomLine, 3);
            bottomGrid.Children.Add(bottomLine);

            var cartButton = new Button();
            cartButton.SetBinding(Button.TextProperty, new Binding("str购物车标题"));
            cartButton.FontSize = 15d;
            Grid.SetColumn(cartButton, 0);
            Grid.SetRow(cartButton, 1);
            cartButton.BackgroundColor = (Color)Application.Current.Resources["BackGroudBlueColor"];
            cartButton.BorderRadius = 0;
            cartButton.Clicked += TapGestureRecognizer_Tapped;
            cartButton.WidthRequest = 110d;
            cartButton.Margin = new Thickness(5, 0, 0, 0);
            cartButton.TextColor = Color.White;
            cartButton.VerticalOptions = LayoutOptions.CenterAndExpand;
            cartButton.HeightRequest = 46d;
            bottomGrid.Children.Add(cartButton);

            var totalLabel = new Label { Margin = new Thickness(10, 0, 0, 0) };
            Grid.SetColumn(totalLabel, 1);
            Grid.SetRow(totalLabel, 1);
            totalLabel.SetBinding(Label.TextProperty, new Binding("dec总金额", stringFormat: "总金额:{0:0.##}"));
            totalLabel.FontSize = 13d;
            totalLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            bottomGrid.Children.Add(totalLabel);

            var confirmButton = new Button
            {
                BackgroundColor = (Color)Application.Current.Resources["CheckedOrangeColor"],
                Text = "选好了",
                FontSize = 15d,
                BorderRadius = 0,
                TextColor = Color.White,
                WidthRequest = 110d,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 46d
            };
            Grid.SetRow(confirmButton, 1);
            Grid.SetColumn(confirmButton, 2);
            confirmButton.SetBinding(Button.CommandProperty, new Binding("Confirm_Command"));
            var emptyShownTrigger = new DataTrigger(typeof(Button))
            {
                Binding = new Binding("IsVisible", source: txt_尚无),
                Value = true
            };
            emptyShownTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            confirmButton.Triggers.Add(emptyShownTrigger);
            var emptyHiddenTrigger = new DataTrigger(typeof(Button))
            {
                Binding = new Binding("IsVisible", source: txt_尚无),
                Value = false
            };
            emptyHiddenTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            confirmButton.Triggers.Add(emptyHiddenTrigger);
            bottomGrid.Children.Add(confirmButton);

            mainGrid.Children.Add(bottomGrid);

            ((Layout<View>)backlayout).Children.Add(mainGrid);

            animations = new BoxView
            {
                Color = (Color)Application.Current.Resources["BackGroudBlueColor"],
                IsVisible = false
            };
            backlayout.Children.Add(animations,
                Constraint.RelativeToParent(parent => parent.Width * 0.5 - 20),
                Constraint.RelativeToParent(parent => parent.Height * 0.5 - 20),
                Constraint.Constant(40),
                Constraint.Constant(40));

            rootLayout.Children.Add(backlayout,
                yConstraint: Constraint.Constant(40),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height - 40));

            // Title bar
            TopTitleBtnView = new TopTitleButtonView();
            Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(TopTitleButtonView.TitleProperty, new Binding("Title"));
            TopTitleBtnView.SetBinding(TopTitleButtonView.CloseCommandProperty, new Binding("BackButton_Command"));
            TopTitleBtnView.SetBinding(TopTitleButtonView.ItemsSourceProperty, new Binding("MenubtnLists"));
            var dialogTrigger = new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowDialogProperty,
                Value = true
            };
            dialogTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(dialogTrigger);
            var queryTrigger = new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowQueryProperty,
                Value = true
            };
            queryTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(queryTrigger);
            rootLayout.Children.Add(TopTitleBtnView,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.Constant(40));

            thisselectgoodsview = this;
            Content = rootLayout;
        }

        public SelectGoodsView()
        {
            // This must run before the subscription, because the handler writes into
            // GoodsTypeLayout, which InitializeComponent creates.
            InitializeComponent();
            MessagingCenter.Subscribe<SelectGoodsViewModel, System.Collections.ObjectModel.ObservableCollection<GoodsType上级>>(this, "RefreshGoodsTypeList", (sender, list) =>
            {
                // Clearing first keeps repeated messages from stacking duplicate buttons.
                GoodsTypeLayout.Children.Clear();
                foreach (var it in list)
                {
                    // Each parent is added unindented and its children follow with two leading
                    // spaces, so a parent with two children gives three buttons in that order.
                    AddGoodsTypeButton(it.父级分类, "");
                    foreach (var child in it.子级分类)
                        AddGoodsTypeButton(child, "  ");
                }
            });
        }

        SelectGoodsView thisselectgoodsview;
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

        SelectGoodsViewModel vm { get { return BindingContext as SelectGoodsViewModel; } }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The title bar is handed over only when the context is a SelectGoodsViewModel; any
            // other context leaves it unset.
            if (vm != null)
                vm.TitleView = TopTitleBtnView;
        }

        void AddGoodsTypeButton(GoodsTypeQuery type, string indent)
        {
            var btn = new Button { Text = indent + type.名称, FontSize = 13d };
            // Each lambda captures its own type, so a click passes that button's category number.
            btn.Clicked += (s, e) => vm.RefreshGoods_FromClass_Command.Execute(type.分类编号);
            GoodsTypeLayout.Children.Add(btn);
        }

        //购物车的一行
        ViewCell CreateCartItemCell()
        {
            var delete = new MenuItem { Text = "删除商品行" };
            delete.SetBinding(MenuItem.CommandParameterProperty, "Guid");
            // The cart row is matched by comparing its Guid string with the menu item's parameter;
            // with no match the command receives null.
            delete.Clicked += (s, e) => vm.DeleteZhangIn_Command.Execute(vm.ZhangIns.FirstOrDefault(z => z.Guid == (string)((MenuItem)s).CommandParameter));
            var name = new Label { FontSize = 12, FontAttributes = FontAttributes.Bold };
            name.SetBinding(Label.TextProperty, "品名");
            var line = new Label { FontSize = 12 };
            line.SetBinding(Label.TextProperty, new MultiBinding { StringFormat = "进价: {0:0.####} * {1:0.##} = {2:0.##}元", Bindings = { new Binding("进价"), new Binding("数量"), new Binding("金额") } });
            var cell = new ViewCell { View = new StackLayout { Padding = new Thickness(10, 5), Children = { name, line } } };
            cell.ContextActions.Add(delete);
            return cell;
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
            // Only the last item of Goods appearing runs the command, so earlier rows scrolling
            // into view do nothing.
            if (vm.Goods != null && vm.Goods.Count > 0 && vm.Goods[vm.Goods.Count - 1] == e.Item)
                vm.RefreshGoods_Command.Execute(true);
        }

        void lv_Goods_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            vm.SelectedGoods_Command.Execute(e.SelectedItem);
            // Resetting the selection lets the same item be chosen again; the null check above
            // skips the event this reset raises.
            lv_Goods.SelectedItem = null;
        }

        //购物车
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // All three take one flag derived from goodslayout, so the panel, its list and the
            // overlay open and close together.
            goodslayout.IsVisible = transLayout.IsVisible = goodslist.IsVisible = !goodslayout.IsVisible;
        }

        void TransLayout_Click(object sender, EventArgs e)
        {
            goodslayout.IsVisible = transLayout.IsVisible = goodslist.IsVisible = false;
        }

        void Picture_Click(object sender, EventArgs e)
        {
            vm.QueryPicture_Command.Execute(((View)sender).BindingContext);
        }
    }
}
