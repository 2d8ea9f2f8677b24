/// <summary>
/// HasSymbolAndMatch equals HasSymbol and HasMatch combined, since 1 | 2 = 3.
/// </summary>
enum MatchState
{
	HasSymbol = 1,
	HasMatch = 2,
	HasSymbolAndMatch = 3,
}
