/*
 * Builds the query page's view tree in code: a 40-unit title bar over a grid with a date-range
 * bar, a bound result list and a search panel, each control bound by property name to the binding
 * context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;
using Business;
using Acr.UserDialogs;

namespace Stock
{
    public partial class QueryPiaoInView : BaseContentPage
    {
        QueryPiaoInView thislayout;
        DatePicker dp_开始日期, dp_结束日期;
        Picker Picker_时间单位, Picker_仓库, Picker_入库方式, Picker_票状态;
        CustomListView myListView;
        RelativeLayout SearchLayout;
        StackLayout SearchGrid;
        TopTitleButtonView TopTitleBtnView;

        /// <summary>
        /// The search panel sits in a zero-height row, and the title bar is added last so it draws
        /// on top; its triggers stretch it to full page height while a dialog or query shows.
        /// </summary>
        private void InitializeComponent()
        {
            thislayout = this;

            var rootLayout = new RelativeLayout();

            var mainGrid = new Grid();
            RelativeLayout.SetYConstraint(mainGrid, Constraint.RelativeToParent(parent => 40));
            RelativeLayout.SetHeightConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Height - 40));
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });

            // Date range and time unit bar
            var dateBar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 0, 10, 0)
            };
            Grid.SetRow(dateBar, 0);

            dp_开始日期 = new DatePicker { WidthRequest = 90 };
            dp_开始日期.SetBinding(DatePicker.DateProperty, "开始日期", BindingMode.TwoWay);
            dp_开始日期.FontSize = 13;
            dp_开始日期.VerticalOptions = LayoutOptions.CenterAndExpand;
            dateBar.Children.Add(dp_开始日期);

            var toLabel = new Label
            {
                Text = "至",
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            dateBar.Children.Add(toLabel);

            dp_结束日期 = new DatePicker { WidthRequest = 90 };
            dp_结束日期.SetBinding(DatePicker.DateProperty, "结束日期", BindingMode.TwoWay);
            dp_结束日期.FontSize = 13;
            dp_结束日期.VerticalOptions = LayoutOptions.CenterAndExpand;
            dateBar.Children.Add(dp_结束日期);

            var dateUnitLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            Picker_时间单位 = new Picker();
            Picker_时间单位.SetBinding(Picker.ItemsSourceProperty, "DateUnits");
            Picker_时间单位.FontSize = 14;
            Picker_时间单位.WidthRequest = 70;
            Picker_时间单位.SetBinding(Picker.SelectedItemProperty, "DateUnit_Now");
            dateUnitLayout.Children.Add(Picker_时间单位);

            var dateUnitIcon = new Image
            {
                Source = "xialablue.png",
                HeightRequest = 25,
                WidthRequest = 25
            };
            var dateUnitTap = new TapGestureRecognizer();
            dateUnitTap.Tapped += Picker_时间单位选择;
            dateUnitIcon.GestureRecognizers.Add(dateUnitTap);
            dateUnitLayout.Children.Add(dateUnitIcon);

            dateBar.Children.Add(dateUnitLayout);
            mainGrid.Children.Add(dateBar);

            // Result list
            myListView = new CustomListView();
            Grid.SetRow(myListView, 1);
            myListView.SetBinding(ListView.RowHeightProperty, "rowHeight");
            myListView.ItemSelected += listViewTest_ItemSelected;
            myListView.SetBinding(ListView.ItemsSourceProperty, "piaoInQueries");
            myListView.VerticalOptions = LayoutOptions.FillAndExpand;

            var footer = new StackLayout { HeightRequest = 30 };
            var loadAllLabel = new Label
            {
                Text = "已经加载全部",
                FontSize = 14
            };
            loadAllLabel.SetBinding(VisualElement.IsVisibleProperty, "IsLoadAll");
            loadAllLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            loadAllLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            footer.Children.Add(loadAllLabel);
            myListView.Footer = footer;

            var itemTemplateLoader = new PiaoItemTemplate { root = this };
            var itemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
            itemTemplateLoader.parentValues = new object[] { itemTemplate, myListView, mainGrid, rootLayout, this };
            myListView.ItemTemplate = itemTemplate;
            mainGrid.Children.Add(myListView);

            // Search panel
            SearchLayout = new RelativeLayout();
            Grid.SetRow(SearchLayout, 2);
            SearchLayout.BackgroundColor = (Color)FindStaticResource("TransparentBackColor");
            var closeSearchTap = new TapGestureRecognizer();
            closeSearchTap.Tapped += CloseSearchLayout;
            SearchLayout.GestureRecognizers.Add(closeSearchTap);

            SearchGrid = new StackLayout();
            RelativeLayout.SetXConstraint(SearchGrid, Constraint.RelativeToParent(parent => parent.Width - 300));
            RelativeLayout.SetWidthConstraint(SearchGrid, Constraint.RelativeToParent(parent => 300));
            SearchGrid.BackgroundColor = Color.LightGray;
            SearchGrid.Spacing = 1;
            var searchGridTap = new TapGestureRecognizer();
            searchGridTap.Tapped += TapGestureRecognizer_Tapped;
            SearchGrid.GestureRecognizers.Add(searchGridTap);

            // Supplier
            var supplierRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            var supplierLabel = new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "供应商名称",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            };
            supplierRow.Children.Add(supplierLabel);
            var supplierEntry = new Entry { FontSize = 14 };
            supplierEntry.SetBinding(Entry.TextProperty, "供应商名称", BindingMode.TwoWay);
            supplierEntry.VerticalOptions = LayoutOptions.CenterAndExpand;
            supplierEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
            supplierRow.Children.Add(supplierEntry);
            SearchGrid.Children.Add(supplierRow);

            // Warehouse
            var warehouseRow = new StackLayout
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
            warehouseRow.Children.Add(warehouseLabel);
            Picker_仓库 = new Picker
            {
                Title = "请选择仓库",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Picker_仓库.SetBinding(Picker.ItemsSourceProperty, "Libs");
            Picker_仓库.SetBinding(Picker.SelectedItemProperty, "Lib_Now", BindingMode.TwoWay);
            Picker_仓库.ItemDisplayBinding = new Binding("仓库名称");
            Picker_仓库.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled仓库");
            warehouseRow.Children.Add(Picker_仓库);
            var warehouseIcon = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            warehouseIcon.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled仓库");
            var warehouseTap = new TapGestureRecognizer();
            warehouseTap.Tapped += Picker_仓库Tapped;
            warehouseIcon.GestureRecognizers.Add(warehouseTap);
            warehouseRow.Children.Add(warehouseIcon);
            SearchGrid.Children.Add(warehouseRow);

            // Receipt method
            var receiptMethodRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            var receiptMethodLabel = new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "入库方式",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            };
            receiptMethodRow.Children.Add(receiptMethodLabel);
            Picker_入库方式 = new Picker
            {
                Title = "请选择入库方式",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Picker_入库方式.SetBinding(Picker.ItemsSourceProperty, "入库方式s");
            Picker_入库方式.SetBinding(Picker.SelectedItemProperty, "入库方式_Now", BindingMode.TwoWay);
            receiptMethodRow.Children.Add(Picker_入库方式);
            var receiptMethodIcon = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            var receiptMethodTap = new TapGestureRecognizer();
            receiptMethodTap.Tapped += Picker_入库方式Tapped;
            receiptMethodIcon.GestureRecognizers.Add(receiptMethodTap);
            receiptMethodRow.Children.Add(receiptMethodIcon);
            SearchGrid.Children.Add(receiptMethodRow);

            // Invoice status
            var invoiceStatusRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            var invoiceStatusLabel = new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "票状态",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            };
            invoiceStatusRow.Children.Add(invoiceStatusLabel);
            Picker_票状态 = new Picker
            {
                Title = "请选择票状态",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Picker_票状态.SetBinding(Picker.ItemsSourceProperty, "票状态s");
            Picker_票状态.SetBinding(Picker.SelectedItemProperty, "票状态_Now", BindingMode.TwoWay);
            invoiceStatusRow.Children.Add(Picker_票状态);
            var invoiceStatusIcon = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            var invoiceStatusTap = new TapGestureRecognizer();
            invoiceStatusTap.Tapped += Picker_票状态Tapped;
            invoiceStatusIcon.GestureRecognizers.Add(invoiceStatusTap);
            invoiceStatusRow.Children.Add(invoiceStatusIcon);
            SearchGrid.Children.Add(invoiceStatusRow);

            // Query button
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
                FontSize = 16
            };
            queryButton.Clicked += Button_Clicked;
            queryButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            queryButton.VerticalOptions = LayoutOptions.CenterAndExpand;
            queryButton.Margin = new Thickness(40, 2, 40, 2);
            queryButton.Style = (Style)FindStaticResource("BlackFontColorBtn");
            buttonRow.Children.Add(queryButton);
            SearchGrid.Children.Add(buttonRow);

            ((Layout<View>)SearchLayout).Children.Add(SearchGrid);
            mainGrid.Children.Add(SearchLayout);
            ((Layout<View>)rootLayout).Children.Add(mainGrid);

            // Title bar
            TopTitleBtnView = new TopTitleButtonView();
            RelativeLayout.SetWidthConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => 40));
            Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(TopTitleButtonView.TitleProperty, "Title");
            TopTitleBtnView.SetBinding(TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");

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

        /// <summary>
        /// Looks in the page's own Resources first, then falls back to the application-wide
        /// dictionary.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
