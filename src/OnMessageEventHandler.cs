/// <summary>
/// Callback signatures taking zero, one or two typed arguments, overloaded by generic arity.
/// </summary>
public delegate void OnMessageDelegate();
public delegate void OnMessageDelegate<T>(T arg1);
public delegate void OnMessageDelegate<T, U>(T arg1, U arg2);
