// Stands in for the store service's product data (a product's price as the store shows it).
public class ProductData
{
    public string FormattedPrice { get; set; }
}
