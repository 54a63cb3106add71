/*
 * Shows the goods-selection page: it builds category buttons from lists the view model sends,
 * forwards list, entry and button events to that view model's commands, and toggles the category
 * and cart panels. The view model is read from BindingContext on every use, so handlers other than
 * Entry_TextChanged expect the binding context to be a PiaoOutSelectGoodsViewModel. Two row
 * templates are also built in code, one for goods and one for the selected lines, whose edits and
 * deletes go back through the same commands.
 */
using System;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;

namespace Stock
{
	public partial class PiaoOutSelectGoodsView : BaseContentPage
	{
		public PiaoOutSelectGoodsView()
		{
			InitializeComponent();
			// Subscribed after InitializeComponent because the handler fills GoodsTypeLayout. Each
			// message clears all buttons and rebuilds them: every parent category unindented,
			// followed by its children indented by two spaces.
			MessagingCenter.Subscribe<PiaoOutSelectGoodsViewModel, System.Collections.ObjectModel.ObservableCollection<Business.GoodsType上级>>(this, "RefreshGoodsTypeList", (sender, list) =>
			{
				GoodsTypeLayout.Children.Clear();
				foreach (var it in list)
				{
					AddGoodsTypeButton(it.父级分类, "");
					foreach (var child in it.子级分类)
						AddGoodsTypeButton(child, "  ");
				}
			});
		}

		/// <summary>
		/// Casts on each access, so this is null when the binding context is unset or of another
		/// type.
		/// </summary>
		PiaoOutSelectGoodsViewModel vm { get { return BindingContext as PiaoOutSelectGoodsViewModel; } }

		void AddGoodsTypeButton(Business.GoodsTypeQuery type, string indent)
		{
			var btn = new Button { Text = indent + type.名称, FontSize = 13d };
			// The lambda captures this category, so a click sends its 分类编号; vm is resolved at
			// click time, not when the button is made.
			btn.Clicked += (s, e) => vm.RefreshGoods_FromClass_Command.Execute(type.分类编号);
			GoodsTypeLayout.Children.Add(btn);
		}

		//按分类
		void Button_Clicked(object sender, EventArgs e) { goodstypeScroll.IsVisible = !goodstypeScroll.IsVisible; }

		void SearchView_TextChanged(object sender, TextChangedEventArgs e) { }

		//翻页
		void Lv_Goods_ItemAppearing(object sender, ItemVisibilityEventArgs e)
		{
			// Loads the next page when the last loaded item appears, for example the item at index
			// 19 of 20, and passes true to the command.
			if (vm.Goods != null && vm.Goods.Count > 0 && vm.Goods[vm.Goods.Count - 1] == e.Item)
				vm.RefreshGoods_Command.Execute(true);
		}

		void lv_Goods_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Clearing the selection below raises this event again with null, and this return ends
			// that second pass.
			if (e.SelectedItem == null) return;
			vm.SelectedGoods_Command.Execute(e.SelectedItem);
			// Resetting the selection lets the same row be tapped again.
			lv_Goods.SelectedItem = null;
		}

		//购物车
		void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			// The chained assignment gives all three panels the inverse of goodslayout's
			// visibility, so they open and close together.
			goodslayout.IsVisible = transLayout.IsVisible = goodslist.IsVisible = !goodslayout.IsVisible;
		}

		void TransLayout_Click(object sender, EventArgs e)
		{
			goodslayout.IsVisible = transLayout.IsVisible = goodslist.IsVisible = false;
		}

		/// <summary>
		/// The menu item's CommandParameter is bound to the row's Guid, the same value the delete
		/// button passes.
		/// </summary>
		void MenuItem_删除商品行_Clicked(object sender, EventArgs e) { vm.DeleteZhangOut_Command.Execute((sender as MenuItem).CommandParameter); }

		void ListViewDeleteBtn_click(object sender, EventArgs e) { vm.DeleteZhangOut_Command.Execute((sender as ListViewDeleteBtn).Guid); }

		/// <summary>
		/// The null-conditional skips the total when the binding context is not the view model.
		/// </summary>
		void Entry_TextChanged(object sender, TextChangedEventArgs e) { vm?.合计_Command.Execute(null); }

		// 商品列表的行模板（PiaoOutSelectGoodsView.xaml 的行）
		DataTemplate CreateGoodsListTemplate()
		{
			return new DataTemplate(() =>
			{
				var grid = new Grid { Padding = new Thickness(5) };
				// Column 0 is 130 wide for the name and image; column 1 takes the rest for the
				// detail labels.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(130) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				var name = new Label { TextColor = Color.Black, FontSize = 14 };
				name.SetBinding(Label.TextProperty, "品名");
				// Spans columns 0 to 2 exclusive, so the name covers the full width of row 0.
				grid.Children.Add(name, 0, 2, 0, 1);
				// Each pair is a property path and its format; for example 总数量 3.456 shows as
				// "数量:3.46".
				string[,] rows = { { "规格", "规格:{0}" }, { "品牌", "品牌:{0}" }, { "条码", "条码:{0}" }, { "总数量", "数量:{0:0.##}" }, { "单位", "单位:{0}" }, { "零售价", "售价:{0:0.##}" } };
				for (int i = 0; i < rows.GetLength(0); i++)
				{
					var label = new Label { FontSize = 13 };
					label.SetBinding(Label.TextProperty, new Binding(rows[i, 0], stringFormat: rows[i, 1]));
					// Row i+1 places the six details in rows 1 to 6 of column 1.
					grid.Children.Add(label, 1, i + 1);
				}
				var image = new Image();
				image.SetBinding(Image.SourceProperty, "图片");
				// Spans rows 1 to 7 exclusive, so the image sits beside all six detail labels.
				grid.Children.Add(image, 0, 1, 1, 7);
				return new ViewCell { View = grid };
			});
		}

		private IValueConverter FindConverter(string key)
		{
			// Page resources are checked first, then application resources; the indexer throws if
			// neither holds the key.
			if (Resources != null && Resources.TryGetValue(key, out object value))
				return (IValueConverter)value;
			return (IValueConverter)Application.Current.Resources[key];
		}

		private DataTemplate CreateGoodsRowTemplate()
		{
			return new DataTemplate(() =>
			{
				var cell = new ViewCell();

				var menuItem_删除商品行 = new MenuItem { Text = "删除商品行", StyleId = "MenuItem_删除商品行" };
				// The Guid binding identifies which line the delete command removes.
				menuItem_删除商品行.SetBinding(MenuItem.CommandParameterProperty, "Guid");
				menuItem_删除商品行.Clicked += MenuItem_删除商品行_Clicked;
				cell.ContextActions.Add(menuItem_删除商品行);

				var grid = new Grid { Padding = new Thickness(10) };
				// Row 0 holds the title line and row 1 the price, quantity and amount line.
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(37) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });

				var titleStack = new StackLayout { Orientation = StackOrientation.Horizontal };
				Grid.SetRow(titleStack, 0);
				Grid.SetColumn(titleStack, 0);

				var nameLabel = new Label
				{
					FontSize = 12,
					LineBreakMode = LineBreakMode.TailTruncation,
					FontAttributes = FontAttributes.Bold
				};
				nameLabel.SetBinding(Label.TextProperty, "品名");
				titleStack.Children.Add(nameLabel);

				var specLabel = new Label { LineBreakMode = LineBreakMode.TailTruncation, FontSize = 12 };
				specLabel.SetBinding(Label.TextProperty, new Binding("规格", converter: FindConverter("kuoHaoConverter")));
				titleStack.Children.Add(specLabel);

				var brandLabel = new Label { LineBreakMode = LineBreakMode.TailTruncation, FontSize = 12 };
				brandLabel.SetBinding(Label.TextProperty, new Binding("品牌", converter: FindConverter("kuoHaoConverter")));
				titleStack.Children.Add(brandLabel);

				grid.Children.Add(titleStack);

				var amountStack = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
				Grid.SetRow(amountStack, 1);
				Grid.SetColumn(amountStack, 0);

				var priceLabel = new Label { FontSize = 12, VerticalOptions = LayoutOptions.CenterAndExpand };
				// For example a 卖价 of 12.5 shows as "卖价: 12.5  *".
				priceLabel.SetBinding(Label.TextProperty, new Binding("卖价", stringFormat: "卖价: {0:0.####}  *"));
				amountStack.Children.Add(priceLabel);

				var quantityEntry = new Entry
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					Keyboard = Keyboard.Numeric,
					WidthRequest = 60,
					HorizontalTextAlignment = TextAlignment.Center,
					FontSize = 12
				};
				// Every text change recalculates the total.
				quantityEntry.TextChanged += Entry_TextChanged;
				// Two-way, so typed quantities are written back through converter_Decimal, with
				// "4" passed as the converter parameter.
				quantityEntry.SetBinding(Entry.TextProperty, new Binding("数量", BindingMode.TwoWay, FindConverter("converter_Decimal"), "4"));
				amountStack.Children.Add(quantityEntry);

				var unitLabel = new Label { FontSize = 12, VerticalOptions = LayoutOptions.CenterAndExpand };
				unitLabel.SetBinding(Label.TextProperty, new Binding("单位", converter: FindConverter("kuoHaoConverter")));
				amountStack.Children.Add(unitLabel);

				var totalLabel = new Label { FontSize = 12, VerticalOptions = LayoutOptions.CenterAndExpand };
				// For example a 销售金额 of 37.5 shows as " = 37.5元".
				totalLabel.SetBinding(Label.TextProperty, new Binding("销售金额", stringFormat: " = {0:0.##}元"));
				amountStack.Children.Add(totalLabel);

				grid.Children.Add(amountStack);

				var deleteStack = new StackLayout();
				Grid.SetColumn(deleteStack, 1);
				// The delete button sits in the 30-wide column and spans both rows.
				Grid.SetRowSpan(deleteStack, 2);

				var deleteBtn = new ListViewDeleteBtn
				{
					HorizontalOptions = LayoutOptions.EndAndExpand,
					HeightRequest = 25,
					WidthRequest = 25,
					Margin = new Thickness(0, 10, 0, 0),
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				deleteBtn.click += ListViewDeleteBtn_click;
				// The bound Guid is what ListViewDeleteBtn_click hands to the delete command.
				deleteBtn.SetBinding(ListViewDeleteBtn.GuidProperty, "Guid");
				deleteStack.Children.Add(deleteBtn);

				grid.Children.Add(deleteStack);

				cell.View = grid;
				return cell;
			});
		}
	}
}
