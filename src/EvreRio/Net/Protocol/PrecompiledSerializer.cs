// Written from its callers: NetworkHandler's serializer; hands length-prefixed reads and writes on to protobuf-net's runtime model.
using System;
using System.IO;
using ProtoBuf;
using ProtoBuf.Meta;

namespace EvreRio.Net.Protocol
{
	public class PrecompiledSerializer
	{
		private readonly TypeModel model = RuntimeTypeModel.Default;

		public void SerializeWithLengthPrefix(Stream dest, object value, Type type, PrefixStyle style, int fieldNumber)
		{
			model.SerializeWithLengthPrefix(dest, value, type, style, fieldNumber);
		}

		public object DeserializeWithLengthPrefix(Stream source, object value, Type type, PrefixStyle style, int fieldNumber)
		{
			return model.DeserializeWithLengthPrefix(source, value, type, style, fieldNumber);
		}
	}
}
