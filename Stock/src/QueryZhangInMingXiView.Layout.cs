/*
 * Builds this page's view tree in code: a date-range and time-unit bar, a result list with a
 * "loaded all" footer, and a search panel, placed under a 40-unit title bar. Controls bind by path
 * to the page's binding context, and their events go to the page's handlers.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    public partial class QueryZhangInMingXiView : Frame.BaseContentPage
    {
        Grid BackLayout;
        DatePicker dp_开始日期, dp_结束日期;
        Picker Picker_时间单位;
        Frame.CustomListView ZhangInListView;
        RelativeLayout SearchLayout;
        Frame.TopTitleButtonView TopTitleBtnView;

        /// <summary>
        /// The third grid row has height 0, so the search panel placed in it starts collapsed.
        /// </summary>
        private void InitializeComponent()
        {
            var rootLayout = new RelativeLayout();

            BackLayout = new Grid();
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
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
            Picker_时间单位.SetBinding(Picker.ItemsSourceProperty, "DateUnits");
            Picker_时间单位.SetBinding(Picker.SelectedItemProperty, "DateUnit_Now");
            unitLayout.Children.Add(Picker_时间单位);

            var dropDownImage = new Image
            {
                Source = ImageSource.FromFile("xialablue.png"),
                HeightRequest = 25,
                WidthRequest = 25
            };
            var unitTap = new TapGestureRecognizer();
            unitTap.Tapped += Picker_时间单位选择;
            dropDownImage.GestureRecognizers.Add(unitTap);
            unitLayout.Children.Add(dropDownImage);

            dateBar.Children.Add(unitLayout);
            BackLayout.Children.Add(dateBar);

            // Result list
            ZhangInListView = new Frame.CustomListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            ZhangInListView.SetBinding(ListView.RowHeightProperty, "rowHeight");
            Grid.SetRow(ZhangInListView, 1);
            ZhangInListView.ItemSelected += listViewTest_ItemSelected;
            ZhangInListView.ItemAppearing += ListView_ItemAppearing;
            ZhangInListView.SetBinding(ListView.ItemsSourceProperty, "ZhangInQueries");

            var footerLayout = new StackLayout { HeightRequest = 30 };
            var loadAllLabel = new Label
            {
                Text = "已经加载全部",
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            loadAllLabel.SetBinding(VisualElement.IsVisibleProperty, "IsLoadAll");
            footerLayout.Children.Add(loadAllLabel);
            ZhangInListView.Footer = footerLayout;

            ZhangInListView.ItemTemplate = new DataTemplate(new ZhangInItemTemplate { root = this }.LoadDataTemplate);
            BackLayout.Children.Add(ZhangInListView);

            // Search side panel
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
            var panelTap = new TapGestureRecognizer();
            panelTap.Tapped += TapGestureRecognizer_Tapped;
            searchPanel.GestureRecognizers.Add(panelTap);

            searchPanel.Children.Add(CreateSearchRow("供应商", "供应商名称"));
            searchPanel.Children.Add(CreateSearchRow("拼音码", "拼音码"));
            searchPanel.Children.Add(CreateSearchRow("品名", "品名"));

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
            searchPanel.Children.Add(buttonRow);

            SearchLayout.Children.Add(searchPanel,
                Constraint.RelativeToParent(parent => parent.Width - 300),
                null,
                Constraint.Constant(300),
                null);
            BackLayout.Children.Add(SearchLayout);

            rootLayout.Children.Add(BackLayout,
                null,
                Constraint.Constant(40),
                null,
                Constraint.RelativeToParent(parent => parent.Height - 40));

            // Title bar
            TopTitleBtnView = new Frame.TopTitleButtonView();
            Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(Frame.TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(Frame.TopTitleButtonView.TitleProperty, "Title");
            TopTitleBtnView.SetBinding(Frame.TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");

            var dialogTrigger = new Trigger(typeof(Frame.TopTitleButtonView))
            {
                Property = Frame.TopTitleButtonView.IsShowDialogProperty,
                Value = "True"
            };
            dialogTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(dialogTrigger);

            var queryTrigger = new Trigger(typeof(Frame.TopTitleButtonView))
            {
                Property = Frame.TopTitleButtonView.IsShowQueryProperty,
                Value = "True"
            };
            queryTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(queryTrigger);

            rootLayout.Children.Add(TopTitleBtnView,
                null,
                null,
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.Constant(40));

            Content = rootLayout;
        }

        /// <summary>
        /// Builds one captioned input row whose Entry text binds two-way to bindingPath, so ("拼音码",
        /// "拼音码") edits the 拼音码 property.
        /// </summary>
        private static StackLayout CreateSearchRow(string caption, string bindingPath)
        {
            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            row.Children.Add(new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = caption,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            });
            var entry = new Entry
            {
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            entry.SetBinding(Entry.TextProperty, bindingPath, BindingMode.TwoWay);
            row.Children.Add(entry);
            return row;
        }
    }
}
