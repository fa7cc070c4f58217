using System;

using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.DataAccessor;

using torneTec.EIF.Action;

namespace torneTec.EIF.Datamanager.Base.DataAccessor
{
    /// <summary>
    /// Reads a stored text as the number its action evaluates to (0 when it is no number); a
    /// written number is stored as text.
    /// </summary>
    public class ActionProcessorDataAccessorUInt64 : FunctorBasedDataAccessor<UInt64>
    {
        public ActionProcessorDataAccessorUInt64(IDataAccessor<string> text, IFFunctionProcessor fp)
            : base(
                obj =>
                {
                    bool ok;
                    return Action.Action.ProcessAction(fp, text.GetValue(obj), new string[0], out ok);
                },
                (obj, value) => text.SetValue(obj, value.ToString()))
        {
        }
    }
}
