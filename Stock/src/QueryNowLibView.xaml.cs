/*
 * Builds the stock list page in code, and turns its taps, search-entry events and list scrolling
 * into calls on the view model's commands. Every search path ends in search(), which hides the
 * filter panel and runs RefreshNowLib_Command with false. Reaching the last loaded row runs the
 * same command with true. Handlers use vm without null checks, so the BindingContext must already
 * be a QueryNowLibViewModel.
 */
using Frame;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Business;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryNowLibView : BaseContentPage
    {
        /// <summary>
        /// Null until the BindingContext is a QueryNowLibViewModel.
        /// </summary>
        QueryNowLibViewModel vm { get { return BindingContext as QueryNowLibViewModel; } }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Hands the view model the title bar built in InitializeComponent.
            if (vm != null)
                vm.TitleView = TopTitleBtnView;
        }

        void Btn_搜索_Tapped(object sender, EventArgs e)
        {
            search();
        }

        void listViewTest_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            vm.QueryNowLibDetail_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again; the null selection this
            // raises is skipped by the early return above.
            ListView_库存列表.SelectedItem = null;
        }


        async void Picker_仓库选择Tapped(object sender, EventArgs e)
        {
           String s= await DisplayActionSheet(null, null,null,vm.Libs.Select(p=>p.仓库名称).ToArray());
            // If the sheet is dismissed, no name matches and Lib_Now becomes null.
            vm.Lib_Now = vm.Libs.FirstOrDefault(p => p.仓库名称 == s);
        }

  

        void Picker_运算符Tapped(object sender, EventArgs e)
        {
            Picker_运算符.Focus();
        }

        void CloseSearchLayout_Click(object sender, EventArgs e)
        { 
            SearchLayout.IsVisible = false;
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e){}


        
        /// <summary>
        /// Clearing the text also drops the category filter, then reruns the search so the full
        /// list comes back.
        /// </summary>
        void DeleteEntryText_Click(object sender, EventArgs e)
        {
            btn_dele.IsVisible = false;
            SearchEntry.Text = "";
            vm.商品分类_Now = null;
            search();
           
        }

        void Search_Completed(object sender, EventArgs e)
        {
            search();
        }

        void ListView_库存列表_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Runs only when the item appearing is the last one in Nowlibs and IsLoadAll is false:
            // with 20 rows loaded, the twentieth row appearing runs the command.
            if (vm.Nowlibs.Count > 0 && vm.Nowlibs[vm.Nowlibs.Count - 1] == e.Item && !vm.IsLoadAll)
                vm.RefreshNowLib_Command.Execute(true);
        }

        void search()
        {
            SearchLayout.IsVisible = false;
            vm.RefreshNowLib_Command.Execute(false);
        }

        void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            btn_dele.IsVisible = !string.IsNullOrEmpty(e.NewTextValue);
        }

        /// <summary>
        /// 按钮查询
        /// </summary>
        void Button_Clicked(object sender, EventArgs e)
        {
            search();
        }

        TapGestureRecognizer btn_搜索;
        Entry SearchEntry;
        Image btn_dele;
        CustomListView ListView_库存列表;
        RelativeLayout SearchLayout;
        StackLayout SearchGrid;
        Picker Picker_仓库选择;
        Picker Picker_运算符;
        TopTitleButtonView TopTitleBtnView;

        /// <summary>
        /// SearchLayout starts in grid row 1, whose height is 0, so it stays unseen until the
        /// NowLibSearch message moves it to row 0. The content sits 40 below the top, under the
        /// 40-high title bar; the title bar's triggers stretch it to full height while its dialog
        /// or query is shown.
        /// </summary>
        void InitializeComponent()
        {
            var iosTemplate = CreateGoodsItemTemplate();
            Resources.Add("iostemp", iosTemplate);

            var androidTemplate = new DataTemplate(CreateGoodsCell);
            Resources.Add("androidtemp", androidTemplate);

            // 顶部搜索栏
            var scanImage = new Image
            {
                Source = "grayscan.png",
                Margin = new Thickness(5),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 36,
                WidthRequest = 36
            };
            var scanTap = new TapGestureRecognizer();
            scanTap.SetBinding(TapGestureRecognizer.CommandProperty, "ScanGoods_Command");
            scanImage.GestureRecognizers.Add(scanTap);

            var leftSeparator = new BoxView { Color = Color.LightGray, HeightRequest = 50, WidthRequest = 1 };

            var searchImage = new Image
            {
                Source = "shensequery.png",
                HeightRequest = 30,
                WidthRequest = 30,
                Margin = new Thickness(5, 0, 0, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            btn_搜索 = new TapGestureRecognizer();
            btn_搜索.Tapped += Btn_搜索_Tapped;
            searchImage.GestureRecognizers.Add(btn_搜索);

            SearchEntry = new Entry
            {
                Placeholder = "拼音码/条码/名称",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 42,
                FontSize = 13,
                ReturnType = ReturnType.Search
            };
            SearchEntry.SetBinding(Entry.TextProperty, "查询条件");
            SearchEntry.TextChanged += SearchEntry_TextChanged;
            SearchEntry.Completed += Search_Completed;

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
            var deleteTap = new TapGestureRecognizer();
            deleteTap.Tapped += DeleteEntryText_Click;
            btn_dele.GestureRecognizers.Add(deleteTap);

            var entryLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            entryLayout.Children.Add(SearchEntry);
            entryLayout.Children.Add(btn_dele);

            var searchBox = new StackLayout
            {
                BackgroundColor = Color.White,
                HeightRequest = 42,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(5)
            };
            searchBox.Children.Add(searchImage);
            searchBox.Children.Add(entryLayout);

            var rightSeparator = new BoxView { Color = Color.LightGray, HeightRequest = 50, WidthRequest = 1 };

            var filterImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Source = "shaixuan.png",
                HeightRequest = 36,
                WidthRequest = 36,
                Margin = new Thickness(0, 5, 5, 5)
            };
            var filterTap = new TapGestureRecognizer();
            filterTap.SetBinding(TapGestureRecognizer.CommandProperty, "SearchGoods_Command");
            filterImage.GestureRecognizers.Add(filterTap);

            var toolbar = new StackLayout
            {
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(5, 0, 5, 0),
                BackgroundColor = Color.White
            };
            toolbar.Children.Add(scanImage);
            toolbar.Children.Add(leftSeparator);
            toolbar.Children.Add(searchBox);
            toolbar.Children.Add(rightSeparator);
            toolbar.Children.Add(filterImage);

            var toolbarBorder = new StackLayout
            {
                BackgroundColor = Color.LightGray,
                Padding = new Thickness(1),
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            toolbarBorder.Children.Add(toolbar);

            // 库存列表
            ListView_库存列表 = new CustomListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(ListView_库存列表, 0);
            ListView_库存列表.SetBinding(ListView.RowHeightProperty, "rowHeight");
            ListView_库存列表.ItemAppearing += ListView_库存列表_ItemAppearing;
            ListView_库存列表.SetBinding(ListView.ItemsSourceProperty, "Nowlibs");
            ListView_库存列表.ItemSelected += listViewTest_ItemSelected;

            var loadedAllLabel = new Label
            {
                Text = "已经加载全部",
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            loadedAllLabel.SetBinding(VisualElement.IsVisibleProperty, "IsLoadAll");
            var footer = new StackLayout { HeightRequest = 30 };
            footer.Children.Add(loadedAllLabel);
            ListView_库存列表.Footer = footer;

            ListView_库存列表.ItemTemplate = new OnPlatform<DataTemplate>
            {
                iOS = iosTemplate,
                Android = androidTemplate
            };

            var listLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(listLayout, 0);
            listLayout.Children.Add(toolbarBorder);
            listLayout.Children.Add(ListView_库存列表);

            // 条件搜索区域
            SearchLayout = new RelativeLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["TransparentBackColor"]
            };
            Grid.SetRow(SearchLayout, 1);
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += CloseSearchLayout_Click;
            SearchLayout.GestureRecognizers.Add(closeTap);

            SearchGrid = new StackLayout
            {
                Padding = new Thickness(0, 15, 0, 15),
                BackgroundColor = Color.LightGray,
                Spacing = 1
            };
            var searchGridTap = new TapGestureRecognizer();
            searchGridTap.Tapped += TapGestureRecognizer_Tapped;
            SearchGrid.GestureRecognizers.Add(searchGridTap);

            var categoryRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            var categoryTap = new TapGestureRecognizer();
            categoryTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectGoodsClass_Command");
            categoryRow.GestureRecognizers.Add(categoryTap);
            categoryRow.Children.Add(new Label
            {
                WidthRequest = 75,
                FontSize = 13,
                Text = "商品分类",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(8, 0, 0, 0)
            });
            var categoryNameLabel = new Label
            {
                FontSize = 13,
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            categoryNameLabel.SetBinding(Label.TextProperty, "商品分类_Now.名称");
            categoryRow.Children.Add(categoryNameLabel);
            categoryRow.Children.Add(new Image
            {
                Source = "jiantou.png",
                Margin = new Thickness(0, 0, 5, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 24,
                WidthRequest = 24
            });
            SearchGrid.Children.Add(categoryRow);

            var warehouseRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            warehouseRow.SetBinding(VisualElement.IsVisibleProperty, "是否为网络版");
            warehouseRow.Children.Add(new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "仓库",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            });
            Picker_仓库选择 = new Picker
            {
                Title = "请选择仓库",
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemDisplayBinding = new Binding("仓库名称")
            };
            Picker_仓库选择.SetBinding(Picker.ItemsSourceProperty, "Libs");
            Picker_仓库选择.SetBinding(Picker.SelectedItemProperty, "Lib_Now", BindingMode.TwoWay);
            Picker_仓库选择.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled仓库");
            warehouseRow.Children.Add(Picker_仓库选择);
            var warehouseDropDown = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            warehouseDropDown.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled仓库");
            var warehouseTap = new TapGestureRecognizer();
            warehouseTap.Tapped += Picker_仓库选择Tapped;
            warehouseDropDown.GestureRecognizers.Add(warehouseTap);
            warehouseRow.Children.Add(warehouseDropDown);
            SearchGrid.Children.Add(warehouseRow);

            var quantityRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            quantityRow.Children.Add(new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "库存数量",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            });
            Picker_运算符 = new Picker
            {
                Title = "请选择运算符号",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 60,
                FontSize = 14
            };
            Picker_运算符.SetBinding(Picker.ItemsSourceProperty, "运算符s");
            Picker_运算符.SetBinding(Picker.SelectedItemProperty, "运算符_Now", BindingMode.TwoWay);
            quantityRow.Children.Add(Picker_运算符);
            var operatorDropDown = new Image
            {
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(2, 2, 2, 2)
            };
            var operatorTap = new TapGestureRecognizer();
            operatorTap.Tapped += Picker_运算符Tapped;
            operatorDropDown.GestureRecognizers.Add(operatorTap);
            quantityRow.Children.Add(operatorDropDown);
            var quantityEntry = new Entry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Keyboard = Keyboard.Numeric,
                FontSize = 14
            };
            quantityEntry.SetBinding(Entry.TextProperty, "库存数量");
            quantityRow.Children.Add(quantityEntry);
            SearchGrid.Children.Add(quantityRow);

            var buttonRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 44,
                BackgroundColor = Color.White
            };
            var queryButton = new Button
            {
                HeightRequest = 40,
                Text = "查询",
                FontSize = 16,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(40, 2, 40, 2),
                Style = (Style)Application.Current.Resources["BlackFontColorBtn"]
            };
            queryButton.Clicked += Button_Clicked;
            buttonRow.Children.Add(queryButton);
            SearchGrid.Children.Add(buttonRow);

            SearchLayout.Children.Add(SearchGrid,
                xConstraint: Constraint.RelativeToParent(parent => parent.Width - 300),
                widthConstraint: Constraint.Constant(300));

            var contentGrid = new Grid();
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
            contentGrid.Children.Add(listLayout);
            contentGrid.Children.Add(SearchLayout);

            var rootLayout = new RelativeLayout();
            rootLayout.Children.Add(contentGrid,
                yConstraint: Constraint.Constant(40),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height - 40));

            // 顶部标题按钮
            TopTitleBtnView = new TopTitleButtonView();
            Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(TopTitleButtonView.TitleProperty, "Title");
            TopTitleBtnView.SetBinding(TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");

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

            Content = rootLayout;
        }
       
    }
    
}
