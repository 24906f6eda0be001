/*
 * Money kinds, valued GameCoin 0, R 1, RBinding 2 and RAll 3.
 */
namespace Metadata
{
    public enum MoneyType
    {
        GameCoin,
        R,
        RBinding,
        RAll
    }
}
