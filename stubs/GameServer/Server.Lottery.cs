// Stand-in for the game server: the slot-machine lottery. Each use of a lottery ticket draws a slot; slots 1 to 4
// win their prize (the client's prize rules: three of the first face, three of a kind, two of the first face, two
// of a kind), which goes into the inventory, and any other slot wins nothing.
using LANRAREL;
using LANRAREL.Rpcdata;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>The prize of each winning slot, from slot 1 on: the item template ids.</summary>
        public static readonly int[] LotteryPrizes = { 1007, 1006, 1005, 1004 };

        /// <summary>Draws the slot of one use of the lottery ticket of that id, gives its prize and tells the client.</summary>
        private void DrawLottery(Session session, int id)
        {
            int slot = random.Next(1, LotteryPrizes.Length + 2);
            ItemLotteryOpenNotify opened = new ItemLotteryOpenNotify { id = id, slot = slot };
            if (slot <= LotteryPrizes.Length && Give(session.Role, new Item { Id = LotteryPrizes[slot - 1], CreateDate = Now() }))
            {
                opened.obtain_items.Add(new GPair { key = LotteryPrizes[slot - 1], value = 1 });
            }
            session.Send(opened);
        }
    }
}
