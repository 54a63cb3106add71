/*
 * A page that lists current stock. The constructor subscribes to the view model's "NowLibSearch"
 * message, which toggles the search panel. CreateGoodsItemTemplate builds each goods row in code:
 * a title row with name and spec, an image column, and a wrapping panel of detail labels. A
 * column-set behavior on that panel receives the view model's static SelectedColumnNames. Styles
 * and converters are resolved through FindResource, which checks page resources before application
 * resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	/// <summary>
	/// 当前库列表
	/// </summary>
	public partial class QueryNowLibView : Frame.BaseContentPage
	{
		public QueryNowLibView ()
		{
			InitializeComponent ();
			// The page is registered as the subscriber, and the handler runs only for messages
			// sent by a QueryNowLibViewModel; each message flips visibility, so two messages
			// restore the original state.
			Xamarin.Forms.MessagingCenter.Subscribe<QueryNowLibViewModel> (this, "NowLibSearch", (sender) =>
			{
				// The search panel is pinned to row 0 before its visibility is flipped.
				Grid.SetRow (SearchLayout, 0);
				SearchLayout.IsVisible = !SearchLayout.IsVisible;
			});
		}

		/// <summary>
		/// 商品行模板
		/// </summary>
		private DataTemplate CreateGoodsItemTemplate ()
		{
			// The factory lambda runs for each cell it realizes, so every row gets its own
			// controls and its own behavior instance rather than sharing them.
			return new DataTemplate (() =>
			{
				var grid = new Grid
				{
					Padding = new Thickness (5),
					RowSpacing = 0
				};
				// The title row is fixed at 50 units. The image column is fixed at 124, which fits
				// the 100-wide image plus its 15 left margin. The details take the remaining star
				// space.
				grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (50) });
				grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (124) });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

				var titleLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Spacing = 0
				};
				Grid.SetRow (titleLayout, 0);
				Grid.SetColumnSpan (titleLayout, 2);

				var nameLabel = new Label
				{
					StyleId = "品名",
					VerticalOptions = LayoutOptions.EndAndExpand,
					LineBreakMode = LineBreakMode.WordWrap,
					Style = (Style)FindResource ("TitleStyle"),
					Margin = new Thickness (10, 0, 0, 0)
				};
				nameLabel.SetBinding (Label.TextProperty, new Binding ("品名"));
				titleLayout.Children.Add (nameLabel);

				var specLabel = new Label
				{
					StyleId = "规格",
					VerticalOptions = LayoutOptions.EndAndExpand,
					LineBreakMode = LineBreakMode.WordWrap,
					Style = (Style)FindResource ("TitleStyle")
				};
				// The spec value goes through the converter registered under that key, with "规格"
				// as the converter parameter.
				specLabel.SetBinding (Label.TextProperty, new Binding ("规格",
					converter: (IValueConverter)FindResource ("converter_规格斜杠"),
					converterParameter: "规格"));
				titleLayout.Children.Add (specLabel);
				grid.Children.Add (titleLayout);

				var imageLayout = new StackLayout ();
				Grid.SetColumn (imageLayout, 0);
				Grid.SetRow (imageLayout, 1);
				var image = new Image
				{
					StyleId = "图片",
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HeightRequest = 100,
					WidthRequest = 100,
					Margin = new Thickness (15, 0, 0, 0)
				};
				image.SetBinding (Image.SourceProperty, new Binding ("图片"));
				imageLayout.Children.Add (image);
				grid.Children.Add (imageLayout);

				var detailLayout = new Frame.WrapLayout ();
				Grid.SetColumn (detailLayout, 1);
				Grid.SetRow (detailLayout, 1);
				var columnSetBehavior = new Frame.GoodsDgvColumnSetBehavior ();
				// The same static column-name collection is handed to every row's behavior.
				columnSetBehavior.SetValue (Frame.GoodsDgvColumnSetBehavior.SelectedColumnNamesProperty, QueryNowLibViewModel.SelectedColumnNames);
				detailLayout.Behaviors.Add (columnSetBehavior);

				detailLayout.Children.Add (CreateDetailLabel (new Label (), "单位", "单位", "单位:{0}", true, null));
				detailLayout.Children.Add (CreateDetailLabel (new Label (), "品牌", "品牌", "品牌:{0}", true, null));
				detailLayout.Children.Add (CreateDetailLabel (new Label (), "条码", "条码", "条码:{0}", true, null));
				// "0.##" keeps at most two decimals and drops trailing zeros, so 3 shows as "数量:3"
				// and 12.5 as "数量:12.5".
				detailLayout.Children.Add (CreateDetailLabel (new Label (), "数量", "数量", "数量:{0:0.##}", true, null));
				detailLayout.Children.Add (CreateDetailLabel (new Label (), "零售价", "零售价", "零售价:{0:0.##}", true, null));
				detailLayout.Children.Add (CreateDetailLabel (new Label (), "金额", "金额", "金额:{0:0.##}", true, null));
				// Labels created with isVisible false start hidden.
				detailLayout.Children.Add (CreateDetailLabel (new Label (), "拼音码", "拼音码", "拼音码:{0}", false, null));
				// StyleId and bound path can differ: this label is named "零售额" but binds to
				// "零售金额".
				detailLayout.Children.Add (CreateDetailLabel (new Label (), "零售额", "零售金额", "零售额:{0:0.##}", true, null));
				detailLayout.Children.Add (CreateDetailLabel (new Label (), "商家编码", "商家编码", "商家编码:{0}", false, "LabelEnd"));
				detailLayout.Children.Add (CreateDetailLabel (new Frame.DetailLabel (), "商品备注", "商品备注", "商品备注:{0}", false, "LabelEnd"));
				grid.Children.Add (detailLayout);

				return new ViewCell { View = grid };
			});
		}

		/// <summary>
		/// Configures the label passed in and returns that same instance, which lets a
		/// Frame.DetailLabel go through the same setup. A null styleKey leaves the label's style
		/// untouched, while font size and margin are always overwritten.
		/// </summary>
		private Label CreateDetailLabel (Label label, string name, string path, string stringFormat, bool isVisible, string styleKey)
		{
			label.StyleId = name;
			if (styleKey != null)
			{
				label.Style = (Style)FindResource (styleKey);
			}
			label.IsVisible = isVisible;
			label.SetBinding (Label.TextProperty, new Binding (path, stringFormat: stringFormat));
			label.FontSize = 13;
			label.Margin = new Thickness (10, 3, 0, 3);
			return label;
		}

		/// <summary>
		/// Page resources take precedence over application resources for the same key; null is
		/// returned when neither holds it.
		/// </summary>
		private object FindResource (string key)
		{
			if (Resources != null && Resources.TryGetValue (key, out var value))
			{
				return value;
			}
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
			{
				return value;
			}
			return null;
		}
	}
}
