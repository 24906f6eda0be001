namespace Data
{
	/// <summary>
	/// Holds the cues that the tutorial's guide is sent ahead of the notes, each with the lane it is
	/// about.
	/// </summary>
	public class TutorialCues
	{
		/// <summary>
		/// a: a tap is coming; b: a long note is to be held; c: the held long note is to be released.
		/// d and e (3 and 4): a slide up or down in key mode, the lane telling the side. f, g, h and i:
		/// a slide in touch mode, up on the left, down on the left, up on the right, down on the right.
		/// </summary>
		public enum ScoreEvent
		{
			a,
			b,
			c,
			d = 3,
			e = 4,
			f,
			g,
			h,
			i
		}
	}
}
