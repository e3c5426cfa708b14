namespace Soomla.Store.Example
{
	/// <summary>
	/// The store's assets: one single-use good, the donation.
	/// </summary>
	public class ssINAPP : IStoreAssets {
		public PurchasableVirtualItem[] GetGoods(){
			return new PurchasableVirtualItem[]{ new SingleUseVG("donate_item_id") };
		}
	}
}
