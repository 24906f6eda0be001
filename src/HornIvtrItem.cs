using Metadata;
using LANRAREL;
using LANRAREL.Common;

/// <summary>
/// Horn item whose Use does nothing, so using it sends no command.
/// </summary>
class HornIvtrItem : IvtrItem
{
    public HornIvtrItem(IvtrItemTemplate template, int createDate, int expireDate, Octets data)
        : base(template, createDate, expireDate, data)
    {
       
    }

    public override void Use()
    {

    }
}
