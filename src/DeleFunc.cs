/// <summary>
/// Callback that hands on a loaded object (a table's text, an asset).
/// </summary>
public delegate void DeleFuncObject(object obj);
