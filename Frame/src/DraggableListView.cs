/*
 * ListView whose Move reorders the underlying IList in place.
 */
using System.Collections;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 可拖动排序的列表：平台渲染器在放下一行时调用 Move
    /// </summary>
    public class DraggableListView : ListView
    {
        public void Move(int from, int to)
        {
            if (!(ItemsSource is IList list) || from == to || from < 0 || to < 0 || from >= list.Count || to >= list.Count) return;
            var item = list[from];
            list.RemoveAt(from);
            // Moving [A,B,C] from 0 to 2 removes A and then inserts it at 2, giving [B,C,A].
            // Invalid indices or a source that is not an IList are ignored.
            list.Insert(to, item);
        }
    }

    /// <summary>
    /// DraggableListView 的行
    /// </summary>
    public class DraggableViewCell : ViewCell { }
}
