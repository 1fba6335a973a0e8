/// <summary>
/// Callback types MessageManager stores: one takes no argument, one takes one value.
/// </summary>
public delegate void MessageCallback();

public delegate void MessageCallback<T>(T i_Value);
