/*
 * Abstract model base marked obsolete; it inherits from ObservableObject and adds no members.
 */
using Welrito.Mobile.Base;
using Welrito.Mobile.Services;
using Welrito.ScoresParser.Lib;
using System;

namespace Welrito.Mobile.Model
{
    [Obsolete("BaseModel")]
    public abstract class BaseModel : ObservableObject
    {
        protected BaseModel()
        {
        }
    }
}
