/// <summary>
/// Parameterless callback that returns an IJsonWrapper each time it is called.
/// </summary>
public delegate IJsonWrapper WrapperFactory();
