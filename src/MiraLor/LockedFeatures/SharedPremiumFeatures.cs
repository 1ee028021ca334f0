/*
 * Feature identifier strings for premium features shared across products. The constant's value,
 * not its name, is the identifier: ThreadedComments holds the singular "Threaded Comment", and
 * most values are spaced words while RemoveWatermark is one joined word.
 */
namespace MiraLor.LockedFeatures;

public static class SharedPremiumFeatures
{
  public const string Print = "Print";
  public const string ProtectDocument = "Protect Document";
  public const string ExportToPdf = "Export To PDF";
  public const string InsertOnlinePicture = "Insert Online Picture";
  public const string ChangeAuthor = "Change Author";
  public const string ConvertFromPdf = "Convert From PDF";
  public const string ConvertFromAppleiWorkFile = "Convert From Apple iWork File";
  public const string FormatPainter = "Format Painter";

  // Watermark removal - Legacy product specific feature
  public const string RemoveWatermark = "RemoveWatermark";
  public const string Themes = "Themes";

  public const string Translate = "Translate";

  // Comments - Legacy product specific feature
  public const string ThreadedComments = "Threaded Comment";
}
