/*
 * Protobuf-net record of a town: its tid, how many times the defense stage was entered, and its
 * treasure boxes as key and box_tid pairs.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_town
{
	[ProtoContract]
	public class MapTreasureBoxEntry : Extensible
	{
		[ProtoMember(1)] public int key { get; set; }
		/// <summary>
		/// Unlike the other map entries, the value here is named box_tid. Only field number 2
		/// counts on the wire, so it still decodes as the map's value.
		/// </summary>
		[ProtoMember(2)] public int box_tid { get; set; }
	}

	[ProtoContract]
	public class PbufTown : Extensible
	{
		[ProtoMember(1)] public int town_tid { get; set; }
		[ProtoMember(2)] public int defense_stage_enter_count { get; set; }
		[ProtoMember(3)] public List<MapTreasureBoxEntry> treasure_boxes { get; } = new List<MapTreasureBoxEntry>();
	}
}
