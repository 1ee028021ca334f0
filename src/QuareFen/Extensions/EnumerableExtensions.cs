namespace QuareFen.Extensions;

public static class EnumerableExtensions
{
  /// <summary>
  /// Compares two sequences element by element in order; two nulls are equal, one null is not.
  /// </summary>
  public static bool SequenceCompare<T>(this IEnumerable<T> first, IEnumerable<T> second)
  {
    if (first == null || second == null)
    {
      return first == null && second == null;
    }

    return first.SequenceEqual(second);
  }
}
