namespace torneTec.EIF.Dataobject.Definitions
{
    /// <summary>
    /// Definitions of the software module entity and its occurrences.
    /// </summary>
    public class SWModule
    {
        public class Occurrence
        {
            public enum Flags
            {
            }
        }
    }
}
