// Stand-in for the Facebook SDK's link share (Facebook.Unity): prints and records the link it shares and
// answers success, unless a test sets it to cancelled or to an error.
using System;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);

    public interface IShareResult
    {
        bool Cancelled { get; }
        string Error { get; }
    }

    public static class FB
    {
        public static bool cancelled;
        public static string error;
        public static Uri lastSharedLink;

        public static void ShareLink(Uri contentURL, FacebookDelegate<IShareResult> callback = null)
        {
            lastSharedLink = contentURL;
            Console.WriteLine("Shared " + contentURL);
            if (callback != null) callback(new ShareResult());
        }

        class ShareResult : IShareResult
        {
            public bool Cancelled { get { return cancelled; } }
            public string Error { get { return error; } }
        }
    }
}
