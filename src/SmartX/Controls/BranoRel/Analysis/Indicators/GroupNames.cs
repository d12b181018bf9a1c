namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
  /// <summary>
  /// Values for GroupName; every indicator shown here uses Relative.
  /// </summary>
  class GroupNames
  {
    internal const string Absolute = "Absolute scaled";
    internal const string Relative = "Relative scaled";
    internal const string TopNumber = "Number";
    internal const string TopPrice = "Price";
  }
}
