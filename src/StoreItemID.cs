/// <summary>
/// Store product ids; StoreManager asks the store for them by name.
/// </summary>
public enum StoreItemID
{
	GoldPack1,
	GoldPack2,
	GoldPack3,
	VipPack1,
	VipPack2,
	VipPack3,
	GoldPackFree,
	// One per promo pack, each its own store product.
	PromoPack1,
	PromoPack2
}
