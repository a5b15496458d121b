/// <summary>
/// A product of the app store.
/// </summary>
public class InAppProduct
{
	public InAppProduct(string identifier)
	{
		Identifier = identifier;
	}

	public string Identifier { get; private set; }
}
