namespace torneTec.EIF.Action
{
    /// <summary>
    /// Evaluates the functions and symbols that an action's text may name.
    /// </summary>
    public interface IFFunctionProcessor
    {
    }
}
