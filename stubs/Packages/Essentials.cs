// Stand-in for the phone APIs of Xamarin.Essentials that the code calls (the served package throws
// for them off a phone): the main thread is Xamarin.Forms' own; browser, dialer and share write to standard output.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action) => Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
    }

    public enum BrowserLaunchMode { SystemPreferred, External }

    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode) => OpenAsync(new Uri(uri), launchMode);
        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            Console.WriteLine("[browser] " + uri);
            return Task.CompletedTask;
        }
    }

    public static class Clipboard
    {
        public static string Text { get; private set; }
        public static Task SetTextAsync(string text)
        {
            Text = text;
            return Task.CompletedTask;
        }
    }

    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class Connectivity
    {
        /// <summary>
        /// Settable and Internet unless changed, whereas Xamarin.Essentials has no setter and
        /// reports the device's current access.
        /// </summary>
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }

    public static class PhoneDialer
    {
        public static void Open(string number) => Console.WriteLine("[dial] " + number);
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }

    public static class Share
    {
        public static ShareTextRequest Last { get; private set; }
        public static Task RequestAsync(ShareTextRequest request)
        {
            Last = request;
            Console.WriteLine("[share] " + request.Title + ": " + request.Text);
            return Task.CompletedTask;
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message = null) : base(message) { }
    }
}
