/*
 * Builds the goods page in code: a 40-high title bar over a grid holding a search bar, a bound
 * goods list, and a filter panel in a zero-height row.
 */
using Xamarin.Forms;
using Frame;

namespace Stock
{
    public partial class GoodsManagerView
    {
        #region 控件
        private TapGestureRecognizer btn_搜索;
        private Entry SearchEntry;
        private Image btn_dele;
        private CustomListView Goods_listView;
        private RelativeLayout SearchLayout;
        private StackLayout SearchGrid;
        private Picker Picker_品牌;
        private Picker Picker_下架状态;
        private TopTitleButtonView TopTitleBtnView;
        #endregion

        #region 界面布局
        private void InitializeComponent()
        {
            var RootLayout = new RelativeLayout();

            var MainGrid = new Grid { RowSpacing = 0 };
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });

            var ListLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(ListLayout, 0);

            #region 顶部搜索栏
            var SearchBarBorder = new StackLayout
            {
                BackgroundColor = Color.LightGray,
                Padding = new Thickness(1),
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var SearchBar = new StackLayout
            {
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(5, 0, 5, 0),
                BackgroundColor = Color.White
            };

            var ScanImage = new Image
            {
                Source = "grayscan.png",
                Margin = new Thickness(5),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 36,
                WidthRequest = 36
            };
            var ScanTap = new TapGestureRecognizer();
            ScanTap.SetBinding(TapGestureRecognizer.CommandProperty, "ScanGoods_Command");
            ScanImage.GestureRecognizers.Add(ScanTap);
            SearchBar.Children.Add(ScanImage);

            SearchBar.Children.Add(new BoxView { Color = Color.LightGray, HeightRequest = 50, WidthRequest = 1 });

            var EntryLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                HeightRequest = 42,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(5)
            };
            var QueryImage = new Image
            {
                Source = "shensequery.png",
                HeightRequest = 30,
                WidthRequest = 30,
                Margin = new Thickness(5, 0, 0, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            btn_搜索 = new TapGestureRecognizer();
            btn_搜索.Tapped += Btn_搜索_Tapped;
            QueryImage.GestureRecognizers.Add(btn_搜索);
            EntryLayout.Children.Add(QueryImage);

            var EntryInnerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            SearchEntry = new Entry
            {
                Placeholder = "拼音码/条码/名称",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 42,
                FontSize = 13,
                ReturnType = ReturnType.Search
            };
            SearchEntry.SetBinding(Entry.TextProperty, "关键字");
            SearchEntry.TextChanged += SearchEntry_TextChanged;
            SearchEntry.Completed += Search_Completed;
            EntryInnerLayout.Children.Add(SearchEntry);

            btn_dele = new Image
            {
                IsVisible = false,
                Source = "dele.png",
                HeightRequest = 20,
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(btn_dele, 1);
            var DeleteTap = new TapGestureRecognizer();
            DeleteTap.Tapped += DeleteEntryText_Click;
            btn_dele.GestureRecognizers.Add(DeleteTap);
            EntryInnerLayout.Children.Add(btn_dele);

            EntryLayout.Children.Add(EntryInnerLayout);
            SearchBar.Children.Add(EntryLayout);

            SearchBar.Children.Add(new BoxView { Color = Color.LightGray, HeightRequest = 50, WidthRequest = 1 });

            var FilterImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Source = "shaixuan.png",
                HeightRequest = 36,
                WidthRequest = 36,
                Margin = new Thickness(0, 5, 5, 5)
            };
            var FilterTap = new TapGestureRecognizer();
            FilterTap.SetBinding(TapGestureRecognizer.CommandProperty, "SearchGoods_Command");
            FilterImage.GestureRecognizers.Add(FilterTap);
            SearchBar.Children.Add(FilterImage);

            SearchBarBorder.Children.Add(SearchBar);
            ListLayout.Children.Add(SearchBarBorder);
            #endregion

            #region 商品列表
            Goods_listView = new CustomListView { BackgroundColor = Color.White };
            Goods_listView.SetBinding(ListView.RowHeightProperty, "rowHeight");
            Goods_listView.ItemAppearing += ListView_ItemAppearing;
            Goods_listView.ItemSelected += Goods_listView_ItemSelected;
            Goods_listView.SetBinding(ListView.ItemsSourceProperty, "GoodsQueries");

            var FooterLayout = new StackLayout { HeightRequest = 30 };
            var LoadAllLabel = new Label
            {
                Text = "已经加载全部",
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            LoadAllLabel.SetBinding(VisualElement.IsVisibleProperty, "IsLoadAll");
            FooterLayout.Children.Add(LoadAllLabel);
            Goods_listView.Footer = FooterLayout;

            Goods_listView.ItemTemplate = new DataTemplate(new GoodsItemTemplate { root = this }.LoadDataTemplate);
            ListLayout.Children.Add(Goods_listView);
            #endregion

            MainGrid.Children.Add(ListLayout);

            #region 筛选界面
            SearchLayout = new RelativeLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["TransparentBackColor"]
            };
            Grid.SetRow(SearchLayout, 1);
            var CloseTap = new TapGestureRecognizer();
            CloseTap.Tapped += CloseSearchLayout_Click;
            SearchLayout.GestureRecognizers.Add(CloseTap);

            SearchGrid = new StackLayout
            {
                Padding = new Thickness(0, 1, 0, 1),
                BackgroundColor = Color.LightGray,
                Spacing = 1
            };
            var SearchGridTap = new TapGestureRecognizer();
            SearchGridTap.Tapped += TapGestureRecognizer_Tapped;
            SearchGrid.GestureRecognizers.Add(SearchGridTap);

            //商品分类
            var ClassLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            var ClassTap = new TapGestureRecognizer();
            ClassTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectGoodsClass_Command");
            ClassLayout.GestureRecognizers.Add(ClassTap);
            ClassLayout.Children.Add(new Label
            {
                WidthRequest = 75,
                FontSize = 13,
                Text = "商品分类",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(8, 0, 0, 0)
            });
            var ClassNameLabel = new Label
            {
                FontSize = 13,
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            ClassNameLabel.SetBinding(Label.TextProperty, "商品分类_Now.名称");
            ClassLayout.Children.Add(ClassNameLabel);
            ClassLayout.Children.Add(new Image
            {
                Source = "jiantou.png",
                Margin = new Thickness(0, 0, 5, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 24,
                WidthRequest = 24
            });
            SearchGrid.Children.Add(ClassLayout);

            //品牌
            var BrandLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            BrandLayout.Children.Add(new Label
            {
                WidthRequest = 70,
                FontSize = 13,
                Text = "品牌",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(8, 0, 0, 0)
            });
            Picker_品牌 = new Picker
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 13,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Title = "请选择商品品牌",
                ItemDisplayBinding = new Binding("名称")
            };
            Picker_品牌.SetBinding(Picker.ItemsSourceProperty, "品牌List");
            Picker_品牌.SetBinding(Picker.SelectedItemProperty, "品牌List_Now", BindingMode.TwoWay);
            BrandLayout.Children.Add(Picker_品牌);
            var BrandDropImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            var BrandTap = new TapGestureRecognizer();
            BrandTap.Tapped += Picker_品牌Tapped;
            BrandDropImage.GestureRecognizers.Add(BrandTap);
            BrandLayout.Children.Add(BrandDropImage);
            SearchGrid.Children.Add(BrandLayout);

            //状态
            var StateLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            StateLayout.Children.Add(new Label
            {
                WidthRequest = 70,
                FontSize = 13,
                Text = "状态",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(8, 0, 0, 0)
            });
            Picker_下架状态 = new Picker
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 13,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Title = "请选择商品状态"
            };
            Picker_下架状态.SetBinding(Picker.ItemsSourceProperty, "商品状态List");
            Picker_下架状态.SetBinding(Picker.SelectedItemProperty, "商品状态List_Now", BindingMode.TwoWay);
            StateLayout.Children.Add(Picker_下架状态);
            var StateDropImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            var StateTap = new TapGestureRecognizer();
            StateTap.Tapped += Picker_下架状态Tapped;
            StateDropImage.GestureRecognizers.Add(StateTap);
            StateLayout.Children.Add(StateDropImage);
            SearchGrid.Children.Add(StateLayout);

            //确定
            var ButtonLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 44,
                BackgroundColor = Color.White
            };
            var ConfirmButton = new Button
            {
                HeightRequest = 40,
                Text = "确定",
                FontSize = 15,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(40, 2, 40, 2),
                Style = (Style)Application.Current.Resources["BlackFontColorBtn"]
            };
            ConfirmButton.Clicked += Button_Clicked;
            ButtonLayout.Children.Add(ConfirmButton);
            SearchGrid.Children.Add(ButtonLayout);

            SearchLayout.Children.Add(SearchGrid,
                Constraint.RelativeToParent(parent => parent.Width - 300),
                null,
                Constraint.Constant(300));
            #endregion

            MainGrid.Children.Add(SearchLayout);

            RootLayout.Children.Add(MainGrid,
                null,
                Constraint.Constant(40),
                null,
                Constraint.RelativeToParent(parent => parent.Height - 40));

            #region 顶部标题栏
            TopTitleBtnView = new TopTitleButtonView();
            Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(TopTitleButtonView.TitleProperty, "Title");
            TopTitleBtnView.SetBinding(TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");

            var DialogTrigger = new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowDialogProperty,
                Value = true
            };
            DialogTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(DialogTrigger);

            var QueryTrigger = new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowQueryProperty,
                Value = true
            };
            QueryTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(QueryTrigger);

            RootLayout.Children.Add(TopTitleBtnView,
                null,
                null,
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.Constant(40));
            #endregion

            Content = RootLayout;
        }
        #endregion
    }
}
