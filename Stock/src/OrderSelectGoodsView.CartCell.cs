/*
 * Builds the template cell for one goods row in code. A context-menu item and a small delete
 * button each carry the row's Guid to their click handlers. Labels show bound fields of the row,
 * and an Entry edits 数量 through a two-way binding. Converters are looked up by key, first in the
 * page's resources and then in the application's, so a missing key gives a null converter rather
 * than an exception.
 */
using Xamarin.Forms.Xaml;
using System; 
using Xamarin.Forms; 
using System.Runtime.CompilerServices; 

using Frame;
using Business;

namespace Stock
{
	public partial class OrderSelectGoodsView : BaseContentPage
	{
		/// <summary>
		/// Each call returns a new cell whose controls resolve their bindings against that row's
		/// binding context, so one template serves every row.
		/// </summary>
		private ViewCell CreateGoodsRowCell()
		{
			var cell = new ViewCell();

			var deleteMenuItem = new MenuItem();
			deleteMenuItem.StyleId = "MenuItem_删除商品行";
			deleteMenuItem.Text = "删除商品行";
			// The command parameter is bound to the row's Guid, so MenuItem_删除商品行_Clicked can tell
			// which row the menu was opened on.
			deleteMenuItem.SetBinding(MenuItem.CommandParameterProperty, "Guid");
			deleteMenuItem.Clicked += MenuItem_删除商品行_Clicked;
			cell.ContextActions.Add(deleteMenuItem);

			// Two fixed-height rows (20 and 37) and two columns: the star column takes all width
			// left after the 30-unit column that holds the delete button.
			var grid = new Grid { Padding = new Thickness(10) };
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

			var specLabel = new Label
			{
				LineBreakMode = LineBreakMode.TailTruncation,
				FontSize = 12
			};
			// The same converter key is applied to 规格, 品牌 and 单位, so all three show the same
			// wrapping of their value.
			specLabel.SetBinding(Label.TextProperty, new Binding("规格", converter: (IValueConverter)FindStaticResource("kuoHaoConverter")));
			titleStack.Children.Add(specLabel);

			var brandLabel = new Label
			{
				LineBreakMode = LineBreakMode.TailTruncation,
				FontSize = 12
			};
			brandLabel.SetBinding(Label.TextProperty, new Binding("品牌", converter: (IValueConverter)FindStaticResource("kuoHaoConverter")));
			titleStack.Children.Add(brandLabel);

			grid.Children.Add(titleStack);

			var amountStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Spacing = 0
			};
			Grid.SetRow(amountStack, 1);
			Grid.SetColumn(amountStack, 0);

			var priceLabel = new Label
			{
				FontSize = 12,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			// The format "0.####" shows up to four decimals and drops trailing zeros, so 12.5
			// displays as "售价: 12.5  *".
			priceLabel.SetBinding(Label.TextProperty, new Binding("售价", stringFormat: "售价: {0:0.####}  *"));
			amountStack.Children.Add(priceLabel);

			var quantityEntry = new Entry();
			// TextChanged fires for every text change, including values the two-way binding pushes
			// in, not only for typing.
			quantityEntry.TextChanged += Entry_TextChanged;
			// The two-way binding writes edited text back to 数量 through converter_Decimal, with
			// "4" passed as the converter parameter.
			quantityEntry.SetBinding(Entry.TextProperty, new Binding("数量", BindingMode.TwoWay, (IValueConverter)FindStaticResource("converter_Decimal"), "4"));
			quantityEntry.VerticalOptions = LayoutOptions.CenterAndExpand;
			quantityEntry.Keyboard = Keyboard.Numeric;
			quantityEntry.WidthRequest = 60;
			quantityEntry.HorizontalTextAlignment = TextAlignment.Center;
			quantityEntry.FontSize = 12;
			amountStack.Children.Add(quantityEntry);

			var unitLabel = new Label
			{
				FontSize = 12,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			unitLabel.SetBinding(Label.TextProperty, new Binding("单位", converter: (IValueConverter)FindStaticResource("kuoHaoConverter")));
			amountStack.Children.Add(unitLabel);

			var orderAmountLabel = new Label
			{
				FontSize = 12,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			// "0.##" rounds the display to at most two decimals, so 3.456 shows as " = 3.46元".
			orderAmountLabel.SetBinding(Label.TextProperty, new Binding("订单金额", stringFormat: " = {0:0.##}元"));
			amountStack.Children.Add(orderAmountLabel);

			grid.Children.Add(amountStack);

			var deleteStack = new StackLayout();
			Grid.SetColumn(deleteStack, 1);
			// Placing the stack in column 1 with a row span of 2 keeps the button beside both text
			// rows.
			Grid.SetRowSpan(deleteStack, 2);

			var deleteButton = new ListViewDeleteBtn();
			deleteButton.HorizontalOptions = LayoutOptions.EndAndExpand;
			deleteButton.click += ListViewDeleteBtn_click;
			// The button's Guid is bound to the row's Guid, so ListViewDeleteBtn_click can
			// identify the row, just as the context-menu item does.
			deleteButton.SetBinding(ListViewDeleteBtn.GuidProperty, "Guid");
			deleteButton.HeightRequest = 25;
			deleteButton.WidthRequest = 25;
			deleteButton.Margin = new Thickness(0, 10, 0, 0);
			deleteButton.VerticalOptions = LayoutOptions.CenterAndExpand;
			deleteStack.Children.Add(deleteButton);

			grid.Children.Add(deleteStack);

			cell.View = grid;
			return cell;
		}

		/// <summary>
		/// The page's own dictionary is checked before the application's, so a page-level entry
		/// overrides an app-level entry with the same key.
		/// </summary>
		private object FindStaticResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}
	}
}
