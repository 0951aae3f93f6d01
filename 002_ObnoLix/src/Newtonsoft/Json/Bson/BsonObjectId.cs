using System;
using Newtonsoft.Json.Utilities;

namespace Newtonsoft.Json.Bson
{
  public class BsonObjectId
  {
    public byte[] Value { get; private set; }

    public BsonObjectId(byte[] value)
    {
      ValidationUtils.ArgumentNotNull(value, "value");
      // An ObjectId is exactly 12 bytes; the caller's array is kept, not copied.
      if (value.Length != 12)
        throw new Exception("An ObjectId must be 12 bytes");

      Value = value;
    }
  }
}
