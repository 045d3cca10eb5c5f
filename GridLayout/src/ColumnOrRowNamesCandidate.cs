/*
 * Wraps one suggested name list that the auto-select menu offers and applies.
 */
namespace GridLayout;

public class ColumnOrRowNamesCandidate(string[] names)
{
    public string[] Names { get; } = names;
}
