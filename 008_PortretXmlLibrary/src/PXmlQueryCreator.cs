using PortretFoundation;

namespace PortretXmlLibrary
{
    /// <summary>
    /// Declares no members of its own; everything it offers comes from PDataSourceCreator.
    /// </summary>
    public class PXmlQueryCreator : PDataSourceCreator
    {
    }
}
