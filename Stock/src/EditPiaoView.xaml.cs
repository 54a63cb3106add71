/*
 * Ties an editing page to its view model. When the binding context is set, the page passes its
 * title bar view to the view model. Image taps focus the two pickers. The goods list uses a
 * two-row cell template built in code. Selecting a row or using a row's delete action hands the
 * row or its Guid to the view model's commands, so a view model must be bound before those events
 * fire.
 */
using System;
using Xamarin.Forms;

namespace Stock
{
	public partial class EditPiaoView : Frame.BaseContentPage
	{
		public EditPiaoView()
		{
			InitializeComponent();
			// The factory runs once per created cell, so every cell gets its own menu item, grid
			// and labels.
			listview_Zhang.ItemTemplate = new DataTemplate(LoadGoodsRowTemplate);
		}

		/// <summary>
		/// This is null whenever BindingContext is not an EditPiaoViewModel, and the handlers below
		/// use it unchecked.
		/// </summary>
		EditPiaoViewModel vm { get { return BindingContext as EditPiaoViewModel; } }

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			if (vm != null)
				vm.TitleView = TopTitleBtnView;
		}

		private void Onclick_BuyerImage(object sender, EventArgs e)
		{
			BuyerPicker.Focus();
		}

		private void Onclick_LibImage(object sender, EventArgs e)
		{
			LibPicker.Focus();
		}

		private void listview_Zhang_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			if (e.SelectedItem == null)
				return;
			vm.EditGoods_Command.Execute(e.SelectedItem);
			// Clearing the selection lets the same row be tapped again; this raises ItemSelected
			// with null, which the check above ignores.
			listview_Zhang.SelectedItem = null;
		}

		private void MenuItem_删除商品行_Clicked(object sender, EventArgs e)
		{
			vm.DeleteGoods_Command.Execute(((MenuItem)sender).CommandParameter);
		}

		private object LoadGoodsRowTemplate()
		{
			var cell = new ViewCell();

			var menuItem_删除商品行 = new MenuItem { StyleId = "MenuItem_删除商品行", Text = "删除商品行" };
			// The delete action passes the row's Guid, not the row object, to DeleteGoods_Command.
			menuItem_删除商品行.SetBinding(MenuItem.CommandParameterProperty, "Guid");
			menuItem_删除商品行.Clicked += MenuItem_删除商品行_Clicked;
			cell.ContextActions.Add(menuItem_删除商品行);

			var grid = new Grid { Padding = new Thickness(5) };
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

			var nameRow = new StackLayout { Orientation = StackOrientation.Horizontal };
			Grid.SetRow(nameRow, 0);
			var nameLabel = CreateRowLabel("品名");
			nameLabel.FontAttributes = FontAttributes.Bold;
			nameRow.Children.Add(nameLabel);
			nameRow.Children.Add(CreateRowLabel("规格", null, FindConverter("kuoHaoConverter")));
			nameRow.Children.Add(CreateRowLabel("品牌", null, FindConverter("kuoHaoConverter")));
			grid.Children.Add(nameRow);

			var amountRow = new StackLayout { Orientation = StackOrientation.Horizontal };
			Grid.SetRow(amountRow, 1);
			// With bound values 12.5, 3 and 37.5, the row reads 进价:12.5 *3 =37.5元; "0.##" drops
			// trailing zeros, so 3.00 shows as 3.
			amountRow.Children.Add(CreateRowLabel("进价", "进价:{0:0.##}"));
			amountRow.Children.Add(CreateRowLabel("数量", "*{0:0.##}"));
			amountRow.Children.Add(CreateRowLabel("单位", null, FindConverter("kuoHaoConverter")));
			amountRow.Children.Add(CreateRowLabel("金额", "={0:0.##}元"));
			grid.Children.Add(amountRow);

			cell.View = grid;
			return cell;
		}

		private static Label CreateRowLabel(string path, string stringFormat = null, IValueConverter converter = null)
		{
			var label = new Label { FontSize = 12 };
			label.SetBinding(Label.TextProperty, new Binding(path, BindingMode.Default, converter, null, stringFormat));
			return label;
		}

		private IValueConverter FindConverter(string key)
		{
			// Page resources win over application resources; a key absent from both makes the
			// application indexer throw.
			if (Resources != null && Resources.TryGetValue(key, out object value))
			{
				return (IValueConverter)value;
			}
			return (IValueConverter)Application.Current.Resources[key];
		}
	}
}
