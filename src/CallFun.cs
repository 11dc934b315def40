/// <summary>
/// The shape of every message listener and timer callback: any number of arguments.
/// </summary>
public delegate void CallFun(params object[] args);
