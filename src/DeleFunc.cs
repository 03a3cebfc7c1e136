/// <summary>
/// Callback that hands on a loaded object (a table's text, an asset).
/// </summary>
public delegate void DeleFuncObject(object obj);

/// <summary>
/// Callback with no arguments (a drag's start or end, an animation change).
/// </summary>
public delegate void DeleFuncVoid();

/// <summary>
/// Callback of a CButton's click, press, hold or release.
/// </summary>
public delegate void DeleFuncBtn();
