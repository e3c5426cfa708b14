// Stand-ins for the outside services the listener starts: the Soomla billing store, Unity Ads and
// Google Play Games. None is reachable here: the store ends every purchase unpaid and no ad is
// watched, unless a test's own call says otherwise; Play Games shows no UI.
using System;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
	public class PurchasableVirtualItem
	{
		public string ItemId;

		public PurchasableVirtualItem(string itemId) { ItemId = itemId; }
	}

	public class SingleUseVG : PurchasableVirtualItem
	{
		public SingleUseVG(string itemId) : base(itemId) { }
	}

	/// <summary>The goods the store sells.</summary>
	public interface IStoreAssets
	{
		PurchasableVirtualItem[] GetGoods();
	}

	public static class StoreEvents
	{
		public static event Action<PurchasableVirtualItem, string> OnItemPurchased;

		internal static void ItemPurchased(PurchasableVirtualItem item) { OnItemPurchased?.Invoke(item, ""); }

		/// <summary>A new scene starts the services afresh.</summary>
		internal static void Reset()
		{
			OnItemPurchased = null;
			SoomlaStore.assets = null;
			StoreInventory.paysNext = false;
			UnityEngine.Advertisements.Advertisement.Reset();
		}
	}

	public static class SoomlaStore
	{
		internal static IStoreAssets assets;

		public static void Initialize(IStoreAssets storeAssets) { assets = storeAssets; }
	}

	public static class StoreInventory
	{
		internal static bool paysNext;

		/// <summary>For a test only: the next purchase is paid.</summary>
		public static void PayNextPurchaseForTest() { paysNext = true; }

		/// <summary>An id the assets do not sell throws; otherwise the purchase ends unpaid and no event comes.</summary>
		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem item = SoomlaStore.assets?.GetGoods().FirstOrDefault(g => g.ItemId == itemId);
			if (item == null) throw new UnityException("no item with id " + itemId);
			if (!paysNext)
			{
				Console.WriteLine("purchase of " + itemId + " not paid");
				return;
			}
			paysNext = false;
			StoreEvents.ItemPurchased(item);
		}
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;
		static ShowResult next = ShowResult.Skipped;

		public static bool isSupported { get { return true; } }

		public static bool allowPrecache;

		public static void Initialize(string gameId, bool testMode)
		{
			initialized = true;
			Console.WriteLine("Advertisement.Initialize " + gameId);
		}

		public static bool isReady() { return initialized; }

		internal static void Reset()
		{
			initialized = false;
			next = ShowResult.Skipped;
		}

		/// <summary>For a test only: the next ad is watched to the end.</summary>
		public static void FinishNextAdForTest() { next = ShowResult.Finished; }

		/// <summary>No ad is watched here: it answers Skipped at once.</summary>
		public static void Show(string zoneId, ShowOptions options)
		{
			ShowResult result = next;
			next = ShowResult.Skipped;
			options?.resultCallback?.Invoke(result);
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		public void ShowLeaderboardUI(string leaderboardId) { Console.WriteLine("ShowLeaderboardUI " + leaderboardId); }

		public void ShowAchievementsUI() { Console.WriteLine("ShowAchievementsUI"); }
	}
}

namespace GooglePlayGames.BasicApi
{
	public interface OnStateLoadedListener { }

	public interface AppStateClient
	{
		void LoadState(int slot, OnStateLoadedListener listener);

		void UpdateState(int slot, byte[] data, OnStateLoadedListener listener);
	}
}

namespace GooglePlayGames.OurUtils
{
	public static class Misc
	{
		public static T CheckNotNull<T>(T value) where T : class
		{
			if (value == null) throw new ArgumentNullException(nameof(value));
			return value;
		}
	}
}
