/*
 * An immutable progress message. Create sends Information for each stage and Action once per
 * imported instance.
 */
namespace PortretFoundation
{
  public enum PMessageType { Information, Action };

  public class PMessage
  {
    public readonly PMessageType MessageType;
    public readonly string Text;

    public PMessage(PMessageType messageType, string text)
    {
      MessageType = messageType;
      Text = text;
    }
  }
}
