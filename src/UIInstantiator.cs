/// <summary>
/// An instantiator of a piece of UI.
/// </summary>
public class UIInstantiator : Instantiator
{
}
