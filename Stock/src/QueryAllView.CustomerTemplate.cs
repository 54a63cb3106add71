/*
 * Builds the cell template for customer rows: each cell is a two-by-two grid of labels, each label
 * bound to a property of the row's item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Stock
{
	public partial class QueryAllView : Frame.BaseContentPage
	{
		private static DataTemplate CreateCustomerTemplate ()
		{
			// The lambda runs once per cell created, so no views are shared between rows.
			return new DataTemplate (() =>
			{
				var grid = new Grid { Padding = new Thickness (8) };
				// Two star rows and two star columns split the cell into four equal quadrants.
				grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });
				grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

				var nameLabel = new Label { FontSize = 12, FontAttributes = FontAttributes.Bold };
				nameLabel.SetBinding (Label.TextProperty, "顾客名称", stringFormat: "顾客名称:{0}");
				grid.Children.Add (nameLabel, 0, 0);

				var typeLabel = new Label { FontSize = 12 };
				typeLabel.SetBinding (Label.TextProperty, "顾客类型", stringFormat: "顾客类型:{0}");
				grid.Children.Add (typeLabel, 1, 0);

				var receivableLabel = new Label { FontSize = 12 };
				// The format "0.##" keeps at most two decimals: 12.5 shows as 12.5, 3 as 3, 1.236
				// as 1.24.
				receivableLabel.SetBinding (Label.TextProperty, "应收额", stringFormat: "应收额:{0:0.##}");
				grid.Children.Add (receivableLabel, 0, 1);

				var prepaidLabel = new Label { FontSize = 12 };
				prepaidLabel.SetBinding (Label.TextProperty, "预收款", stringFormat: "预收额:{0:0.##}");
				grid.Children.Add (prepaidLabel, 1, 1);

				// The grid is wrapped in a ViewCell because a DataTemplate used for list cells
				// must return a Cell.
				return new ViewCell { View = grid };
			});
		}
	}

}
