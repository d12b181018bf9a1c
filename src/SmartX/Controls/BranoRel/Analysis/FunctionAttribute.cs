/*
 * Attribute for classes only that carries one name string, set through the constructor and read
 * back through Name.
 */
using System;

namespace SmartX.Controls.BranoRel.Analysis
{
  [AttributeUsage(AttributeTargets.Class)]
  public class FunctionAttribute : Attribute
  {
    #region Variables (1)

    private readonly String name;
    #endregion Variables

    public FunctionAttribute(String name)
    {
      this.name = name;
    }

    #region Properties (1)

    public String Name
    {
      get { return name; }
    }
    #endregion Properties
  }
}
