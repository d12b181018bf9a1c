/*
 * Describes a table's column layout under a key. Each column has a name, width, visibility and
 * sort mode, which are persisted through an XML node manager, plus display-only settings that XML
 * serialization skips. Columns are matched between two layouts by name, not by position. IsSimilar
 * and Check copy this layout's alignment onto the matching items of the other, and Localize pulls
 * display text from a parent layout.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using SmartAssembly.Attributes;
using SmartX.Common;
using SmartX.Controls.TableControl.TableControl.Common.Cells;

namespace SmartX.Controls.TableControl.TableControl.Common {
	[Serializable][DoNotObfuscateType]
	public class ColumnInfo {
		public enum Alignment {
			Right,
			Center,
			Left
		}

		[Serializable][DoNotObfuscateType]
		public sealed class ColumnInfoItem {
			public string Name { get; set; }

			public int Width { get; set; }

			public bool Visible { get; set; }

			public int SortMode { get; set; }

			[XmlIgnore]
			public bool IsFiltered { get; set; }

			[XmlIgnore]
			public string Text { get; set; }

			[XmlIgnore]
			public ColumnInfo.Alignment Alignment { get; set; }

			[XmlIgnore]
			[Obsolete("Use 'Alignment' instead")]
			public bool Center {
				get => this.Alignment == ColumnInfo.Alignment.Center;
				// Setting false maps to Right, not Left, so a Left alignment cannot round-trip
				// through this property.
				set => this.Alignment = value ? ColumnInfo.Alignment.Center : ColumnInfo.Alignment.Right;
			}

			[XmlIgnore]
			public string ToolTipText { get; set; }

			[XmlIgnore]
			internal Type EditorType { get; set; }

			[XmlIgnore]
			internal Cell Cell { get; set; }

			public override string ToString() => Text;
		}

		public string Key { get; set; }

		public List<ColumnInfoItem> Items { get; set; }

		/// <summary>
		/// Returns true only when both lists have the same count and every name here is found in
		/// the other. Alignment is copied to the matches found before a miss, even when the result
		/// is false.
		/// </summary>
		public bool IsSimilar(ColumnInfo another) {
			if(Items == null || another.Items == null)
				return false;
			if(Items.Count != another.Items.Count)
				return false;
			bool f;
			foreach(ColumnInfoItem item in Items) {
				f = false;
				foreach(ColumnInfoItem item2 in another.Items) {
					if(item.Name != item2.Name)
						continue;
					item2.Alignment = item.Alignment;
					f = true;
					break;
				}
				if(!f)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Replaces each item here with the same-named item of the other, after giving that item
		/// this item's alignment. Unmatched items stay, and the result is true whenever both lists
		/// exist.
		/// </summary>
		public bool Check(ColumnInfo another) {
			if(Items == null || another.Items == null)
				return false;
			if(this == another)
				return true;
			for(int ind = 0; ind < Items.Count; ind++) {
				ColumnInfoItem source = Items[ind];
				foreach(ColumnInfoItem target in another.Items) {
					if(source.Name != target.Name)
						continue;
					target.Alignment = source.Alignment;
					Items[ind] = target;
					break;
				}
			}
			return true;
		}

		public void SaveTemplate(XmlNodeManager manager) {
			XmlNodeManager main = manager.CreateChild("Columns");
			main.SetAttribute("Count", Items.Count);
			main.SetAttribute("Key", Key);
			foreach(ColumnInfoItem item in Items) {
				XmlNodeManager child = main.CreateChild("Column");
				child.SetAttribute("Name", item.Name);
				child.SetAttribute("Width", item.Width);
				child.SetAttribute("Visible", item.Visible);
				child.SetAttribute("SortMode", item.SortMode);
			}
		}

		/// <summary>
		/// Each Columns child resets Key and Items, so the last one wins. Count only sizes the list
		/// and, when below 1, ends the whole load; every Column child is added regardless of Count.
		/// </summary>
		public void LoadTemplate(XmlNodeManager manager) {
			foreach(XmlNodeManager child in manager.Childs) {
				if(child.XmlNode.Name != "Columns")
					continue;
				Key = child.GetAttributeString("Key", "");
				int count = child.GetAttributeInt32("Count", 0);
				Items = new List<ColumnInfoItem>(count);
				if(count < 1) return;
				foreach(XmlNodeManager itemMan in child.Childs) {
					ColumnInfoItem cur = new ColumnInfoItem {
						Name = itemMan.GetAttributeString("Name", ""),
						Width = itemMan.GetAttributeInt32("Width", 0),
						Visible = itemMan.GetAttributeBoolean("Visible", false),
						SortMode = itemMan.GetAttributeInt32("SortMode", 0)
					};
					Items.Add(cur);
				}
			}
		}

		public void Localize(ColumnInfo parent) {
			if(Items == null || parent.Items == null)
				return;
			if(this == parent)
				return;
			for(int ind = 0; ind < Items.Count; ind++) {
				ColumnInfoItem source = Items[ind];
				foreach(ColumnInfoItem target in parent.Items) {
					if(source.Name != target.Name)
						continue;
					source.Text = target.Text;
					break;
				}
			}
		}

		public static ColumnInfo FromXml(XmlNodeManager manager) {
			ColumnInfo res = new ColumnInfo();
			res.LoadTemplate(manager);
			return res;
		}
	}
}
