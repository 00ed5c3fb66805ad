using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Screen anchor used when a banner or native express view is created by position.
	/// </summary>
	public enum AdPosition
	{
		Top,
		Bottom,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
		Center
	}

	public enum Gender
	{
		/// <summary>
		/// Values are explicit, so reordering the members does not change them.
		/// </summary>
		Unknown = 0,
		Male = 1,
		Female = 2
	}

	// The native ad types supported by the Google Mobile Ads Unity plugin.
	public enum NativeAdType
	{
		CustomTemplate
	}
}
