/// <summary>
/// 商店的商品编号, 与 PaymentUnityDemo.Buy 的数字编号同一套: 1 复活, 8 道具礼包, 9 闪电, 10 护盾.
/// </summary>
public enum IAPEnum
{
    fighter = 2,
    hawknight = 3,
    dodo = 11,
    bird = 12,
    diamonds30 = 13,
    diamonds50 = 14,
    diamonds80 = 15,
    powerful = 16
}
