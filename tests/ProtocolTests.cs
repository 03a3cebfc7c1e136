/*
 * Round-trips a defense stage request through a FunMessage and in-memory protobuf serialization,
 * the same way the network manager builds it.
 */
using System.IO;
using Fun;
using funapi.network.fun_message;
using the_nine_define;
using the_nine_messages_game_town;
using Xunit;

public class ProtocolTests
{
	[Fact]
	public void ARequestWrappedInAFunMessageComesBackEqual()
	{
		// As IFunNetworkManager.RequestEnterDefenseStage builds it.
		ReqEnterDefenseStage sent = new ReqEnterDefenseStage();
		sent.player_tid.AddRange(new[] { 1, 3 });
		sent.stage_level = (E_DEFENSE_STAGE_LEVEL)2;

		FunMessage wrapped = FunapiMessage.CreateFunMessage(sent, MessageType.REQ_ENTER_DEFENSE_STAGE);
		MemoryStream wire = new MemoryStream();
		ProtoBuf.Serializer.Serialize(wire, wrapped);
		// Rewinding the stream is needed so Deserialize reads from the start of what Serialize
		// wrote.
		wire.Position = 0;
		FunMessage received = ProtoBuf.Serializer.Deserialize<FunMessage>(wire);

		ReqEnterDefenseStage back = (ReqEnterDefenseStage)FunapiMessage.GetMessage(received, MessageType.REQ_ENTER_DEFENSE_STAGE);
		Assert.Equal(new[] { 1, 3 }, back.player_tid);
		Assert.Equal((E_DEFENSE_STAGE_LEVEL)2, back.stage_level);
		// Reading the same message under the reply's type gives null, so only the type the request
		// was wrapped with returns it.
		Assert.Null(FunapiMessage.GetMessage(received, MessageType.RES_ENTER_DEFENSE_STAGE));
	}
}
