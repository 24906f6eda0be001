using System.Collections;
using UnityEngine;

namespace App.Avatars
{
	/// <summary>
	/// Runs a step once its condition holds, checking once a frame. A step that returns false is
	/// tried again on a later frame; true ends it.
	/// </summary>
	static class Sequencer
	{
		public delegate bool SequenceStep(object context);

		public static void Start(object owner, object context, SequenceStep condition, SequenceStep step)
		{
			Game.StartCoroutine(Run(context, condition, step));
		}

		private static IEnumerator Run(object context, SequenceStep condition, SequenceStep step)
		{
			while (!condition(context) || !step(context))
			{
				yield return null;
			}
		}
	}
}
