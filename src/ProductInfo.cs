/// <summary>
/// Holds a product's identifier, currency code and preformatted price as strings.
/// </summary>
public class ProductInfo
{
	public string formattedPrice;

	public string currencyCode;

	public string productIdentifier;
}
