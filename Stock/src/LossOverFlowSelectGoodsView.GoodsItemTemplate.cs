/*
 * Builds the UI of a goods-selection page. One method loads the page's XAML and stores its named
 * elements in fields, while the other two assemble the cell template for a goods list in code. The
 * cell is a two-column grid: row 0 shows the bound name across both columns, and rows 1 to 4 pair
 * an image on the left with four formatted detail labels on the right.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Business;
using Acr.UserDialogs;

namespace Stock {
    public partial class LossOverFlowSelectGoodsView : BaseContentPage {
		/// <summary>
		/// LoadFromXaml must run before the FindByName lookups, because the named elements exist
		/// only once the XAML is loaded.
		/// </summary>
		void __InitComponentRuntime () {
			this.LoadFromXaml (typeof (LossOverFlowSelectGoodsView));
                        thislayout = (Frame.BaseContentPage)this.FindByName (nameof(thislayout));
                        backlayout = (Xamarin.Forms.RelativeLayout)this.FindByName (nameof(backlayout));
                        serchView = (Frame.SearchView)this.FindByName (nameof(serchView));
                        goodstypeScroll = (Xamarin.Forms.ScrollView)this.FindByName (nameof(goodstypeScroll));
                        GoodsTypeLayout = (Xamarin.Forms.StackLayout)this.FindByName (nameof(GoodsTypeLayout));
                        lv_Goods = (Frame.CustomListView)this.FindByName (nameof(lv_Goods));
                        goodslayout = (Xamarin.Forms.StackLayout)this.FindByName (nameof(goodslayout));
                        txt_尚无 = (Xamarin.Forms.Label)this.FindByName (nameof(txt_尚无));
                        goodslist = (Frame.CustomListView)this.FindByName (nameof(goodslist));
                        transLayout = (Xamarin.Forms.StackLayout)this.FindByName (nameof(transLayout));
                        animations = (Xamarin.Forms.BoxView)this.FindByName (nameof(animations));
                        TopTitleBtnView = (Frame.TopTitleButtonView)this.FindByName (nameof(TopTitleBtnView));
		}

		static DataTemplate CreateGoodsItemTemplate () {
			// The list calls this factory whenever it needs a new cell, so every cell gets its own
			// grid, labels and image.
			return new DataTemplate (() => {
				var grid = new Grid { Padding = new Thickness (5) };
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (120) });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
				// There are five rows: row 0 holds the name header, and rows 1 to 4 hold the
				// details with the image beside them.
				for (int i = 0; i < 5; i++)
					grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });

				var nameLabel = new Label {
					TextColor = Color.Black,
					FontSize = 14,
					HeightRequest = 20,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				nameLabel.SetBinding (Label.TextProperty, "品名");
				var header = new StackLayout ();
				Grid.SetColumnSpan (header, 2);
				Grid.SetRow (header, 0);
				header.Children.Add (nameLabel);
				grid.Children.Add (header);

				grid.Children.Add (CreateDetailLabel ("规格", "规格:{0}", 1, LineBreakMode.MiddleTruncation));
				grid.Children.Add (CreateDetailLabel ("品牌", "品牌:{0}", 2, LineBreakMode.WordWrap));
				// The format drops trailing zeros and keeps at most two decimals, so 3.0 shows as
				// 3 and 12.5 as 12.5 after the prefix.
				grid.Children.Add (CreateDetailLabel ("总数量", "数量:{0:0.##}", 3, LineBreakMode.WordWrap));
				grid.Children.Add (CreateDetailLabel ("零售价", "售价:{0:0.##}", 4, LineBreakMode.WordWrap));

				var image = new Image ();
				image.SetBinding (Image.SourceProperty, "图片", BindingMode.TwoWay);
				Grid.SetRow (image, 1);
				// Spanning rows 1 to 4 keeps the image beside all four detail labels, inside the
				// fixed 120-wide first column.
				Grid.SetRowSpan (image, 4);
				Grid.SetColumn (image, 0);
				grid.Children.Add (image);

				return new ViewCell { View = grid };
			});
		}

		static Label CreateDetailLabel (string path, string format, int row, LineBreakMode lineBreakMode) {
			var label = new Label {
				LineBreakMode = lineBreakMode,
				FontSize = 13
			};
			label.SetBinding (Label.TextProperty, path, stringFormat: format);
			Grid.SetRow (label, row);
			Grid.SetColumn (label, 1);
			return label;
		}
 	}
}
