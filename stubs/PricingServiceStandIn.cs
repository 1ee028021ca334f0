// Stand-in for the pricing and trial-consumption web service, which can't be had here. It listens on
// 127.0.0.1 and answers GET /pricing?inApps=a,b[&discountCode=c] with the plans it holds in its small
// table below, GET /trials?deviceId=d&inApps=a,b with each in-app's consumed flag, anything else 404.
// It configures no discount codes, so a request with a discountCode gets "discountValue": null.
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using MiraLor.WebServices;

namespace Stubs;

public sealed class PricingServiceStandIn : IDisposable
{
  private static readonly Dictionary<string, Func<Plan>> PlanTable = new()
  {
    ["pdf.premium.yearly"] = () => NewPlan("yearly", 7, 29.99m, "$29.99/yr", 2.50m, "20", 1, 0),
    ["pdf.premium.monthly"] = () => NewPlan("monthly", 0, 4.99m, "$4.99/mo", 4.99m, "0", 1, 0),
    ["pdf.oneoff"] = () => NewPlan("oneoff", 0, 79.99m, "$79.99", 79.99m, "0", 0, 0),
    ["pdf.ultimate.personal"] = () => NewPlan("yearly", 0, 1299.99m, "$1,299.99/yr", 108.33m, "10", 5, 50_000_000_000),
  };

  private readonly HttpListener listener = new();
  private readonly HashSet<(string DeviceId, string InApp)> consumedTrials = new();

  public PricingServiceStandIn(int port)
  {
    BaseAddress = $"http://127.0.0.1:{port}/";
    listener.Prefixes.Add(BaseAddress);
    listener.Start();
    _ = Task.Run(ServeAsync);
  }

  public string BaseAddress { get; }

  /// <summary>
  /// A port nothing listens on at the moment of the call.
  /// </summary>
  public static int FreePort()
  {
    var probe = new TcpListener(IPAddress.Loopback, 0);
    probe.Start();
    int port = ((IPEndPoint)probe.LocalEndpoint).Port;
    probe.Stop();
    return port;
  }

  public void MarkTrialConsumed(string deviceId, string inApp)
  {
    lock (consumedTrials)
    {
      consumedTrials.Add((deviceId, inApp));
    }
  }

  public void Dispose() => listener.Close();

  private async Task ServeAsync()
  {
    while (listener.IsListening)
    {
      HttpListenerContext context;
      try
      {
        context = await listener.GetContextAsync();
      }
      catch (Exception) when (!listener.IsListening)
      {
        return;
      }

      Answer(context);
    }
  }

  private void Answer(HttpListenerContext context)
  {
    var query = context.Request.QueryString;
    var inApps = (query["inApps"] ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries);
    string body = null;

    if (context.Request.HttpMethod == "GET" && context.Request.Url.AbsolutePath == "/pricing")
    {
      var plansInfo = new PlansInfo { Currency = new Currency { Code = "USD" } };
      foreach (var inApp in inApps.Where(PlanTable.ContainsKey))
      {
        var plan = PlanTable[inApp]();
        if (query["discountCode"] != null)
        {
          plan.Price.Discount = null;
        }

        plansInfo.Plans[inApp] = plan;
      }

      body = JsonSerializer.Serialize(plansInfo, PricingJsonContext.Default.PlansInfo);
    }
    else if (context.Request.HttpMethod == "GET" && context.Request.Url.AbsolutePath == "/trials")
    {
      lock (consumedTrials)
      {
        body = JsonSerializer.Serialize(inApps.ToDictionary(inApp => inApp, inApp => consumedTrials.Contains((query["deviceId"], inApp))));
      }
    }

    context.Response.StatusCode = body == null ? 404 : 200;
    context.Response.ContentType = "application/json";
    byte[] bytes = Encoding.UTF8.GetBytes(body ?? string.Empty);
    context.Response.OutputStream.Write(bytes);
    context.Response.Close();
  }

  private static Plan NewPlan(string billingPeriod, int trialDays, decimal sell, string sellFormatted, decimal monthly, string discount, int devicesMobile, long storage)
  {
    string monthlyFormatted = "$" + monthly.ToString("0.00", CultureInfo.InvariantCulture) + "/mo";
    return new Plan
    {
      BillingPeriod = billingPeriod,
      TrialPeriod = trialDays,
      Price = new Price
      {
        Sell = sell,
        Full = sell,
        FullPrice = sellFormatted,
        SellPriceFormated = sellFormatted,
        PricePerMonthWithDiscount = monthlyFormatted,
        PricePerMonth = monthlyFormatted,
        PricePerMonthNotFormatted = monthly.ToString(CultureInfo.InvariantCulture),
        Discount = discount,
        DiscountType = "percent",
      },
      AdditionalInfo = new AdditionalInfo
      {
        Name = billingPeriod,
        PlanDisplayName = billingPeriod,
        Color = "#2060c0",
        PurchaseProduct = billingPeriod == "oneoff" ? "pdf-oneoff" : "pdf-premium",
        DevicesPC = 1,
        DevicesMobile = devicesMobile,
        NumberOfAccounts = 1,
        StorageInBytes = storage,
      },
    };
  }
}
