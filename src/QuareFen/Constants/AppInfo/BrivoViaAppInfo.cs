namespace QuareFen.Constants.AppInfo;

/// <summary>
/// Identifies this application to the pricing service.
/// </summary>
public class BrivoViaAppInfo(string appId)
{
  public string AppId { get; } = appId;
}
