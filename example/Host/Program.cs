// Does the phone's part of the start: installs the stand-ins, points the app at the server it is given and
// starts App. The phone's stand-in prints what the pages show as they come: pages, toasts, alerts.
using System.Threading;
using Frame;

static class Program
{
    static void Main(string[] args)
    {
        Stubs.Phone.Install();
        global_Set.Instance.ServiceUrl = args.Length > 0 ? args[0] : "http://127.0.0.1:5080";
        var app = new Stock.App();
        Stubs.Phone.Load(app);
        Thread.Sleep(2000);
    }
}
