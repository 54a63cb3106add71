/*
 * Builds the page's visual tree in code: a 40-unit title bar over a three-row grid holding a
 * date-range bar, a bound detail list with a load-all footer, and a search panel. Controls bind by
 * path to the binding context, and taps, clicks, item selection and item appearing go to the
 * class's handlers.
 */
using System.Xml.Schema;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;
using Business;

namespace Stock
{
	public partial class QueryZhangOutMingXiView : BaseContentPage
	{
        public const double NormalPanelWidth = 300;

        /// <summary>
        /// Offset 40 below the title bar; its third row has height 0, so the search panel collapses
        /// until that row is resized.
        /// </summary>
        private Grid BackLayout;
        private DatePicker dp_开始日期;
        private DatePicker dp_结束日期;
        private Picker Picker_时间单位;
        private CustomListView ZhangOutListView;
        private RelativeLayout SearchLayout;
        private TopTitleButtonView TopTitleBtnView;

        private void InitializeComponent()
        {
            var rootLayout = new RelativeLayout();

            BackLayout = new Grid();
            RelativeLayout.SetYConstraint(BackLayout, Constraint.Constant(40));
            RelativeLayout.SetHeightConstraint(BackLayout, Constraint.RelativeToParent(parent => parent.Height - 40));
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });

            //日期区间和日期单位
            var dateBar = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(10, 0, 10, 0) };
            Grid.SetRow(dateBar, 0);

            dp_开始日期 = new DatePicker { WidthRequest = 90, FontSize = 13, VerticalOptions = LayoutOptions.CenterAndExpand };
            dp_开始日期.SetBinding(DatePicker.DateProperty, "开始日期", BindingMode.TwoWay);
            dateBar.Children.Add(dp_开始日期);

            dateBar.Children.Add(new Label { Text = "至", FontSize = 13, VerticalOptions = LayoutOptions.CenterAndExpand });

            dp_结束日期 = new DatePicker { WidthRequest = 90, FontSize = 13, VerticalOptions = LayoutOptions.CenterAndExpand };
            dp_结束日期.SetBinding(DatePicker.DateProperty, "结束日期", BindingMode.TwoWay);
            dateBar.Children.Add(dp_结束日期);

            var dateUnitLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Picker_时间单位 = new Picker { FontSize = 14, WidthRequest = 70 };
            Picker_时间单位.SetBinding(Picker.ItemsSourceProperty, "DateUnits");
            Picker_时间单位.SetBinding(Picker.SelectedItemProperty, "DateUnit_Now");
            dateUnitLayout.Children.Add(Picker_时间单位);

            var dropDownImage = new Image { Source = "xialablue.png", HeightRequest = 25, WidthRequest = 25 };
            var dropDownTap = new TapGestureRecognizer();
            dropDownTap.Tapped += Picker_时间单位选择;
            dropDownImage.GestureRecognizers.Add(dropDownTap);
            dateUnitLayout.Children.Add(dropDownImage);

            dateBar.Children.Add(dateUnitLayout);
            BackLayout.Children.Add(dateBar);

            //明细列表
            ZhangOutListView = new CustomListView { VerticalOptions = LayoutOptions.FillAndExpand };
            ZhangOutListView.SetBinding(ListView.RowHeightProperty, "rowHeight");
            Grid.SetRow(ZhangOutListView, 1);
            ZhangOutListView.ItemSelected += listViewTest_ItemSelected;
            ZhangOutListView.ItemAppearing += ListView_ItemAppearing;
            ZhangOutListView.SetBinding(ListView.ItemsSourceProperty, "zhangOutQueries");

            var loadAllLabel = new Label
            {
                Text = "已经加载全部",
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            loadAllLabel.SetBinding(VisualElement.IsVisibleProperty, "IsLoadAll");
            var footerLayout = new StackLayout { HeightRequest = 30 };
            footerLayout.Children.Add(loadAllLabel);
            ZhangOutListView.Footer = footerLayout;
            ZhangOutListView.ItemTemplate = CreateMingXiItemTemplate();
            BackLayout.Children.Add(ZhangOutListView);

            //查询面板
            SearchLayout = new RelativeLayout { BackgroundColor = (Color)Application.Current.Resources["TransparentBackColor"] };
            Grid.SetRow(SearchLayout, 2);
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += CloseSearchLayout;
            SearchLayout.GestureRecognizers.Add(closeTap);

            var searchPanel = new StackLayout { BackgroundColor = Color.LightGray, Spacing = 1 };
            RelativeLayout.SetXConstraint(searchPanel, Constraint.RelativeToParent(parent => parent.Width - 300));
            RelativeLayout.SetWidthConstraint(searchPanel, Constraint.Constant(300));
            var panelTap = new TapGestureRecognizer();
            panelTap.Tapped += TapGestureRecognizer_Tapped;
            searchPanel.GestureRecognizers.Add(panelTap);

            searchPanel.Children.Add(CreateSearchRow("顾客", "顾客名称"));
            searchPanel.Children.Add(CreateSearchRow("拼音码", "拼音码"));
            searchPanel.Children.Add(CreateSearchRow("品名", "品名"));

            var buttonRow = new StackLayout { Orientation = StackOrientation.Horizontal, HeightRequest = 44, BackgroundColor = Color.White };
            var searchButton = new Button
            {
                HeightRequest = 40,
                Text = "查询",
                FontSize = 16,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(40, 2, 40, 2),
                Style = (Style)Application.Current.Resources["BlackFontColorBtn"]
            };
            searchButton.Clicked += Button_Clicked;
            buttonRow.Children.Add(searchButton);
            searchPanel.Children.Add(buttonRow);

            ((Layout<View>)SearchLayout).Children.Add(searchPanel);
            BackLayout.Children.Add(SearchLayout);

            ((Layout<View>)rootLayout).Children.Add(BackLayout);

            //顶部标题栏
            TopTitleBtnView = new TopTitleButtonView();
            RelativeLayout.SetWidthConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(TopTitleBtnView, Constraint.Constant(40));
            Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(TopTitleButtonView.TitleProperty, "Title");
            TopTitleBtnView.SetBinding(TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");

            var dialogTrigger = new Trigger(typeof(TopTitleButtonView)) { Property = TopTitleButtonView.IsShowDialogProperty, Value = true };
            dialogTrigger.Setters.Add(new Setter { Property = RelativeLayout.HeightConstraintProperty, Value = Constraint.RelativeToParent(parent => parent.Height) });
            TopTitleBtnView.Triggers.Add(dialogTrigger);

            var queryTrigger = new Trigger(typeof(TopTitleButtonView)) { Property = TopTitleButtonView.IsShowQueryProperty, Value = true };
            queryTrigger.Setters.Add(new Setter { Property = RelativeLayout.HeightConstraintProperty, Value = Constraint.RelativeToParent(parent => parent.Height) });
            TopTitleBtnView.Triggers.Add(queryTrigger);

            ((Layout<View>)rootLayout).Children.Add(TopTitleBtnView);

            Content = rootLayout;
        }

        /// <summary>查询面板中的一行：标题和输入框</summary>
        private StackLayout CreateSearchRow(string title, string bindingPath)
        {
            var row = new StackLayout { Orientation = StackOrientation.Horizontal, HeightRequest = 40, BackgroundColor = Color.White };
            row.Children.Add(new Label
            {
                WidthRequest = 80,
                FontSize = 14,
                Text = title,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(15, 0, 0, 0)
            });
            var entry = new Entry
            {
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // TwoWay so typed text writes back to the bound search property.
            entry.SetBinding(Entry.TextProperty, bindingPath, BindingMode.TwoWay);
            row.Children.Add(entry);
            return row;
        }
    }
}
