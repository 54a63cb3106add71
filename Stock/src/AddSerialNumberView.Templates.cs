/*
 * Builds in code the two row templates that the serial-number page uses for its lists. Each
 * factory runs once per created row, so every row gets its own controls bound to its own item. One
 * row type pairs a two-way checkbox with the serial number; the other pairs the number with a
 * delete image whose taps go to Delete_SerialNumber_click.
 */
using Frame;
using System;
using System.Collections.Generic;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	public partial class AddSerialNumberView : BaseContentPage
	{
		// 选择序列号列表的行模板
		private DataTemplate CreateSerialSelectTemplate()
		{
			return new DataTemplate(() =>
			{
				Frame.CheckBox checkBox = new Frame.CheckBox
				{
					HeightRequest = 30,
					WidthRequest = 30,
					Margin = new Thickness(10),
					HorizontalOptions = LayoutOptions.StartAndExpand
				};
				// Two-way, so ticking the box writes Is选中 straight back to the row item.
				checkBox.SetBinding(Frame.CheckBox.CheckedProperty, "Is选中", BindingMode.TwoWay);

				Label label = new Label
				{
					FontSize = 14,
					HeightRequest = 50,
					Margin = new Thickness(5),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				label.SetBinding(Label.TextProperty, "SerialNumber");

				StackLayout layout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HeightRequest = 50,
					Spacing = 20
				};
				layout.Children.Add(checkBox);
				layout.Children.Add(label);

				return new ViewCell { View = layout };
			});
		}

		// 已添加序列号列表的行模板
		private DataTemplate CreateSerialAddTemplate()
		{
			return new DataTemplate(() =>
			{
				Label label = new Label
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					WidthRequest = 40
				};
				label.SetBinding(Label.TextProperty, "SerialNumber");

				Image deleteImage = new Image
				{
					Source = "dele1.png",
					HeightRequest = 30,
					WidthRequest = 30,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					Margin = new Thickness(0, 20, 0, 0)
				};
				// The delete image shows only while the row item's IsShowDelete is true.
				deleteImage.SetBinding(VisualElement.IsVisibleProperty, "IsShowDelete");
				TapGestureRecognizer tap = new TapGestureRecognizer();
				// The tapped image is the sender, and its BindingContext is the row's item.
				tap.Tapped += Delete_SerialNumber_click;
				deleteImage.GestureRecognizers.Add(tap);

				StackLayout layout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				layout.Children.Add(label);
				layout.Children.Add(deleteImage);

				return new ViewCell { View = layout };
			});
		}
	}
}
