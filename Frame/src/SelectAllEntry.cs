/*
 * An Entry that, each time it gains focus, puts the cursor at the start and selects all of its
 * text, or nothing when Text is null.
 */
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 获得焦点时全选文字的输入框
    /// </summary>
    public class SelectAllEntry : Entry
    {
        public SelectAllEntry()
        {
            Focused += (s, e) =>
            {
                CursorPosition = 0;
                SelectionLength = Text?.Length ?? 0;
            };
        }
    }
}
