// Stand-in for the Google Mobile Ads plug-in's types that src/GoogleMobileAds names; no job uses
// them, they are empty.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }
    public class AdSize { }
    public class AdFailedToLoadEventArgs : EventArgs { }
    public class CustomNativeEventArgs : EventArgs { }
}
