/*
 * Image that raises click when tapped and carries a bindable row key.
 */
using System;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 列表行里的删除按钮：Guid 为所在行的标识，点击触发 click
    /// </summary>
    public class ListViewDeleteBtn : Image
    {
        public static readonly BindableProperty GuidProperty = BindableProperty.Create(nameof(Guid), typeof(object), typeof(ListViewDeleteBtn));
        public object Guid { get { return GetValue(GuidProperty); } set { SetValue(GuidProperty, value); } }

        public event EventHandler click;

        public ListViewDeleteBtn()
        {
            Source = "shanchu.png";
            var tap = new TapGestureRecognizer();
            // sender is the button itself, so a handler reads the row key from its Guid property.
            // The key is typed object and is never inspected here.
            tap.Tapped += (s, e) => click?.Invoke(this, e);
            GestureRecognizers.Add(tap);
        }
    }
}
