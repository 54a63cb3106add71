/*
 * Builds an editing page for a voucher entirely in code, with no XAML. The page has a head section
 * (customer, salesperson, warehouse, date and remarks), a goods list, and a totals strip with an
 * audit button. Every control binds to properties and commands of the binding context, and most
 * inputs are enabled only while Is草稿票 is true. Tapping or deleting a goods row forwards the row to
 * the view model's commands, so the binding context must be an EditPiaoOutTuiHuoViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Business;
using Acr.UserDialogs;
using Frame;
using Plugin.Media;
using Plugin.Media.Abstractions;
namespace Stock
{
    public partial class EditPiaoOutTuiHuoView : BaseContentPage
    {
        Button Btn_审核;
        Picker BuyerPicker, LibPicker;
        Image ImageBuyer, ImageLib;
        Entry RemarksEntry;
        CustomListView listview_Zhang;
        TopTitleButtonView TopTitleBtnView;

        public EditPiaoOutTuiHuoView()
        {
            // Creates the whole view tree and assigns the control fields that the handlers below
            // depend on.
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Any other binding context leaves the title bar unattached.
            if (BindingContext is Frame.ViewModelBase vm)
                vm.TitleView = TopTitleBtnView;
        }

        /// <summary>
        /// Focusing the picker opens its list, so the image acts as the dropdown trigger.
        /// </summary>
        void Onclick_BuyerImage(object sender, System.EventArgs e) { BuyerPicker.Focus(); }
        void Onclick_LibImage(object sender, System.EventArgs e) { LibPicker.Focus(); }

        void listview_Zhang_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises this event again with null; returning here
            // keeps the command from running twice.
            if (e.SelectedItem == null) return;
            ((EditPiaoOutTuiHuoViewModel)BindingContext).EditGoods_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again.
            listview_Zhang.SelectedItem = null;
        }

        /// <summary>
        /// Passes the row item that the context-menu item is bound to.
        /// </summary>
        void MenuItem_删除商品行_Clicked(object sender, System.EventArgs e)
        {
            ((EditPiaoOutTuiHuoViewModel)BindingContext).DeleteGoods_Command.Execute(((MenuItem)sender).BindingContext);
        }

        /// <summary>
        /// Totals rows for paid, discount, debt and payer/payee show only while the audit button is
        /// hidden, which happens once the voucher leaves draft.
        /// </summary>
        private void InitializeComponent()
        {
            // Audit button is created first: the total styles look at its visibility.
            var auditButton = new Button
            {
                Text = "审核",
                FontSize = 15,
                Margin = new Thickness(20, 5, 20, 5),
                Style = (Style)Application.Current.Resources["BlackFontColorBtn"]
            };
            Grid.SetRow(auditButton, 1);
            Grid.SetRowSpan(auditButton, 2);
            auditButton.SetBinding(Button.CommandProperty, new Binding("AuditPiao_Command"));
            auditButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("Is草稿票"));
            Btn_审核 = auditButton;

            // Page resources
            var resources = new ResourceDictionary();

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White });
            labelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            resources.Add(labelStyle);

            var totalLayoutStyle = new Style(typeof(StackLayout));
            var hideWhenAuditVisible = new DataTrigger(typeof(StackLayout))
            {
                Binding = new Binding("IsVisible", source: auditButton),
                Value = true
            };
            hideWhenAuditVisible.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            totalLayoutStyle.Triggers.Add(hideWhenAuditVisible);
            var showWhenAuditHidden = new DataTrigger(typeof(StackLayout))
            {
                Binding = new Binding("IsVisible", source: auditButton),
                Value = false
            };
            showWhenAuditHidden.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            totalLayoutStyle.Triggers.Add(showWhenAuditHidden);
            resources.Add("Total_LayoutStyle", totalLayoutStyle);

            var zhangListViewCell = LoadDataTemplate();
            resources.Add("ZhangListViewCell", zhangListViewCell);

            Resources = resources;

            // Head grid: customer, salesperson, warehouse, date, remarks, add goods
            var headGrid = new Grid
            {
                RowSpacing = 1,
                ColumnSpacing = 0,
                BackgroundColor = Color.LightGray
            };
            Grid.SetRow(headGrid, 0);
            headGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            headGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            headGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            headGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(46) });
            headGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            headGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            // Customer row
            var customerGrid = new Grid
            {
                BackgroundColor = Color.White,
                HeightRequest = 48
            };
            Grid.SetRow(customerGrid, 0);
            customerGrid.SetBinding(VisualElement.IsEnabledProperty, new Binding("Is草稿票"));
            customerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) });
            customerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            customerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) });
            var chooseCustomerTap = new TapGestureRecognizer();
            chooseCustomerTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ChooseCustomer_Command"));
            customerGrid.GestureRecognizers.Add(chooseCustomerTap);

            var customerCaption = new Label
            {
                Text = "顾客名称",
                FontSize = 13,
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetColumn(customerCaption, 0);
            customerGrid.Children.Add(customerCaption);

            var customerName = new Label
            {
                FontSize = 13,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            customerName.SetBinding(Label.TextProperty, new Binding("Customer.顾客名称"));
            Grid.SetColumn(customerName, 1);
            customerGrid.Children.Add(customerName);

            var customerMore = new Label
            {
                Text = "···",
                Margin = new Thickness(0, 0, 10, 0),
                FontSize = 22,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(customerMore, 2);
            customerMore.SetBinding(VisualElement.IsVisibleProperty, new Binding("Is草稿票"));
            customerGrid.Children.Add(customerMore);

            headGrid.Children.Add(customerGrid);

            // Salesperson row
            var buyerGrid = new Grid
            {
                Padding = new Thickness(0, 0, 5, 0),
                HeightRequest = 48,
                BackgroundColor = Color.White
            };
            Grid.SetRow(buyerGrid, 1);
            buyerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) });
            buyerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            buyerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) });

            var buyerCaption = new Label
            {
                Text = "业务员",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 13,
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetColumn(buyerCaption, 0);
            buyerGrid.Children.Add(buyerCaption);

            var buyerPicker = new Picker
            {
                Title = "请选择业务员",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 13,
                ItemDisplayBinding = new Binding("姓名")
            };
            buyerPicker.SetBinding(VisualElement.IsEnabledProperty, new Binding("Is草稿票"));
            Grid.SetColumn(buyerPicker, 1);
            buyerPicker.SetBinding(Picker.ItemsSourceProperty, new Binding("Employes"));
            buyerPicker.SetBinding(Picker.SelectedItemProperty, new Binding("EmployeNow", BindingMode.TwoWay));
            buyerGrid.Children.Add(buyerPicker);
            BuyerPicker = buyerPicker;

            var buyerImage = new Image
            {
                Source = ImageSource.FromFile("dropdown.png"),
                HeightRequest = 34,
                WidthRequest = 34
            };
            buyerImage.SetBinding(VisualElement.IsEnabledProperty, new Binding("Is草稿票"));
            Grid.SetColumn(buyerImage, 2);
            var buyerImageTap = new TapGestureRecognizer();
            buyerImageTap.Tapped += Onclick_BuyerImage;
            buyerImage.GestureRecognizers.Add(buyerImageTap);
            buyerGrid.Children.Add(buyerImage);
            ImageBuyer = buyerImage;

            headGrid.Children.Add(buyerGrid);

            // Warehouse row
            var libGrid = new Grid
            {
                Padding = new Thickness(0, 0, 5, 0),
                HeightRequest = 48,
                BackgroundColor = Color.White
            };
            Grid.SetRow(libGrid, 2);
            libGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) });
            libGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            libGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) });

            var libCaption = new Label
            {
                Text = "仓库",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 13,
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetColumn(libCaption, 0);
            libGrid.Children.Add(libCaption);

            var libPicker = new Picker
            {
                Title = "请选择仓库",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 13,
                ItemDisplayBinding = new Binding("仓库名称")
            };
            libPicker.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEnabled仓库"));
            Grid.SetColumn(libPicker, 1);
            libPicker.SetBinding(Picker.ItemsSourceProperty, new Binding("Libs"));
            libPicker.SetBinding(Picker.SelectedItemProperty, new Binding("LibNow", BindingMode.TwoWay));
            libGrid.Children.Add(libPicker);
            LibPicker = libPicker;

            var libImage = new Image
            {
                Source = ImageSource.FromFile("dropdown.png"),
                HeightRequest = 34,
                WidthRequest = 34
            };
            libImage.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEnabled仓库"));
            Grid.SetColumn(libImage, 2);
            var libImageTap = new TapGestureRecognizer();
            libImageTap.Tapped += Onclick_LibImage;
            libImage.GestureRecognizers.Add(libImageTap);
            libGrid.Children.Add(libImage);
            ImageLib = libImage;

            headGrid.Children.Add(libGrid);

            // Date row
            var dateGrid = new Grid
            {
                Padding = new Thickness(0, 2, 5, 0),
                HeightRequest = 48,
                BackgroundColor = Color.White
            };
            Grid.SetRow(dateGrid, 3);
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.14, GridUnitType.Star) });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.6, GridUnitType.Star) });

            var dateCaption = new Label
            {
                Text = "日期",
                FontSize = 13,
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetColumn(dateCaption, 0);
            dateGrid.Children.Add(dateCaption);

            var datePicker = new DatePicker
            {
                Margin = new Thickness(2),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                FontSize = 13
            };
            Grid.SetColumn(datePicker, 1);
            datePicker.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEnabled日期"));
            datePicker.SetBinding(DatePicker.DateProperty, new Binding("PiaoDate"));
            dateGrid.Children.Add(datePicker);

            headGrid.Children.Add(dateGrid);

            // Remarks row
            var remarksGrid = new Grid
            {
                Padding = new Thickness(0, 0, 5, 2),
                HeightRequest = 48,
                BackgroundColor = Color.White
            };
            Grid.SetRow(remarksGrid, 4);
            remarksGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) });
            remarksGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            remarksGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) });

            var remarksCaption = new Label
            {
                Text = "备注",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 13,
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetColumn(remarksCaption, 0);
            remarksGrid.Children.Add(remarksCaption);

            var remarksEntry = new Entry
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 13
            };
            Grid.SetColumn(remarksEntry, 1);
            remarksEntry.SetBinding(Entry.TextProperty, new Binding("备注", BindingMode.TwoWay));
            remarksEntry.SetBinding(VisualElement.IsEnabledProperty, new Binding("Is草稿票"));
            remarksGrid.Children.Add(remarksEntry);
            RemarksEntry = remarksEntry;

            headGrid.Children.Add(remarksGrid);

            // Add goods row
            var addGoodsLayout = new StackLayout
            {
                BackgroundColor = Color.White
            };
            Grid.SetRow(addGoodsLayout, 5);
            var addGoodsButton = new Button
            {
                Text = "添加商品",
                FontSize = 15,
                Style = (Style)Application.Current.Resources["BlackFontColorBtn"],
                Margin = new Thickness(20, 5, 20, 5)
            };
            addGoodsButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("Is草稿票"));
            addGoodsButton.SetBinding(Button.CommandProperty, new Binding("AddGoods_Command"));
            addGoodsLayout.Children.Add(addGoodsButton);
            headGrid.Children.Add(addGoodsLayout);

            // Goods header and list
            var goodsHeader = new StackLayout
            {
                BackgroundColor = Color.LightGray,
                HorizontalOptions = LayoutOptions.Fill
            };
            goodsHeader.Children.Add(new Label
            {
                Text = "商品信息",
                BackgroundColor = Color.LightGray,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 13
            });

            var zhangListView = new CustomListView
            {
                RowHeight = 50,
                Margin = new Thickness(10),
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                ItemTemplate = zhangListViewCell
            };
            zhangListView.ItemSelected += listview_Zhang_ItemSelected;
            zhangListView.SetBinding(ListView.ItemsSourceProperty, new Binding("OutZhangInfos"));
            listview_Zhang = zhangListView;

            var bodyLayout = new StackLayout();
            Grid.SetRow(bodyLayout, 0);
            bodyLayout.Children.Add(headGrid);
            bodyLayout.Children.Add(goodsHeader);
            bodyLayout.Children.Add(zhangListView);

            // Totals
            var totalsGrid = new Grid
            {
                BackgroundColor = Color.LightGray
            };
            Grid.SetRow(totalsGrid, 1);
            totalsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            totalsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            totalsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var countLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(countLayout, 0);
            countLayout.Children.Add(CreateTotalLabel("品种数", "品种数：{0:0.##}"));
            countLayout.Children.Add(CreateTotalLabel("金额", "金额：{0:0.##}"));
            countLayout.Children.Add(CreateTotalLabel("总数量", "总数量：{0:0.##}"));
            totalsGrid.Children.Add(countLayout);

            var moneyLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Style = totalLayoutStyle
            };
            Grid.SetRow(moneyLayout, 1);
            moneyLayout.Children.Add(CreateTotalLabel("outpiao.收款额", "收款额：{0:0.##}"));
            moneyLayout.Children.Add(CreateTotalLabel("outpiao.优惠额", "优惠额：{0:0.##}"));
            moneyLayout.Children.Add(CreateTotalLabel("outpiao.欠款额", "欠款额：{0:0.##}"));
            totalsGrid.Children.Add(moneyLayout);

            var personLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Style = totalLayoutStyle
            };
            Grid.SetRow(personLayout, 2);
            personLayout.Children.Add(CreateTotalLabel("outpiao.收款人", "收款人：{0}"));
            personLayout.Children.Add(CreateTotalLabel("outpiao.付款人", "付款人：{0}"));
            totalsGrid.Children.Add(personLayout);

            totalsGrid.Children.Add(auditButton);

            // Main grid below the title bar
            var mainGrid = new Grid
            {
                RowSpacing = 0,
                BackgroundColor = Color.White
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90) });
            mainGrid.Children.Add(bodyLayout);
            mainGrid.Children.Add(totalsGrid);
            RelativeLayout.SetYConstraint(mainGrid, Constraint.RelativeToParent(parent => 40));
            RelativeLayout.SetHeightConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Height - 40));

            // Title bar
            var titleButtonView = new TopTitleButtonView();
            RelativeLayout.SetWidthConstraint(titleButtonView, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(titleButtonView, Constraint.RelativeToParent(parent => 40));
            Grid.SetRow(titleButtonView, 0);
            titleButtonView.SetValue(TopTitleButtonView.IsShowDialogProperty, false);
            titleButtonView.SetBinding(TopTitleButtonView.TitleProperty, new Binding("Title"));
            titleButtonView.SetBinding(TopTitleButtonView.ItemsSourceProperty, new Binding("MenubtnLists"));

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
            titleButtonView.Triggers.Add(showDialogTrigger);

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
            titleButtonView.Triggers.Add(showQueryTrigger);
            TopTitleBtnView = titleButtonView;

            var rootLayout = new RelativeLayout();
            ((Layout<View>)rootLayout).Children.Add(mainGrid);
            ((Layout<View>)rootLayout).Children.Add(titleButtonView);

            Content = rootLayout;
        }

        /// <summary>
        /// Total label bound to path with format such as "{0:0.##}", so 12.5 shows as 12.5 and
        /// 12.00 as 12.
        /// </summary>
        private static Label CreateTotalLabel(string path, string format)
        {
            var label = new Label
            {
                BackgroundColor = Color.LightGray
            };
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: format));
            return label;
        }
    }
}
