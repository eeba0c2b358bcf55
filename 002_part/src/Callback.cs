/// <summary>
/// Delegates taking zero, one or two arguments, used as Messenger listeners.
/// </summary>
public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
