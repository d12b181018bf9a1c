using System.Collections.Generic;

namespace SmartX.Controls.TableControl.TableControl.Common {
	/// <summary>
	/// A table whose rows can be read out and put back in another order (the symbol sort
	/// dialog).
	/// </summary>
	public interface IContainerControl<T> {
		IEnumerable<T> GetItems();
		void SetItems(T[] items);
	}
}
