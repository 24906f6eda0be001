using App.Avatars;
using UnityEngine;

namespace Inventory
{
    /// <summary>
    /// The finale of a lovers round: the last step but one of the chart's dance timeline, which the
    /// players dance together as soon as it is due, in place of that step. The last step still plays
    /// after it, as it sets up the song's end. It is danced once, and only by the players whose avatar
    /// holds its clip.
    /// </summary>
    internal class PlayerSelector
    {
        private ChartConfig.ScenarioStep finale;

        private PlayerSelector(ChartConfig.ScenarioStep pFinale)
        {
            this.finale = pFinale;
        }

        /// <summary>
        /// The finale of the round being danced; null when the round is not a lovers round or its
        /// chart has fewer than two dance steps.
        /// </summary>
        public static PlayerSelector Create()
        {
            ChartConfig.ScenarioStep[] steps = ChartConfig.GetCurrent().GetSteps();
            if (!GameOptions.GetInstance().GetIsLoversMode() || steps.Length < 2)
            {
                return null;
            }
            return new PlayerSelector(steps[steps.Length - 2]);
        }

        /// <summary>
        /// The finale step for pPlayer; null once it has been danced or while his avatar lacks its
        /// clip.
        /// </summary>
        public IPageInfo GetFinaleFor(Player pPlayer)
        {
            if (this.finale == null)
            {
                return null;
            }
            Animation animation = pPlayer.GetCharacter().CurrentAnimation;
            if (animation == null || animation[this.finale.GetTitle()] == null)
            {
                return null;
            }
            return this.finale;
        }

        /// <summary>
        /// Marks the finale as danced.
        /// </summary>
        public void MarkDanced()
        {
            this.finale = null;
        }
    }
}
