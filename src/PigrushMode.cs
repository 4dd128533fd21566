/// <summary>
/// Eight game modes, with the same names StoreUI.Themes lists, in another order.
/// </summary>
public enum PigrushMode {
	Normal,
	Halloween,
	Easter,
	Reigndeer,
	Pixel,
	Arctic,
	Ninja,
	Desert
}
