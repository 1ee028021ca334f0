/*
 * The state of a purchase record: active, expired, or restricted by the device limit.
 */
namespace QuareFen.BrivoVia.Data;

public enum PurchaseInfoStatus
{
  Active,
  Expired,
  RestrictedByDeviceLimit,
}
