/*
 * Exposes a function's name together with its array of Parameter entries.
 */
namespace SmartX.Controls.BranoRel.Analysis
{
    internal interface IParameterVector
    {
        Parameter[] Parameters { get; }

        string FunctionName { get; }
    }
}
