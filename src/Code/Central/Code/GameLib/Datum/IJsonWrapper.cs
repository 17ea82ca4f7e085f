// LitJson's IJsonWrapper, the type WrapperFactory returns; no file uses a member of it.
public interface IJsonWrapper
{
}
