namespace torneTec.EIF.Dataobject.Definitions
{
    /// <summary>
    /// Definitions of the memory entity.
    /// </summary>
    public class Memory
    {
        public enum Flags
        {
        }
    }
}
