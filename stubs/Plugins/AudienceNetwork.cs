// Stand-in for the Audience Network SDK's NativeAd: LoadAd at once "loads" a blank placeholder ad (fixed texts,
// blank images) and raises NativeAdDidLoad; it writes "[ad] ..." to the log.
using System;
using System.Collections;
using UnityEngine;

namespace AudienceNetwork
{
	public delegate void FBNativeAdBridgeCallback();
	public delegate void FBNativeAdBridgeErrorCallback(string error);

	public sealed class NativeAd : IDisposable
	{
		public FBNativeAdBridgeCallback NativeAdDidLoad, NativeAdWillLogImpression, NativeAdDidClick;
		public FBNativeAdBridgeErrorCallback NativeAdDidFailWithError;

		public string Title { get; private set; }
		public string Subtitle { get; private set; }
		public string SocialContext { get; private set; }
		public string CallToAction { get; private set; }
		public string IconImageURL { get; private set; }
		public string CoverImageURL { get; private set; }
		public Sprite CoverImage { get; private set; }
		public Sprite IconImage { get; private set; }

		public NativeAd(string placementId) { }

		/// <summary>
		/// Registering does nothing here, so NativeAdWillLogImpression and NativeAdDidClick are
		/// never raised, unlike the SDK, which tracks impressions and clicks on the registered
		/// object.
		/// </summary>
		public void RegisterGameObjectForImpression(GameObject gameObject, UnityEngine.UI.Button[] clickableButtons) { }

		public void LoadAd()
		{
			Title = "Stand-in ad";
			Subtitle = "";
			SocialContext = "Blank placeholder";
			CallToAction = "Learn more";
			IconImageURL = "";
			CoverImageURL = "";
			Debug.Log("[ad] native ad loaded");
			if (NativeAdDidLoad != null)
				NativeAdDidLoad();
		}

		public IEnumerator LoadIconImage(string url)
		{
			IconImage = Blank();
			yield break;
		}

		public IEnumerator LoadCoverImage(string url)
		{
			CoverImage = Blank();
			yield break;
		}

		static Sprite Blank()
		{
			return Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
		}

		public void Dispose() { }

		public static implicit operator bool(NativeAd ad) { return (object)ad != null; }
	}
}
