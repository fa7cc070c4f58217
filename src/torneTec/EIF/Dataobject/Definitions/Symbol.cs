namespace torneTec.EIF.Dataobject.Definitions
{
    /// <summary>
    /// Definitions of the symbol entity.
    /// </summary>
    public class Symbol
    {
        public enum Flags
        {
            Undefined = 0,
        }
    }
}
