/*
 * Exercises the static helpers of InAppCartCompletion. IsCompletion decides whether an address is
 * the cart's completion page, AddressFor builds that address from the cart, and Parse turns the
 * completion query into a record.
 */
using QuareFen.Monetization.Purchases;
using Xunit;

namespace Monetization.Tests;

public class InAppCartCompletionTests
{
  private const string Completion = "https://shop.example.com/cart/done/";

  /// <summary>
  /// Per these cases, a match needs the same scheme and port and a host under the completion's
  /// domain, where a trailing dot is tolerated and badexample.com does not count. The path may have
  /// an extra leading segment or lack the trailing slash, but undone fails. The status must be
  /// success or activeSubscription in exact case, and a relative address fails.
  /// </summary>
  [Theory]
  [InlineData("https://shop.example.com/cart/done?status=success", true)]
  [InlineData("https://pay.example.com/en/cart/done/?status=activeSubscription", true)]
  [InlineData("https://shop.example.com./cart/done?status=success", true)]
  [InlineData("https://shop.example.com/cart/done?status=Success", false)]
  [InlineData("https://shop.example.com/cart/done", false)]
  [InlineData("http://shop.example.com/cart/done?status=success", false)]
  [InlineData("https://shop.example.com:8443/cart/done?status=success", false)]
  [InlineData("https://badexample.com/cart/done?status=success", false)]
  [InlineData("https://shop.example.com/cart/undone?status=success", false)]
  [InlineData("/cart/done?status=success", false)]
  public void IsCompletion_MatchesSchemePortDomainPathAndStatus(string uri, bool expected)
  {
    Assert.Equal(expected, InAppCartCompletion.IsCompletion(uri, Completion));
  }

  [Fact]
  public void IsCompletion_RefusesAnEmptyPathAndATwoLabelDomainsSibling()
  {
    Assert.False(InAppCartCompletion.IsCompletion("https://example.com/x?status=success", "https://example.com/"));
    // When the completion host has only two labels, a subdomain of it still matches, but a host
    // under another domain does not.
    Assert.True(InAppCartCompletion.IsCompletion("https://pay.example.com/done?status=success", "https://example.com/done"));
    Assert.False(InAppCartCompletion.IsCompletion("https://pay.other.com/done?status=success", "https://example.com/done"));
  }

  [Fact]
  public void AddressFor_ResolvesAgainstTheCart()
  {
    var cart = new Uri("https://shop.example.com/cart/");

    // Because the cart address ends in a slash, the segment is appended under it rather than
    // replacing its last segment.
    Assert.Equal(new Uri("https://shop.example.com/cart/done"), InAppCartCompletion.AddressFor(cart, "done"));
    Assert.Null(InAppCartCompletion.AddressFor(cart, " "));
    Assert.Throws<ArgumentNullException>(() => InAppCartCompletion.AddressFor(null, "done"));
  }

  [Fact]
  public void Parse_ReadsActiveSubscription_Key_TrialEnd_AndEmail()
  {
    // With status activeSubscription, only the first flag is expected; the activationKey and email
    // in this query are not carried over.
    Assert.Equal(new InAppCartCompletion(true, null, null, string.Empty),
      InAppCartCompletion.Parse("https://x.com/done?status=activeSubscription&activationKey=K&email=a@b.c"));
    // With status success, the key, the trialEndDate value as the UTC time shown and the
    // percent-decoded email are all carried over.
    Assert.Equal(new InAppCartCompletion(false, "K-1", new DateTime(2026, 12, 14, 0, 0, 0, DateTimeKind.Utc), "a@b.c"),
      InAppCartCompletion.Parse("https://x.com/done?status=success&activationKey=K-1&trialEndDate=1797206400&email=a%40b.c"));
    // An empty activationKey and a non-numeric trialEndDate each become null rather than throwing;
    // here only an empty address throws.
    Assert.Equal(new InAppCartCompletion(false, null, null, string.Empty),
      InAppCartCompletion.Parse("https://x.com/done?activationKey=&trialEndDate=soon"));
    Assert.Throws<ArgumentException>(() => InAppCartCompletion.Parse(""));
  }
}
