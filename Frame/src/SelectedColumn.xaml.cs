/*
 * Shows a dialog listing columns, each marked as shown or hidden, and sends back the new choice.
 * The constructor builds one ColumnInfo row per name in the comma-separated list. Tapping a row
 * flips its Visable flag. The confirm handler joins the visible names and publishes them through
 * MessagingCenter, then closes the dialog; cancel only closes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Frame
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectedColumn : ContentView
    {
        public Type _parentWindowType;
        public Type parentWindowType
        {
            get { return _parentWindowType; }
            set { _parentWindowType = value; }
        }
        public SelectedColumn(string allColumns, string selectedColumns, Type t)
        {
            InitializeComponent();
            parentWindowType = t;
            List<ColumnInfo> columns = new List<ColumnInfo>();
            // Blank entries are skipped, so "A,,B," yields two rows, A and B.
            foreach (string word in allColumns.Split(','))
            {
                if (word.Trim() == "")
                    continue;
                columns.Add(new ColumnInfo() { Name = word, Visable = selectedColumns.Contains(word) });
            }
            myListView.ItemsSource = columns;
        }
        async void btn_确定_Clicked(object sender, EventArgs e)
        {
            // This cast relies on the constructor having assigned a List of ColumnInfo as the
            // ItemsSource.
            List<ColumnInfo> columns = (List<ColumnInfo>)myListView.ItemsSource;
            string newSelect = "";
            foreach (ColumnInfo column in columns)
            {
                // Each visible name is prefixed with a comma, so visible A and C give ",A,C", and
                // no visible rows give an empty string.
                if (column.Visable == true)
                    newSelect = newSelect + "," + column.Name;
            }
            MessagingCenter.Send(this, "SelectDgvColumn", newSelect);
            Service_对话框.Toast("界面显示设置成功，重新打开该界面即可生效");
            await Service_界面跳转.CloseDialog();
        }

        async void btn_取消_Clicked(object sender, EventArgs e)
        {
            await Service_界面跳转.CloseDialog();
        }

        private void MyListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this handler again with null, and this return
            // ends that second call.
            if (e.SelectedItem == null)
                return;

            ColumnInfo column = (ColumnInfo)e.SelectedItem;
            column.Visable = !column.Visable;
            // Clearing the selection also lets the same row be tapped again to flip it back.
            myListView.SelectedItem = null;
        }
    }

    /// <summary>
    /// Property change notifications let a bound row refresh when its flag is toggled.
    /// </summary>
    public class ColumnInfo : ViewModelBase
    {
        private string _name;
        private bool _visable;
        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }
        public bool Visable
        {
            get { return _visable; }
            set { _visable = value; OnPropertyChanged("Visable"); }
        }
    }
}
