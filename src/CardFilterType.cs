/// <summary>
/// The kinds of card filter; the enum holds one value, ALL.
/// </summary>
public enum CardFilterType {
	ALL
}
