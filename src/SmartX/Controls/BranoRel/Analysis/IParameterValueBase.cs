/*
 * Gives untyped read and write access to a parameter value, plus its string form.
 */
namespace SmartX.Controls.BranoRel.Analysis
{
    internal interface IParameterValueBase
    {
        object ValueObject { set; get; }

        string ValueString { get; }
    }
}
