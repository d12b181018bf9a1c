/*
 * Defines two parameter kinds used by analysis functions. ParameterVector names another function
 * by string and carries that function's own parameters, so a function input can be a nested
 * function call. It reports itself as a vector and not a value parameter, and its value, string
 * form and saved Value attribute are all the function name. ParameterColor holds a Color for
 * drawing and is neither a vector nor a value parameter. Both save and load through template XML
 * after the base Parameter has done its part, and both clone by constructing a new instance and
 * calling CopyTo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Xml;

using SmartX.Common;

using SmartAssembly.Attributes;

namespace SmartX.Controls.BranoRel.Analysis
{
    [DoNotObfuscateType]
    internal class ParameterVector : Parameter, IParameterVector
    {
        /// <summary>
        /// This constructor leaves FunctionName null, so ToString returns null until SetValueObject
        /// or loading assigns a name.
        /// </summary>
        public ParameterVector(string name)
            : base(name)
        {
        }

        internal ParameterVector(string name, string functionName)
            : base(name)
        {
            FunctionName = functionName;
        }


        internal ParameterVector(string name, string caption, string functionName)
            : base(name, caption)
        {
            FunctionName = functionName;
        }

        internal ParameterVector(string name, string[] captions, string functionName)
            : base(name, captions)
        {
            FunctionName = functionName;
        }

        /// <summary>
        /// Holds the nested parameters of the named function. It may be null, which saving
        /// tolerates, while loading always replaces it with a non-null array.
        /// </summary>
        internal Parameter[] Parameters { get; set; }

        public override bool IsValueParameter
        {
            get
            {
                return false;
            }
        }

        public override bool IsVector
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// ValueType reports string because the stored value is the function name.
        /// </summary>
        private readonly Type type = typeof(string);
        public string FunctionName { get; private set; }

        internal override Type ValueType
        {
            get
            {
                return type;
            }
        }

        Parameter[] IParameterVector.Parameters
        {
            get
            {
                return Parameters;
            }
        }
        internal override Parameter Clone()
        {
            ParameterVector parameter = new ParameterVector(Name, Captions, FunctionName);
            // The clone is given the same Parameters array reference, not a new array, before
            // CopyTo runs.
            parameter.Parameters = Parameters;
            CopyTo(parameter);
            return parameter;
        }

        public override string ToString()
        {
            return FunctionName;
        }

        /// <summary>
        /// Writes the function name as the Value attribute, then writes each nested parameter
        /// through SetParamToNode in array order.
        /// </summary>
        internal override void OnSaveTemplate(XmlNodeManager nodemanager)
        {
            base.OnSaveTemplate(nodemanager);

            nodemanager.SetAttribute("Value", FunctionName);

            if (Parameters != null)
            {
                foreach (Parameter parameter in Parameters)
                {
                    SetParamToNode(nodemanager, parameter);                    
                }
            }            
        }

        internal override void OnLoadTemplate(XmlNodeManager nodemanager)
        {
            base.OnLoadTemplate(nodemanager);

            // A missing Value attribute gives an empty function name.
            FunctionName = nodemanager.GetAttributeString("Value", "");
            
            Parameters = new Parameter[nodemanager.XmlNode.ChildNodes.Count];
            List<Parameter> parameters = new List<Parameter>(nodemanager.XmlNode.ChildNodes.Count);
            // Every child node is read as a parameter through GetFromNode. Nodes that yield null
            // are skipped, so Parameters can end up shorter than the number of child nodes.
            foreach (XmlNode node in nodemanager.XmlNode.ChildNodes)
            {
                Parameter parameter = GetFromNode(new XmlNodeManager(node, null));
                if (parameter != null)
                    parameters.Add(parameter);
            }
            Parameters = parameters.ToArray();
        }

        protected override object GetValueObject()
        {
            return FunctionName;
        }

        protected override void SetValueObject(object valueObj)
        {
            FunctionName = (string)valueObj;
        }

        protected override string GetValueString()
        {
            return FunctionName;
        }
    }

    [DoNotObfuscateType]
    internal class ParameterColor : Parameter
    {
        public ParameterColor(string name)
            : base(name)
        {
        }

        internal ParameterColor(string name, Color color)
            : base(name)
        {
            Value = color;
        }

        internal ParameterColor(string name, string caption, Color color)
            : base(name, caption)
        {
            Value = color;
        }

        internal ParameterColor(string name, string[] captions, Color color)
            : base(name, captions)
        {
            Value = color;
        }

        /// <summary>
        /// Set only by the constructors, by loading and by SetValueObject.
        /// </summary>
        internal Color Value { get; private set; }

        private string valueString = "";

        public override bool IsValueParameter
        {
            get
            {
                return false;
            }
        }

        public override bool IsVector
        {
            get
            {
                return false;
            }
        }

        private readonly Type type = typeof(Color);
        internal override Type ValueType
        {
            get
            {
                return type;
            }
        }

        internal override Parameter Clone()
        {
            ParameterColor parameter = new ParameterColor(Name, Captions, Value);
            CopyTo(parameter);
            return parameter;
        }

        public override string ToString()
        {
            return valueString;
        }

        internal override void OnSaveTemplate(XmlNodeManager nodemanager)
        {
            base.OnSaveTemplate(nodemanager);
            nodemanager.SetAttribute("Value", Value);
        }

        internal override void OnLoadTemplate(XmlNodeManager nodemanager)
        {
            base.OnLoadTemplate(nodemanager);
            // A missing Value attribute loads as Color.Green, not as the default color given to
            // the constructor.
            Value = nodemanager.GetAttributeColor("Value", Color.Green);
        }

        protected override object GetValueObject()
        {
            return Value;
        }

        protected override void SetValueObject(object valueObj)
        {
            // valueObj must be a boxed Color. Any other type throws InvalidCastException on
            // unboxing, and null throws NullReferenceException.
            Value = (Color)valueObj;
        }

        protected override string GetValueString()
        {
            return valueString;
        }
    }
}
