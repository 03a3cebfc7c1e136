// Stand-in for the Funapi client plugin's session and transport enums and the transport error the
// session reports to its TransportErrorCallback.
namespace Fun
{
	/// <summary>The transport a session connects or sends through; kDefault is the session's DefaultProtocol.</summary>
	public enum TransportProtocol
	{
		kDefault = 0,
		kTcp,
		kUdp,
	}

	/// <summary>How messages are encoded. The stand-in's transport always carries protobuf bytes.</summary>
	public enum FunEncoding
	{
		kJson = 0,
		kProtobuf,
	}

	public enum EncryptionType
	{
		kDefaultEncryption = 0,
	}

	public enum TransportEventType
	{
		kStarted,
		kStopped,
		kConnectionFailed,
		kConnectionTimedOut,
		kDisconnected,
	}

	public enum SessionEventType
	{
		kOpened,
		kChanged,
		kStopped,
		kClosed,
		kRedirectStarted,
		kRedirectSucceeded,
		kRedirectFailed,
	}

	public class TransportError
	{
		public enum Type
		{
			kNone,
			kStartingFailed,
			kConnectingFailed,
			kEncryptionFailed,
			kSendingFailed,
			kReceivingFailed,
			kRequestFailed,
			kDisconnected,
			kInvalidSequence,
		}

		public Type type = Type.kNone;

		public TransportError(Type type)
		{
			this.type = type;
		}
	}
}
