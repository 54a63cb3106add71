// Stand-in for Acr.UserDialogs (not served here): alerts go to standard output; a confirm or an action
// sheet answers with the choice a caller (a test) queued beforehand, else OK / the cancel button.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public interface IProgressDialog : IDisposable { }

    public enum MaskType { Black, Clear, Gradient, None }

    public class ActionSheetOption
    {
        public ActionSheetOption(string text, Action action = null, string itemIcon = null)
        {
            Text = text; Action = action; ItemIcon = itemIcon;
        }
        public string Text { get; set; }
        public Action Action { get; set; }
        public string ItemIcon { get; set; }
    }

    public interface IUserDialogs
    {
        Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null);
        Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons);
        IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null);
    }

    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new UserDialogs();

        /// <summary>What was shown, in order ("alert: …", "confirm: …", "sheet: …").</summary>
        public static readonly List<string> Shown = new List<string>();
        /// <summary>Answers for the next confirms; empty → OK.</summary>
        public static readonly Queue<bool> Confirms = new Queue<bool>();
        /// <summary>Buttons to pick in the next action sheets; empty → the cancel button.</summary>
        public static readonly Queue<string> Choices = new Queue<string>();

        static void Show(string line)
        {
            lock (Shown) Shown.Add(line);
            Console.WriteLine("[" + line + "]");
        }

        /// <summary>
        /// Returns at once, whereas the task from Acr.UserDialogs completes only when the user
        /// dismisses the alert.
        /// </summary>
        public Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null)
        {
            Show("alert: " + title + " " + message);
            return Task.CompletedTask;
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null)
        {
            Show("confirm: " + title + " " + message);
            // Answers without waiting; okText, cancelText and the token are ignored.
            lock (Confirms) return Task.FromResult(Confirms.Count == 0 || Confirms.Dequeue());
        }

        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
        {
            Show("sheet: " + title + " [" + string.Join(", ", buttons ?? new string[0]) + "]");
            lock (Choices) return Task.FromResult(Choices.Count > 0 ? Choices.Dequeue() : cancel);
        }

        public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            // Shows nothing and adds nothing to Shown, whereas Acr.UserDialogs puts up a loading
            // dialog that stays until it is disposed.
            return new Progress();
        }

        class Progress : IProgressDialog { public void Dispose() { } }
    }
}
