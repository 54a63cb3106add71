/*
 * Builds the serial-number page in code: a content area below a 40-unit title bar, holding a
 * select-list panel and a type-or-scan add panel. Their visibility, lists, totals and commands
 * bind to the page's binding context. Two tab buttons switch panels, and data triggers colour each
 * tab by which panel is visible.
 */
using Acr.UserDialogs;
using Business;
using Plugin.Media;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	public partial class AddSerialNumberView : Frame.BaseContentPage
	{
		/// <summary>
		/// The title bar is added after the content so it draws on top; its triggers stretch it to
		/// the full page height while its dialog or query is shown.
		/// </summary>
		private void InitializeComponent()
		{
			var alreadySelectBtnStyle = new Style(typeof(Button));
			alreadySelectBtnStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindStaticResource("BtnBlueColor") });
			alreadySelectBtnStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = FindStaticResource("SelectFontWhiteColor") });
			alreadySelectBtnStyle.Setters.Add(new Setter { Property = Button.FontAttributesProperty, Value = FontAttributes.Bold });

			var unSelectBtnStyle = new Style(typeof(Button));
			unSelectBtnStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindStaticResource("UnSelectBtnBlueColor") });
			unSelectBtnStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = FindStaticResource("UnSelectFontWhiteColor") });
			unSelectBtnStyle.Setters.Add(new Setter { Property = Button.FontAttributesProperty, Value = FontAttributes.None });

			Resources = new ResourceDictionary();
			Resources.Add("AlreadySelectBtnStyle", alreadySelectBtnStyle);
			Resources.Add("UnSelectBtnStyle", unSelectBtnStyle);

			SelectSerialLayout = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			GRLayout = new Grid
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			SerialSelectList = new Frame.CustomListView
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			AddSerialLayout = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				Padding = new Thickness(10)
			};
			inputSerial = new Entry
			{
				FontSize = 14,
				Placeholder = "输入或扫描序列号，请逐个添加",
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.EndAndExpand
			};
			SerialAddList = new Frame.CustomListView
			{
				Margin = new Thickness(0, 0, 10, 0),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			TopTitleBtnView = new Frame.TopTitleButtonView();

			var rootLayout = new RelativeLayout();

			SelectSerialLayout.SetValue(RelativeLayout.YConstraintProperty, Constraint.RelativeToParent(parent => 40));
			SelectSerialLayout.SetValue(RelativeLayout.HeightConstraintProperty, Constraint.RelativeToParent(parent => parent.Height - 40));
			SelectSerialLayout.SetValue(RelativeLayout.WidthConstraintProperty, Constraint.RelativeToParent(parent => parent.Width));

			var switchGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				ColumnSpacing = 0,
				HeightRequest = 60,
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = GridLength.Star }
				}
			};
			switchGrid.SetBinding(VisualElement.IsVisibleProperty, "IsShowGouXuan");

			var selectPanel = new StackLayout { Orientation = StackOrientation.Vertical };

			var switchSelectButton = new Button { FontSize = 16, Text = "选择序列号" };
			Grid.SetColumn(switchSelectButton, 0);
			switchSelectButton.SetDynamicResource(VisualElement.StyleProperty, "UnSelectBtnStyle");
			switchSelectButton.Clicked += SwitchSelect_Clicked;
			switchSelectButton.Triggers.Add(CreateSwitchTrigger(selectPanel, true));
			switchSelectButton.Triggers.Add(CreateSwitchTrigger(AddSerialLayout, false));
			switchGrid.Children.Add(switchSelectButton);

			var switchAddButton = new Button { FontSize = 16, Text = "添加序列号" };
			Grid.SetColumn(switchAddButton, 1);
			switchAddButton.SetDynamicResource(VisualElement.StyleProperty, "UnSelectBtnStyle");
			switchAddButton.Clicked += SwitchAdd_Clicked;
			switchAddButton.Triggers.Add(CreateSwitchTrigger(AddSerialLayout, true));
			switchAddButton.Triggers.Add(CreateSwitchTrigger(selectPanel, false));
			switchGrid.Children.Add(switchAddButton);

			SelectSerialLayout.Children.Add(switchGrid);

			GRLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			GRLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.01) });

			Grid.SetRow(selectPanel, 0);
			selectPanel.SetBinding(VisualElement.IsVisibleProperty, "IsShowSelectSerialNumber");

			SerialSelectList.SetBinding(ListView.ItemsSourceProperty, "SerialSelectItems");
			SerialSelectList.ItemSelected += ListView_ItemSelected;
			SerialSelectList.ItemTemplate = CreateSerialSelectTemplate();
			selectPanel.Children.Add(SerialSelectList);

			var confirmSelectButton = new Button
			{
				Text = "确定",
				Style = (Style)FindStaticResource("BlackFontColorBtn"),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.EndAndExpand,
				HeightRequest = 50,
				Margin = new Thickness(20, 5, 20, 5)
			};
			confirmSelectButton.SetBinding(Button.CommandProperty, "ConfirmSelect_Command");
			selectPanel.Children.Add(confirmSelectButton);

			GRLayout.Children.Add(selectPanel);

			AddSerialLayout.SetBinding(VisualElement.IsVisibleProperty, "IsShowAddSerialNumber");
			Grid.SetRow(AddSerialLayout, 0);

			var inputGrid = new Grid
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = 60,
				Margin = new Thickness(0, 0, 10, 0),
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = new GridLength(70) },
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = new GridLength(60) },
					new ColumnDefinition { Width = new GridLength(30) }
				}
			};

			var serialLabel = new Label
			{
				FontSize = 16,
				Text = "序列号",
				TextColor = Color.Black,
				WidthRequest = 80,
				Margin = new Thickness(5, 5, 0, 5),
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetColumn(serialLabel, 0);
			inputGrid.Children.Add(serialLabel);

			Grid.SetColumn(inputSerial, 1);
			inputSerial.SetBinding(Entry.TextProperty, "InputSerialNumber");
			inputGrid.Children.Add(inputSerial);

			var addButton = new Button
			{
				Style = (Style)FindStaticResource("BlueBtn"),
				Text = "添加",
				FontSize = 14,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				WidthRequest = 60
			};
			Grid.SetColumn(addButton, 2);
			addButton.Clicked += AddButton_Clicked;
			inputGrid.Children.Add(addButton);

			var scanImage = new Image
			{
				Source = "scanblue.png",
				Margin = new Thickness(0, 5, 0, 5)
			};
			Grid.SetColumn(scanImage, 3);
			var scanTap = new TapGestureRecognizer();
			scanTap.Tapped += Scan_Clicked;
			scanImage.GestureRecognizers.Add(scanTap);
			inputGrid.Children.Add(scanImage);

			AddSerialLayout.Children.Add(inputGrid);

			AddSerialLayout.Children.Add(new BoxView { HeightRequest = 0.5, Color = Color.Gray });

			SerialAddList.ItemSelected += SerialAddList_ItemSelected;
			SerialAddList.SetBinding(ListView.ItemsSourceProperty, "SerialAddItems");
			SerialAddList.ItemTemplate = CreateSerialAddTemplate();
			AddSerialLayout.Children.Add(SerialAddList);

			var summaryGrid = new Grid
			{
				Margin = new Thickness(0, 0, 10, 0),
				VerticalOptions = LayoutOptions.EndAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = 70,
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = new GridLength(60) },
					new ColumnDefinition { Width = new GridLength(100) }
				},
				RowDefinitions =
				{
					new RowDefinition { Height = new GridLength(0.5) },
					new RowDefinition { Height = GridLength.Star },
					new RowDefinition { Height = GridLength.Star }
				}
			};

			var separator = new BoxView { HeightRequest = 0.5, Color = Color.Gray };
			Grid.SetColumnSpan(separator, 4);
			Grid.SetRow(separator, 0);
			summaryGrid.Children.Add(separator);

			var errorLabel = new Label
			{
				FontSize = 14,
				Text = "数量不一致",
				TextColor = Color.Red
			};
			Grid.SetColumn(errorLabel, 0);
			Grid.SetColumnSpan(errorLabel, 2);
			Grid.SetRow(errorLabel, 2);
			errorLabel.SetBinding(VisualElement.IsVisibleProperty, "IsShowError");
			summaryGrid.Children.Add(errorLabel);

			var receivedLabel = new Label { FontSize = 14, WidthRequest = 140 };
			Grid.SetColumn(receivedLabel, 0);
			Grid.SetRow(receivedLabel, 1);
			receivedLabel.SetBinding(Label.TextProperty, new Binding("dec入库数量", stringFormat: "入库数量:{0:0.##}"));
			summaryGrid.Children.Add(receivedLabel);

			var totalLabel = new Label { FontSize = 14, WidthRequest = 140 };
			Grid.SetColumn(totalLabel, 1);
			Grid.SetRow(totalLabel, 1);
			totalLabel.SetBinding(Label.TextProperty, new Binding("dec合计", stringFormat: "合计:{0:0.##}"));
			summaryGrid.Children.Add(totalLabel);

			var clearButton = new Button
			{
				Style = (Style)FindStaticResource("BlueBtn"),
				Text = "清空",
				FontSize = 16,
				WidthRequest = 140
			};
			Grid.SetColumn(clearButton, 2);
			Grid.SetRow(clearButton, 1);
			Grid.SetRowSpan(clearButton, 2);
			clearButton.SetBinding(Button.CommandProperty, "ClearSerialNumber_Command");
			summaryGrid.Children.Add(clearButton);

			var confirmAddButton = new Button
			{
				Style = (Style)FindStaticResource("BlueBtn"),
				Text = "确认添加",
				FontSize = 16,
				WidthRequest = 140
			};
			Grid.SetColumn(confirmAddButton, 3);
			Grid.SetRow(confirmAddButton, 1);
			Grid.SetRowSpan(confirmAddButton, 2);
			confirmAddButton.SetBinding(Button.CommandProperty, "ConfirmAdd_Command");
			summaryGrid.Children.Add(confirmAddButton);

			AddSerialLayout.Children.Add(summaryGrid);

			GRLayout.Children.Add(AddSerialLayout);

			SelectSerialLayout.Children.Add(GRLayout);

			((Layout<View>)rootLayout).Children.Add(SelectSerialLayout);

			TopTitleBtnView.SetValue(RelativeLayout.WidthConstraintProperty, Constraint.RelativeToParent(parent => parent.Width));
			TopTitleBtnView.SetValue(RelativeLayout.HeightConstraintProperty, Constraint.RelativeToParent(parent => 40));
			Grid.SetRow(TopTitleBtnView, 0);
			TopTitleBtnView.SetValue(Frame.TopTitleButtonView.IsShowDialogProperty, false);
			TopTitleBtnView.SetBinding(Frame.TopTitleButtonView.TitleProperty, "Title");
			TopTitleBtnView.SetBinding(Frame.TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");

			var dialogTrigger = new Trigger(typeof(Frame.TopTitleButtonView))
			{
				Property = Frame.TopTitleButtonView.IsShowDialogProperty,
				Value = "True"
			};
			dialogTrigger.Setters.Add(new Setter { Property = RelativeLayout.HeightConstraintProperty, Value = Constraint.RelativeToParent(parent => parent.Height) });
			TopTitleBtnView.Triggers.Add(dialogTrigger);

			var queryTrigger = new Trigger(typeof(Frame.TopTitleButtonView))
			{
				Property = Frame.TopTitleButtonView.IsShowQueryProperty,
				Value = "True"
			};
			queryTrigger.Setters.Add(new Setter { Property = RelativeLayout.HeightConstraintProperty, Value = Constraint.RelativeToParent(parent => parent.Height) });
			TopTitleBtnView.Triggers.Add(queryTrigger);

			((Layout<View>)rootLayout).Children.Add(TopTitleBtnView);

			Content = rootLayout;
		}

		private DataTrigger CreateSwitchTrigger(View layout, bool isSelected)
		{
			// Fires while the given panel is visible; each tab gets one trigger for its own panel
			// (selected look) and one for the other panel (unselected look).
			var trigger = new DataTrigger(typeof(Button))
			{
				Binding = new Binding("IsVisible", source: layout),
				Value = "True"
			};
			trigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindStaticResource(isSelected ? "BtnBlueColor" : "UnSelectBtnBlueColor") });
			trigger.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = FindStaticResource(isSelected ? "SelectFontWhiteColor" : "UnSelectFontWhiteColor") });
			trigger.Setters.Add(new Setter { Property = Button.FontAttributesProperty, Value = isSelected ? FontAttributes.Bold : FontAttributes.None });
			return trigger;
		}

		private object FindStaticResource(string key)
		{
			// Page resources are checked first, then application resources; a key found in neither
			// throws.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			throw new KeyNotFoundException("StaticResource not found for key " + key);
		}
	}
}
