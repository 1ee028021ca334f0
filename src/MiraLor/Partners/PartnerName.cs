/*
 * Lists the known partners, of which Briveria is the only one.
 */
namespace MiraLor.Partners;

public enum PartnerName
{
  Briveria,
}
