/*
 * Builds the whole query page in code: a 40-unit title bar on top and, below it, a three-row grid
 * holding a date-range bar, the result list and a search panel with a keyword box, three pickers
 * and a query button. Every input is tied by binding path to the page's BindingContext, so values
 * move through bindings, not through these fields. User actions go to handlers on the partial
 * class: date-unit tap, list selection and appearing, backdrop and panel taps, picker taps and the
 * query click. BuildLayout must run after the XAML resources are loaded, because it reads the row
 * template from Resources.
 */
using Business;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    public partial class QueryZhangOutView : BaseContentPage
    {
        /// <summary>
        /// Controls kept as fields so other parts of the partial class can reach them after
        /// BuildLayout has run; each is null until then.
        /// </summary>
        Grid BackLayout;
        DatePicker dp_开始日期, dp_结束日期;
        Picker Picker_时间单位, Picker_仓库选择, Picker_销售方式选择, Picker_票状态选择;
        CustomListView ZhangOutListView;
        RelativeLayout SearchLayout;
        TopTitleButtonView TopTitleBtnView;

        // 页面在 XAML 的资源（行模板）之后建立
        private void BuildLayout()
        {
            // ResourceDictionary.Add throws on a duplicate key, so a second call to BuildLayout on
            // the same page would fail here.
            Resources.Add("FalseValue", false);

            var rootLayout = new RelativeLayout();

            BackLayout = new Grid();
            // Row heights: 60 for the date bar, the remaining space for the list, and 0 for the
            // search panel. With a page 640 tall, BackLayout gets 600, so the list row gets 600 -
            // 60 - 0 = 540.
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            // The search row starts at zero height, so SearchLayout takes no space when the page
            // is first built.
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });

            // Date range and time unit bar
            var dateBar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 0, 10, 0)
            };
            Grid.SetRow(dateBar, 0);

            dp_开始日期 = new DatePicker
            {
                WidthRequest = 90,
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // Two-way, so a date picked here is written back to the 开始日期 source property, and
            // changes to that property show up in the picker.
            dp_开始日期.SetBinding(DatePicker.DateProperty, "开始日期", BindingMode.TwoWay);
            dateBar.Children.Add(dp_开始日期);

            var toLabel = new Label
            {
                Text = "至",
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            dateBar.Children.Add(toLabel);

            dp_结束日期 = new DatePicker
            {
                WidthRequest = 90,
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            dp_结束日期.SetBinding(DatePicker.DateProperty, "结束日期", BindingMode.TwoWay);
            dateBar.Children.Add(dp_结束日期);

            var unitLayout = new StackLayout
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
            // The picker lists DateUnits, and the selected entry is tied to DateUnit_Now. No mode
            // is given, so the property's default binding mode applies.
            Picker_时间单位.SetBinding(Picker.ItemsSourceProperty, "DateUnits");
            Picker_时间单位.SetBinding(Picker.SelectedItemProperty, "DateUnit_Now");
            unitLayout.Children.Add(Picker_时间单位);

            var unitImage = new Image
            {
                Source = ImageSource.FromFile("xialablue.png"),
                HeightRequest = 25,
                WidthRequest = 25
            };
            // The arrow image gets its own tap recognizer and hands the tap to Picker_时间单位选择, so
            // tapping the image is handled as well as tapping the picker itself.
            var unitTap = new TapGestureRecognizer();
            unitTap.Tapped += Picker_时间单位选择;
            unitImage.GestureRecognizers.Add(unitTap);
            unitLayout.Children.Add(unitImage);

            dateBar.Children.Add(unitLayout);
            BackLayout.Children.Add(dateBar);

            // Result list
            ZhangOutListView = new CustomListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Row height comes from the rowHeight source property, not a fixed value, so it can
            // change at run time.
            ZhangOutListView.SetBinding(ListView.RowHeightProperty, "rowHeight");
            Grid.SetRow(ZhangOutListView, 1);
            // Selection and item-appearing events are handed to the page's handlers; the list
            // itself only shows the items in zhangOutQueries.
            ZhangOutListView.ItemSelected += listViewTest_ItemSelected;
            ZhangOutListView.ItemAppearing += ListView_ItemAppearing;
            ZhangOutListView.SetBinding(ListView.ItemsSourceProperty, "zhangOutQueries");
            // The ResourceDictionary indexer throws if LoadDataTemplate is not already in
            // Resources, which is why the build order matters.
            ZhangOutListView.ItemTemplate = (DataTemplate)Resources["LoadDataTemplate"];

            var footerLayout = new StackLayout { HeightRequest = 30 };
            var loadAllLabel = new Label
            {
                Text = "已经加载全部",
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // The footer is always attached, but its label only shows while IsLoadAll is true.
            loadAllLabel.SetBinding(VisualElement.IsVisibleProperty, "IsLoadAll");
            footerLayout.Children.Add(loadAllLabel);
            ZhangOutListView.Footer = footerLayout;

            BackLayout.Children.Add(ZhangOutListView);

            // Search panel
            SearchLayout = new RelativeLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["TransparentBackColor"]
            };
            Grid.SetRow(SearchLayout, 2);
            // Tapping the backdrop of the search area runs CloseSearchLayout.
            var closeSearchTap = new TapGestureRecognizer();
            closeSearchTap.Tapped += CloseSearchLayout;
            SearchLayout.GestureRecognizers.Add(closeSearchTap);

            var searchPanel = new StackLayout
            {
                BackgroundColor = Color.LightGray,
                Spacing = 1
            };
            // The panel has its own tap recognizer, so a tap inside it also runs
            // TapGestureRecognizer_Tapped, separately from the backdrop's handler.
            var searchPanelTap = new TapGestureRecognizer();
            searchPanelTap.Tapped += TapGestureRecognizer_Tapped;
            searchPanel.GestureRecognizers.Add(searchPanelTap);

            // Keyword row
            var keywordRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            keywordRow.Children.Add(new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "商品",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            });
            var keywordEntry = new Entry
            {
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The keyword box is two-way bound to 关键字, so the source property always holds the
            // text typed here.
            keywordEntry.SetBinding(Entry.TextProperty, "关键字", BindingMode.TwoWay);
            keywordRow.Children.Add(keywordEntry);
            searchPanel.Children.Add(keywordRow);

            // Warehouse row
            var warehouseRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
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
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 14
            };
            Picker_仓库选择.SetBinding(Picker.ItemsSourceProperty, "libs");
            // Each entry in libs is shown by its 仓库名称 value, while SelectedItem and lib_Now hold
            // the whole item object.
            Picker_仓库选择.ItemDisplayBinding = new Binding("仓库名称");
            Picker_仓库选择.SetBinding(Picker.SelectedItemProperty, "lib_Now", BindingMode.TwoWay);
            // The picker and its dropdown image are both bound to IsEnabled仓库, which keeps the
            // image's tap in step with the picker.
            Picker_仓库选择.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled仓库");
            warehouseRow.Children.Add(Picker_仓库选择);
            var warehouseImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = ImageSource.FromFile("dropdown.png"),
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            warehouseImage.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled仓库");
            var warehouseTap = new TapGestureRecognizer();
            warehouseTap.Tapped += Picker_仓库选择Tapped;
            warehouseImage.GestureRecognizers.Add(warehouseTap);
            warehouseRow.Children.Add(warehouseImage);
            searchPanel.Children.Add(warehouseRow);

            // Sales method row
            var salesMethodRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            salesMethodRow.Children.Add(new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "销售方式",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            });
            Picker_销售方式选择 = new Picker
            {
                Title = "请选择销售方式",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Items come from XiaoShouFangShis and the choice is two-way bound to
            // Now_XiaoShouFangShi. No ItemDisplayBinding is set, so each item's ToString text is
            // shown.
            Picker_销售方式选择.SetBinding(Picker.ItemsSourceProperty, "XiaoShouFangShis");
            Picker_销售方式选择.SetBinding(Picker.SelectedItemProperty, "Now_XiaoShouFangShi", BindingMode.TwoWay);
            salesMethodRow.Children.Add(Picker_销售方式选择);
            var salesMethodImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = ImageSource.FromFile("dropdown.png"),
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            var salesMethodTap = new TapGestureRecognizer();
            salesMethodTap.Tapped += Picker_销售方式选择Tapped;
            salesMethodImage.GestureRecognizers.Add(salesMethodTap);
            salesMethodRow.Children.Add(salesMethodImage);
            searchPanel.Children.Add(salesMethodRow);

            // Invoice status row
            var invoiceStateRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            invoiceStateRow.Children.Add(new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = "票状态",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            });
            Picker_票状态选择 = new Picker
            {
                Title = "请选择票状态",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Same pattern as the sales-method row: PiaoStates feeds the list and Now_PiaoState
            // holds the current choice.
            Picker_票状态选择.SetBinding(Picker.ItemsSourceProperty, "PiaoStates");
            Picker_票状态选择.SetBinding(Picker.SelectedItemProperty, "Now_PiaoState", BindingMode.TwoWay);
            invoiceStateRow.Children.Add(Picker_票状态选择);
            var invoiceStateImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = ImageSource.FromFile("dropdown.png"),
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            var invoiceStateTap = new TapGestureRecognizer();
            invoiceStateTap.Tapped += Picker_票状态选择Tapped;
            invoiceStateImage.GestureRecognizers.Add(invoiceStateTap);
            invoiceStateRow.Children.Add(invoiceStateImage);
            searchPanel.Children.Add(invoiceStateRow);

            // Query button row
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
            // The query click goes to Button_Clicked. By then the inputs have already pushed their
            // values to the source through the two-way bindings.
            queryButton.Clicked += Button_Clicked;
            buttonRow.Children.Add(queryButton);
            searchPanel.Children.Add(buttonRow);

            // The panel is pinned to the right edge at a fixed width of 300. With a parent 360
            // wide, x = 360 - 300 = 60, so the panel spans 60 to 360. With no height constraint it
            // takes its own requested height.
            SearchLayout.Children.Add(searchPanel,
                xConstraint: Constraint.RelativeToParent(parent => parent.Width - 300),
                widthConstraint: Constraint.Constant(300));

            BackLayout.Children.Add(SearchLayout);

            // BackLayout starts 40 below the top and fills the rest, leaving exactly the band the
            // title bar is given further down.
            rootLayout.Children.Add(BackLayout,
                yConstraint: Constraint.Constant(40),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height - 40));

            // Title bar
            TopTitleBtnView = new TopTitleButtonView();
            Grid.SetRow(TopTitleBtnView, 0);
            // Starts the dialog flag at false so the dialog trigger below is inactive when the
            // page first shows.
            TopTitleBtnView.SetValue(TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(TopTitleButtonView.TitleProperty, "Title");
            TopTitleBtnView.SetBinding(TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");

            // While IsShowDialog is true, the title view's height constraint becomes the full
            // parent height. It was added after BackLayout, so it draws on top of the whole page.
            // When the flag turns false, the trigger puts back the 40 given when the view was
            // added.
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

            // The same stretch happens while IsShowQuery is true. Either flag being true is enough
            // to make the title view fill the page.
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

            // Full width, 40 high, at the top. This matches the 40 offset given to BackLayout, so
            // the two do not overlap in the normal state.
            rootLayout.Children.Add(TopTitleBtnView,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.Constant(40));

            // Assigning Content replaces whatever the page showed before, so all children must
            // already be wired up by this point.
            Content = rootLayout;
        }
    }
}
