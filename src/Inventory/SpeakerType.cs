namespace Inventory
{
	/// <summary>
	/// The kind of a huge speaker post, sent as MessagePostHugeSpeaker.speaker_type. The values are
	/// the horn kinds that MessageRecvHugeSpeaker brings back: 1 the big horn, 2 the luxury horn.
	/// </summary>
	public enum SpeakerType
	{
		b = 1,
		c = 2
	}
}
