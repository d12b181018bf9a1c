/*
 * Contract for receivers of culture changes, through an event-handler shaped method.
 */
using System;

namespace SmartX.Common
{
    public interface ICultureListener
    {
        void SetCulture(object sender, EventArgs e);
    }
}
