namespace torneTec.EIF.Action
{
    /// <summary>
    /// The plain function processor: it knows no functions and no symbols, so an action evaluates
    /// to a number only when its text is made of integer literals.
    /// </summary>
    public class FunctionProcessorStandard2 : IFFunctionProcessor
    {
    }
}
