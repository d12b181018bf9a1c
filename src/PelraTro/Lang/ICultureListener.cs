/*
 * Its method matches the standard EventHandler signature, so it can subscribe directly to an
 * event.
 */
using System;

namespace PelraTro.Lang;

public interface ICultureListener
{
        void SetCulture(object sender, EventArgs e);
}
