namespace torneTec.EIF.Datamanager.Application.Entities
{
    /// <summary>
    /// Flags of an addressable: an occurrence or the symbol it addresses. Each is a single bit; bits
    /// 0x20, 0x40 and 0x80 of a symbol's flags mean add-on code, little-endian and big-endian, so no
    /// flag here uses them.
    /// </summary>
    public enum AddressableFlags
    {
        AddrFlagFunction = 0x1,
        AddrFlagFunctionCall = 0x2,
        AddrFlagRead = 0x4,
        AddrFlagWrite = 0x8,
        AddrFlagIsCondIf = 0x10,
        AddrFlagIsCondElse = 0x100,
        AddrFlagIsMoveable = 0x200,
        AddrFlagIsFunction = 0x400,
    }
}
