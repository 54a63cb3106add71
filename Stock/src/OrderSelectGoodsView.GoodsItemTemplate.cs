/*
 * Builds the list cell for one goods item in code: a two-column, six-row grid. The top row spans
 * both columns and shows the bound name. The right column holds five formatted detail labels, and
 * a bound image fills the left column across rows 1–5. Tapping the image calls the owning page's
 * Picture_Click.
 */
using System;
using Xamarin.Forms;

namespace Stock
{
	public partial class OrderSelectGoodsView : Frame.BaseContentPage
	{
		private sealed partial class GoodsItemTemplate
		{
			/// <summary>
			/// Dereferenced when the tap handler is wired, so it must be set before
			/// LoadDataTemplate runs.
			/// </summary>
			internal OrderSelectGoodsView root;
			internal object LoadDataTemplate()
			{
				Grid grid = new Grid();
				grid.Padding = new Thickness(5.0);
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				// The six star rows split the height equally: row 0 is the title, and rows 1–5
				// hold the details beside the image.
				for (int row = 0; row < 6; row++)
				{
					grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
				}

				StackLayout stackLayout = new StackLayout();
				Grid.SetColumnSpan(stackLayout, 2);
				Grid.SetRow(stackLayout, 0);
				Label label = new Label();
				label.SetBinding(Label.TextProperty, new Binding("品名"));
				label.TextColor = Color.Black;
				label.FontSize = 14;
				label.HeightRequest = 20.0;
				label.VerticalOptions = LayoutOptions.CenterAndExpand;
				stackLayout.Children.Add(label);
				grid.Children.Add(stackLayout);

				grid.Children.Add(CreateDetailLabel("规格", "规格:{0}", 1, LineBreakMode.MiddleTruncation));
				grid.Children.Add(CreateDetailLabel("品牌", "品牌:{0}", 2, LineBreakMode.WordWrap));
				// "0.##" rounds to two places and drops trailing zeros, so 3.456 shows as
				// "数量:3.46" and 5 shows as "数量:5".
				grid.Children.Add(CreateDetailLabel("总数量", "数量:{0:0.##}", 3, LineBreakMode.WordWrap));
				grid.Children.Add(CreateDetailLabel("单位", "单位:{0}", 4, LineBreakMode.WordWrap));
				grid.Children.Add(CreateDetailLabel("零售价", "售价:{0:0.##}", 5, LineBreakMode.WordWrap));

				Image image = new Image();
				image.SetBinding(Image.SourceProperty, new Binding("图片", BindingMode.TwoWay));
				Grid.SetRow(image, 1);
				Grid.SetRowSpan(image, 5);
				Grid.SetColumn(image, 0);
				TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
				// Each generated cell gets its own recognizer, but all of them call the same page
				// handler.
				tapGestureRecognizer.Tapped += new EventHandler(root.Picture_Click);
				image.GestureRecognizers.Add(tapGestureRecognizer);
				grid.Children.Add(image);

				ViewCell viewCell = new ViewCell();
				viewCell.View = grid;
				return viewCell;
			}

			/// <summary>
			/// The column is fixed at 1, so every detail sits to the right of the 120-unit image
			/// column.
			/// </summary>
			private static Label CreateDetailLabel(string path, string stringFormat, int row, LineBreakMode lineBreakMode)
			{
				Label label = new Label();
				label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
				Grid.SetRow(label, row);
				label.LineBreakMode = lineBreakMode;
				label.FontSize = 13;
				Grid.SetColumn(label, 1);
				return label;
			}
		}
	}
}
