/*
 * Builds the page in code: a 40-high title bar over a grid holding a date bar, a bound list and a
 * search panel.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    public partial class QueryPiaoOutOrderView : BaseContentPage
    {
        Grid BackLayout;
        DatePicker dp_开始日期, dp_结束日期;
        Picker Picker_时间单位, Picker_仓库选择, Picker_票状态选择;
        CustomListView myListView;
        /// <summary>
        /// Its grid row is given height 0 here.
        /// </summary>
        RelativeLayout SearchLayout;
        TopTitleButtonView TopTitleBtnView;

        private void InitializeComponent()
        {
            var rootLayout = new RelativeLayout();

            BackLayout = new Grid();
            RelativeLayout.SetYConstraint(BackLayout, Constraint.RelativeToParent(parent => parent.Height * 0 + 40));
            RelativeLayout.SetHeightConstraint(BackLayout, Constraint.RelativeToParent(parent => parent.Height * 1 - 40));
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });

            var dateBarLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 0, 10, 0)
            };
            Grid.SetRow(dateBarLayout, 0);

            dp_开始日期 = new DatePicker
            {
                WidthRequest = 90,
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            dp_开始日期.SetBinding(DatePicker.DateProperty, new Binding("开始日期", BindingMode.TwoWay));
            dateBarLayout.Children.Add(dp_开始日期);

            var toLabel = new Label
            {
                Text = "至",
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            dateBarLayout.Children.Add(toLabel);

            dp_结束日期 = new DatePicker
            {
                WidthRequest = 90,
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            dp_结束日期.SetBinding(DatePicker.DateProperty, new Binding("结束日期", BindingMode.TwoWay));
            dateBarLayout.Children.Add(dp_结束日期);

            var dateUnitLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            Picker_时间单位 = new Picker
            {
                FontSize = 14,
                WidthRequest = 70
            };
            Picker_时间单位.SetBinding(Picker.ItemsSourceProperty, new Binding("DateUnits"));
            Picker_时间单位.SetBinding(Picker.SelectedItemProperty, new Binding("DateUnit_Now"));
            dateUnitLayout.Children.Add(Picker_时间单位);

            var dateUnitImage = new Image
            {
                Source = ImageSource.FromFile("xialablue.png"),
                HeightRequest = 25,
                WidthRequest = 25
            };
            var dateUnitTap = new TapGestureRecognizer();
            dateUnitTap.Tapped += Picker_时间单位选择;
            dateUnitImage.GestureRecognizers.Add(dateUnitTap);
            dateUnitLayout.Children.Add(dateUnitImage);

            dateBarLayout.Children.Add(dateUnitLayout);
            BackLayout.Children.Add(dateBarLayout);

            myListView = new CustomListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(myListView, 1);
            myListView.SetBinding(ListView.RowHeightProperty, new Binding("rowHeight"));
            myListView.ItemSelected += listViewTest_ItemSelected;
            myListView.SetBinding(ListView.ItemsSourceProperty, new Binding("PiaoOutQueries"));

            var footerLayout = new StackLayout
            {
                HeightRequest = 30
            };
            var loadAllLabel = new Label
            {
                Text = "已经加载全部",
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            loadAllLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoadAll"));
            footerLayout.Children.Add(loadAllLabel);
            myListView.Footer = footerLayout;

            myListView.ItemTemplate = new DataTemplate(new OrderItemTemplate().LoadDataTemplate);

            BackLayout.Children.Add(myListView);

            SearchLayout = new RelativeLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["TransparentBackColor"]
            };
            Grid.SetRow(SearchLayout, 2);
            var closeSearchTap = new TapGestureRecognizer();
            closeSearchTap.Tapped += CloseSearchLayout;
            SearchLayout.GestureRecognizers.Add(closeSearchTap);

            var searchPanel = new StackLayout
            {
                BackgroundColor = Color.LightGray,
                Spacing = 1
            };
            RelativeLayout.SetXConstraint(searchPanel, Constraint.RelativeToParent(parent => parent.Width * 1 - 300));
            RelativeLayout.SetWidthConstraint(searchPanel, Constraint.RelativeToParent(parent => parent.Width * 0 + 300));
            var searchPanelTap = new TapGestureRecognizer();
            searchPanelTap.Tapped += TapGestureRecognizer_Tapped;
            searchPanel.GestureRecognizers.Add(searchPanelTap);

            var customerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            var customerLabel = new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "顾客名称",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            };
            customerLayout.Children.Add(customerLabel);
            var customerEntry = new Entry
            {
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            customerEntry.SetBinding(Entry.TextProperty, new Binding("CustOmerName", BindingMode.TwoWay));
            customerLayout.Children.Add(customerEntry);
            searchPanel.Children.Add(customerLayout);

            var warehouseLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            var warehouseLabel = new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "仓库",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            };
            warehouseLayout.Children.Add(warehouseLabel);
            Picker_仓库选择 = new Picker
            {
                Title = "请选择仓库",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Picker_仓库选择.SetBinding(Picker.ItemsSourceProperty, new Binding("Libs"));
            Picker_仓库选择.ItemDisplayBinding = new Binding("仓库名称");
            Picker_仓库选择.SetBinding(Picker.SelectedItemProperty, new Binding("Now_Lib", BindingMode.TwoWay));
            Picker_仓库选择.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEnabled仓库"));
            warehouseLayout.Children.Add(Picker_仓库选择);
            var warehouseImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = ImageSource.FromFile("dropdown.png"),
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            warehouseImage.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEnabled仓库"));
            var warehouseTap = new TapGestureRecognizer();
            warehouseTap.Tapped += Picker_仓库选择Tapped;
            warehouseImage.GestureRecognizers.Add(warehouseTap);
            warehouseLayout.Children.Add(warehouseImage);
            searchPanel.Children.Add(warehouseLayout);

            var stateLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            var stateLabel = new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "票状态",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            };
            stateLayout.Children.Add(stateLabel);
            Picker_票状态选择 = new Picker
            {
                Title = "请选择票状态",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Picker_票状态选择.SetBinding(Picker.ItemsSourceProperty, new Binding("PiaoStates"));
            Picker_票状态选择.SetBinding(Picker.SelectedItemProperty, new Binding("Now_PiaoState", BindingMode.TwoWay));
            stateLayout.Children.Add(Picker_票状态选择);
            var stateImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = ImageSource.FromFile("dropdown.png"),
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            var stateTap = new TapGestureRecognizer();
            stateTap.Tapped += Picker_票状态选择Tapped;
            stateImage.GestureRecognizers.Add(stateTap);
            stateLayout.Children.Add(stateImage);
            searchPanel.Children.Add(stateLayout);

            var buttonLayout = new StackLayout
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
            buttonLayout.Children.Add(queryButton);
            searchPanel.Children.Add(buttonLayout);

            ((Layout<View>)SearchLayout).Children.Add(searchPanel);
            BackLayout.Children.Add(SearchLayout);
            ((Layout<View>)rootLayout).Children.Add(BackLayout);

            TopTitleBtnView = new TopTitleButtonView();
            RelativeLayout.SetWidthConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => parent.Width * 1 + 0));
            RelativeLayout.SetHeightConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => parent.Height * 0 + 40));
            Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(TopTitleButtonView.TitleProperty, new Binding("Title"));
            TopTitleBtnView.SetBinding(TopTitleButtonView.ItemsSourceProperty, new Binding("MenubtnLists"));

            var showDialogTrigger = new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowDialogProperty,
                Value = true
            };
            showDialogTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(showDialogTrigger);

            var showQueryTrigger = new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowQueryProperty,
                Value = true
            };
            showQueryTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(showQueryTrigger);

            ((Layout<View>)rootLayout).Children.Add(TopTitleBtnView);

            Content = rootLayout;
        }
    }
}
