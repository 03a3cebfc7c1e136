using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_mail
{
	[ProtoContract]
	public class PbufMail : IExtensible
	{
		[ProtoMember(1)] public the_nine_define.E_CATEGORY_TYPE attach_category { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
