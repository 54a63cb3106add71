/*
 * View model that shows the global_Set instance's network notes, newest first, and its newest
 * error log, and copies the error log to the clipboard. InitializeAsync takes the values once, at
 * navigation, so later changes to global_Set are not shown.
 */
using Frame;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Stock
{
    public class InterNetNoteViewModel : ViewModelBase
    {
        private List<InterNetNote> _InterNetNotes;
        public List<InterNetNote> InterNetNotes { get => _InterNetNotes; set { _InterNetNotes = value; OnPropertyChanged("InterNetNotes"); } }
        private string _NewestErrorLog;
        public string NewestErrorLog { get => _NewestErrorLog; set { _NewestErrorLog = value; OnPropertyChanged("NewestErrorLog"); } }

        public override void InitializeAsync(object navigationData)
        {
            NewestErrorLog = global_Set.Instance.NewestErrorLog;
            // The list is copied before the in-place Reverse so the shared global list keeps its
            // order; for example, [a, b, c] is shown as [c, b, a].
            InterNetNotes = new List<InterNetNote>(global_Set.Instance.InterNetNotes);
            InterNetNotes.Reverse();
        }

        public ICommand copy_label => new Command<string>(async (msg) =>
        {
            await Clipboard.SetTextAsync(NewestErrorLog);
            Toast("已复制到剪切板");
        });
    }
}
