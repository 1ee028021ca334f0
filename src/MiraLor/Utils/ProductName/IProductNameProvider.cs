namespace MiraLor.Utils.ProductName;

/// <summary>
/// Supplies the product name sent as the User-Agent product token.
/// </summary>
public interface IProductNameProvider
{
  string GetName();
}
