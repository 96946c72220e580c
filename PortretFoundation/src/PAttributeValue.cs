/*
 * Models typed attribute values as subclasses dispatched visitor-style. A caller passes a
 * PAttributeValueHandler to InvokeHandler, and each subclass calls the handler overload for its
 * own type, so code can branch on the kind of value without casts. Each subclass holds a payload
 * that may be null. For the three binary kinds, a null payload also forces their companion fields
 * to null.
 */
using System;

using PortretDatabaseStructure;

namespace PortretFoundation
{
  public abstract class PAttributeValue
  {
    /// <summary>
    /// Each override passes this, so compile-time overload resolution picks the handler method that
    /// matches the concrete subclass.
    /// </summary>
    public abstract void InvokeHandler(PAttributeValueHandler attributeValueHandler);
  }

  /// <summary>
  /// Adding a new value kind means adding an overload here, and every implementing handler must
  /// then supply it.
  /// </summary>
  public interface PAttributeValueHandler
  {
    void HandleAttributeValue(PStringAttributeValue attributeValue);
    void HandleAttributeValue(PNumberAttributeValue attributeValue);
    void HandleAttributeValue(PDateAttributeValue attributeValue);
    void HandleAttributeValue(PTimeAttributeValue attributeValue);
    void HandleAttributeValue(PImageAttributeValue attributeValue);
    void HandleAttributeValue(PFileAttributeValue attributeValue);
    void HandleAttributeValue(PGabyAttributeValue attributeValue);
  }

  public class PStringAttributeValue : PAttributeValue
  {
    public readonly string Value;

    public PStringAttributeValue(string value)
    {
      Value = value;
    }

    public override void InvokeHandler(
      PAttributeValueHandler attributeValueHandler)
    {
      attributeValueHandler.HandleAttributeValue(this);
    }
  }

  public class PNumberAttributeValue : PAttributeValue
  {
    public readonly Decimal? Value;

    public PNumberAttributeValue(Decimal? value)
    {
      Value = value;
    }

    public override void InvokeHandler(
      PAttributeValueHandler attributeValueHandler)
    {
      attributeValueHandler.HandleAttributeValue(this);
    }
  }

  public class PDateAttributeValue : PAttributeValue
  {
    public readonly DateTime? Value;

    public PDateAttributeValue(DateTime? value)
    {
      Value = value;
    }

    public override void InvokeHandler(
      PAttributeValueHandler attributeValueHandler)
    {
      attributeValueHandler.HandleAttributeValue(this);
    }
  }

  public class PTimeAttributeValue : PAttributeValue
  {
    /// <summary>
    /// A time is held as a DateTime? just like a date, so only the subclass lets a handler tell the
    /// two apart.
    /// </summary>
    public readonly DateTime? Value;

    public PTimeAttributeValue(DateTime? value)
    {
      Value = value;
    }

    public override void InvokeHandler(
      PAttributeValueHandler attributeValueHandler)
    {
      attributeValueHandler.HandleAttributeValue(this);
    }
  }

  public class PImageAttributeValue : PAttributeValue
  {
    public readonly byte[] Value;
    public readonly string Hash;

    public PImageAttributeValue(byte[] value, string hash)
    {
      Value = value;
      // A hash is kept only when bytes are present. For example, (null, "abc") stores Hash as
      // null.
      Hash = ( value == null ) ? null : hash;
    }

    public override void InvokeHandler(
      PAttributeValueHandler attributeValueHandler)
    {
      attributeValueHandler.HandleAttributeValue(this);
    }
  }

  public class PFileAttributeValue : PAttributeValue
  {
    public readonly byte[] Value;
    public readonly string Extension;
    public readonly string Hash;

    public PFileAttributeValue(byte[] value, string extension, string hash)
    {
      // An extension is required only when there is content. (bytes, null) throws, while (null,
      // "pdf") is accepted and stores Extension as null.
      if( ( value != null ) && ( extension == null ) )
        throw new ArgumentNullException("Parameter name: extension");

      Value = value;
      Extension = ( value == null ) ? null : extension;
      Hash = ( value == null ) ? null : hash;
    }

    public override void InvokeHandler(
      PAttributeValueHandler attributeValueHandler)
    {
      attributeValueHandler.HandleAttributeValue(this);
    }
  }

  public class PGabyAttributeValue : PAttributeValue
  {
    public readonly byte[] Value;
    public readonly byte[] Ad;
    public readonly byte[] Ni;
    public readonly string Hash;

    public PGabyAttributeValue(byte[] value, byte[] ad, byte[] ni, string hash)
    {
      Value = value;
      // This follows the same rule as the image and file kinds: with no Value, Ad, Ni and Hash
      // become null whatever arguments are passed.
      Ad = ( value == null ) ? null : ad;
      Ni = ( value == null ) ? null : ni;
      Hash = ( value == null ) ? null : hash;
    }

    public override void InvokeHandler(
      PAttributeValueHandler attributeValueHandler)
    {
      attributeValueHandler.HandleAttributeValue(this);
    }
  }
}
