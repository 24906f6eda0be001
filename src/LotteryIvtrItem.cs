using LANRAREL.Common;
using Metadata;
using Data;

/// <summary>
/// Lottery ticket: using it opens its lottery's slot machine, whose rolls use the tickets.
/// </summary>
class LotteryIvtrItem : IvtrItem
{
    LotteryTemplate _template = null;

    public LotteryIvtrItem(LotteryTemplate template, int createDate, int expireDate, Octets data) : base(template, createDate, expireDate, data)
    {
        _template = template;
    }

    public override void Use()
    {
        UIControllerProvider.GetLotteryTigerController().Setup(_template);
    }
}
