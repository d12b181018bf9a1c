/*
 * Each manager wraps one XML node, and the managers it hands out through Childs, GetChild and
 * CreateChild wrap that node's element children, so a saved tree is walked one manager per level.
 * Every typed SetAttribute turns its value into an invariant-culture string and passes it to the
 * string overload. Every typed getter reads through GetAttributeString and parses with the
 * matching invariant rules, so a value written here reads back the same.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace SmartX.Common
{
    /// <summary>
    /// Reads and writes the attributes and child elements of one XML element of a saved workspace
    /// or template. Values are written culture-independently; a missing or unreadable attribute
    /// reads as the given default. Tag carries the caller's context (the dock panel, the chart's
    /// bars) to every child manager.
    /// </summary>
    public class XmlNodeManager
    {
        public XmlNodeManager(XmlNode node)
            : this(node, null)
        {
        }

        public XmlNodeManager(XmlNode node, object tag)
        {
            XmlNode = node;
            Tag = tag;
        }

        public XmlNode XmlNode { get; private set; }

        public object Tag { get; private set; }

        /// <summary>
        /// The child elements in document order, each with this manager's Tag.
        /// </summary>
        public IEnumerable<XmlNodeManager> Childs
        {
            get
            {
                // ChildNodes also holds text, whitespace and comments; only elements are yielded.
                // A new set of managers is built lazily on each enumeration.
                foreach (XmlNode child in XmlNode.ChildNodes)
                    if (child.NodeType == XmlNodeType.Element)
                        yield return new XmlNodeManager(child, Tag);
            }
        }

        /// <summary>
        /// The child element at the index, or null when there are fewer children.
        /// </summary>
        public XmlNodeManager GetChild(int index, object tag)
        {
            // Only elements are counted, and the index is decremented after the comparison. For
            // children A, B, C and index 2 the checks see 2, 1, 0 and return C. A negative index
            // never reaches 0, so it gives null. The result carries the given tag, not this
            // manager's Tag.
            foreach (XmlNodeManager child in Childs)
            {
                if (index-- == 0)
                    return new XmlNodeManager(child.XmlNode, tag);
            }
            return null;
        }

        /// <summary>
        /// Appends a new element with the name and returns its manager.
        /// </summary>
        public XmlNodeManager CreateChild(string name)
        {
            // A document has no OwnerDocument, so it serves as its own factory. The element must
            // come from the same document or AppendChild throws. A document takes only one root
            // element.
            XmlDocument doc = XmlNode as XmlDocument ?? XmlNode.OwnerDocument;
            XmlNode child = doc.CreateElement(name);
            XmlNode.AppendChild(child);
            return new XmlNodeManager(child, Tag);
        }

        #region Writing

        public void SetAttribute(string name, string value)
        {
            // An existing attribute is overwritten, so each name appears once on the element.
            XmlAttribute attribute = XmlNode.Attributes[name];
            if (attribute == null)
            {
                attribute = (XmlNode.OwnerDocument ?? (XmlDocument)XmlNode).CreateAttribute(name);
                XmlNode.Attributes.Append(attribute);
            }
            // A null value is stored as "", so GetAttributeString later returns "" rather than the
            // default. The typed getters fail to parse "" and fall back to their default.
            attribute.Value = value ?? "";
        }

        public void SetAttribute(string name, bool value)
        {
            SetAttribute(name, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetAttribute(string name, int value)
        {
            SetAttribute(name, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetAttribute(string name, long value)
        {
            SetAttribute(name, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetAttribute(string name, float value)
        {
            SetAttribute(name, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public void SetAttribute(string name, double value)
        {
            // "R" writes enough digits that double.TryParse gives back the same value.
            SetAttribute(name, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public void SetAttribute(string name, decimal value)
        {
            SetAttribute(name, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetAttribute(string name, DateTime value)
        {
            // "o" keeps the DateTimeKind, which RoundtripKind restores when the value is read.
            SetAttribute(name, value.ToString("o", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// A colour is written as its ARGB value, so transparency survives.
        /// </summary>
        public void SetAttribute(string name, Color value)
        {
            // Only the number is kept, for example -65536 for opaque red. A colour read back from
            // it is not a named colour, so it does not compare equal to Color.Red.
            SetAttribute(name, value.ToArgb());
        }

        /// <summary>
        /// An enumeration value is written as its number.
        /// </summary>
        public void SetAttribute(string name, Enum value)
        {
            // The underlying number is written, so a combination of flags becomes their combined
            // value.
            SetAttribute(name, Convert.ToInt64(value, CultureInfo.InvariantCulture));
        }

        #endregion

        #region Reading

        public string GetAttributeString(string name, string defaultValue)
        {
            // Nodes other than elements have no attribute collection; their reads give the
            // default.
            XmlAttribute attribute = XmlNode.Attributes == null ? null : XmlNode.Attributes[name];
            return attribute == null ? defaultValue : attribute.Value;
        }

        public bool GetAttributeBoolean(string name, bool defaultValue)
        {
            bool value;
            // A missing attribute passes null, which TryParse rejects, so the default is returned.
            // Matching is case-insensitive, so the "True" written by SetAttribute reads back.
            return bool.TryParse(GetAttributeString(name, null), out value) ? value : defaultValue;
        }

        public int GetAttributeInt32(string name, int defaultValue)
        {
            int value;
            return int.TryParse(GetAttributeString(name, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public long GetAttributeInt64(string name, long defaultValue)
        {
            long value;
            return long.TryParse(GetAttributeString(name, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public float GetAttributeFloat(string name, float defaultValue)
        {
            float value;
            return float.TryParse(GetAttributeString(name, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public double GetAttributeDouble(string name, double defaultValue)
        {
            double value;
            return double.TryParse(GetAttributeString(name, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public DateTime GetAttributeDateTime(string name, DateTime defaultValue)
        {
            DateTime value;
            return DateTime.TryParse(GetAttributeString(name, null), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out value) ? value : defaultValue;
        }

        public Color GetAttributeColor(string name, Color defaultValue)
        {
            int value;
            // Negative numbers are valid here, because any alpha of 128 or more sets the sign bit.
            return int.TryParse(GetAttributeString(name, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? Color.FromArgb(value) : defaultValue;
        }

        #endregion
    }
}
