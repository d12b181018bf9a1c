namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
  /// <summary>
  /// Values for GroupName: Absolute for indicators drawn over the prices, Relative for those in their own pane.
  /// </summary>
  class GroupNames
  {
    internal const string Absolute = "Absolute scaled";
    internal const string Relative = "Relative scaled";
    internal const string TopNumber = "Number";
    internal const string TopPrice = "Price";
  }
}
