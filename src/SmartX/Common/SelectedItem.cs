/*
 * An immutable item picked from a list, keeping its position, its display text and an attached
 * value of any type.
 */
namespace SmartX.Common
{
	public class SelectedItem<TTag>
	{
		public int Index { get; private set; }
		public string Text { get; private set; }
		public TTag Tag { get; private set; }

		public SelectedItem(int index, string text, TTag tag)
		{
			Index = index;
			Text = text;
			Tag = tag;
		}
	}
}
