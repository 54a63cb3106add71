/*
 * Code-behind for a page where serial numbers are either picked from one list or typed into
 * another. Button taps go to the view model held in BindingContext, and two of its flags switch
 * between the select panel and the add panel.
 */
using Business;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddSerialNumberView : Frame.BaseContentPage
	{
		StackLayout SelectSerialLayout, AddSerialLayout;
		Grid GRLayout;
		Frame.CustomListView SerialSelectList, SerialAddList;
		Entry inputSerial;
		Frame.TopTitleButtonView TopTitleBtnView;

		public AddSerialNumberView()
			: base()
		{
			InitializeComponent();
			// The grid and both panels get one height: screen height minus 120 minus the
			// navigation bar height, so 800 and 64 give 616.
			GRLayout.HeightRequest = SelectSerialLayout.HeightRequest = AddSerialLayout.HeightRequest = GRLayout.HeightRequest = App.ScreenHeight - 120 - Frame.global_Set.Instance.kNavigationHeight;
		}
		private void Scan_Clicked(object sender, EventArgs e)
		{
			((AddSerialNumberViewModel)BindingContext).Scan_Command.Execute(null);
		}

		private void Delete_SerialNumber_click(object sender, EventArgs e)
		{
			// The delete icon's BindingContext is its row item, so that row is removed, then 合计
			// runs on the shortened list.
			AddSerialNumberViewModel.SerialListData data = (sender as Image).BindingContext as AddSerialNumberViewModel.SerialListData;
			((AddSerialNumberViewModel)BindingContext).SerialAddItems.Remove(data);
			((AddSerialNumberViewModel)BindingContext).合计();
		}

		private void SwitchAdd_Clicked(object sender, EventArgs e)
		{
			AddSerialNumberViewModel VM = (AddSerialNumberViewModel)BindingContext;
			// Both flags are set so only one panel shows.
			VM.IsShowAddSerialNumber = true;
			VM.IsShowSelectSerialNumber = false;
		}

		private void SwitchSelect_Clicked(object sender, EventArgs e)
		{
			AddSerialNumberViewModel VM = (AddSerialNumberViewModel)BindingContext;
			VM.IsShowSelectSerialNumber = true;
			VM.IsShowAddSerialNumber = false;
		}

		void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			((AddSerialNumberViewModel.SerialListData)(e.SelectedItem)).Is选中 = !((AddSerialNumberViewModel.SerialListData)(e.SelectedItem)).Is选中;
			SerialSelectList = null;
		}

		private void SerialAddList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Clearing the selection lets the same row raise the event again on a later tap.
			SerialAddList.SelectedItem = null;
		}

		private void AddButton_Clicked(object sender, EventArgs e)
		{
			((AddSerialNumberViewModel)BindingContext).AddSerialNumber_Command.Execute(null);
			// Focus goes back to the entry so the next serial can be typed right away.
			inputSerial.Focus();
		}
	}
}
