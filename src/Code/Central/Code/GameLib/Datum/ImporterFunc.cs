/// <summary>
/// Converts one TJson input into a TValue and returns it.
/// </summary>
public delegate TValue ImporterFunc<TJson, TValue>(TJson input);
