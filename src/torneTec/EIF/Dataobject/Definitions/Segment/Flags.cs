namespace torneTec.EIF.Dataobject.Definitions.Segment
{
    /// <summary>
    /// Flags of the segment entity.
    /// </summary>
    public enum Flags
    {
    }
}
