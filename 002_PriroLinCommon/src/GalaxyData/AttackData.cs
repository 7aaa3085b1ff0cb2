/*
 * Records one attack as a serializable data contract. Every parameterized constructor first chains
 * to the attack-type constructor and then fills only the fields that fit its case. Any field a
 * constructor does not set keeps its default (zero, false or the enum's default value) until a
 * caller assigns it through its public setter. Because the data members carry no Order,
 * serialization falls back to the data contract serializer's default member ordering.
 */
namespace PriroLin.Common.GalaxyData;

/// <summary>表示玩家的攻击数据。</summary>
[DataContract]
public sealed class AttackData
{
    /// <summary>初始化 <see cref="AttackData"/> 类的新实例。</summary>
    public AttackData()
    {
    }

    /// <summary>由攻击类型初始化 <see cref="AttackData"/> 类的新实例。</summary>
    /// <param name="attackType">攻击类型。</param>
    public AttackData(AttackType attackType)
    {
        // The other constructors chain here through this(attackType), so Type is already set
        // before their own bodies run.
        Type = attackType;
    }

    /// <summary>由指定参数初始化 <see cref="AttackData"/> 类的新实例。</summary>
    /// <param name="attackType">攻击类型。</param>
    /// <param name="shipNumber">做出攻击的舰队编号。</param>
    /// <param name="fightersLaunched">出动的战斗机数量。</param>
    /// <param name="troopsLaunched">出动的伞兵数量。</param>
    public AttackData(AttackType attackType, int shipNumber, int fightersLaunched, int troopsLaunched) : this(attackType)
    {
        // The ship number is stored as AttackerId. The returned and killed counts stay at zero
        // here and are expected to be filled in afterward through the setters.
        AttackerId = shipNumber;
        FightersLaunched = fightersLaunched;
        TroopsLaunched = troopsLaunched;
    }

    /// <summary>由指定参数初始化 <see cref="AttackData"/> 类的新实例。</summary>
    /// <param name="attackType">攻击类型。</param>
    /// <param name="shipNumber">做出攻击的舰队编号。</param>
    /// <param name="gunsKilled">被消灭的炮塔数量。</param>
    /// <param name="shipyardState">造船厂状态。</param>
    public AttackData(AttackType attackType, int shipNumber, int gunsKilled, ShipyardState shipyardState) : this(attackType)
    {
        // This overload differs from the fighters-and-troops one only in its last parameter's
        // type. For example, (type, 3, 2, someShipyardState) picks this one and stores 2 as
        // GunsKilled, while (type, 3, 2, 5) stores 2 as FightersLaunched.
        AttackerId = shipNumber;
        GunsKilled = gunsKilled;
        ShipyardState = shipyardState;
    }

    /// <summary>由指定参数初始化 <see cref="AttackData"/> 类的新实例。</summary>
    /// <param name="attackType">攻击类型。</param>
    /// <param name="fightersLaunched">出动的战斗机数量。</param>
    /// <param name="troopsLaunched">出动的伞兵数量。</param>
    /// <param name="shipyardState">造船厂状态。</param>
    /// <param name="colonyOwnershipState">星球所有权归属。</param>
    /// <param name="remainingTroopsEstimate">战后缺省的预估剩余兵力。</param>
    public AttackData(AttackType attackType, int fightersLaunched, int troopsLaunched, ShipyardState shipyardState, ColonyOwnershipState colonyOwnershipState, int remainingTroopsEstimate) : this(attackType)
    {
        // This overload takes no ship number, so AttackerId remains 0 unless it is set later.
        FightersLaunched = fightersLaunched;
        TroopsLaunched = troopsLaunched;
        ShipyardState = shipyardState;
        ColonyOwnershipState = colonyOwnershipState;
        // The estimate is stored exactly as passed, with no range check.
        RemainingTroopsEstimate = remainingTroopsEstimate;
    }

    /// <summary>获取或设置做出攻击的舰队编号。</summary>
    [DataMember]
    public int AttackerId { get; set; }

    /// <summary>获取或设置攻击类型。</summary>
    [DataMember]
    public AttackType Type { get; set; }

    /// <summary>获取或设置出动的战斗机数量。</summary>
    [DataMember]
    public int FightersLaunched { get; set; }

    /// <summary>获取或设置出动的伞兵数量。</summary>
    [DataMember]
    public int TroopsLaunched { get; set; }

    /// <summary>获取或设置返回的战斗机数量。</summary>
    [DataMember]
    public int FightersReturned { get; set; }

    /// <summary>获取或设置返回的伞兵数量。</summary>
    [DataMember]
    public int TroopsReturned { get; set; }

    /// <summary>获取或设置被消灭的炮塔数量。</summary>
    [DataMember]
    public int GunsKilled { get; set; }

    /// <summary>获取或设置被消灭的伞兵数量。</summary>
    [DataMember]
    public int TroopsKilled { get; set; }

    /// <summary>获取或设置被消灭的平民数量。</summary>
    [DataMember]
    public int CiviliansKilled { get; set; }

    /// <summary>获取或设置被毁坏的房屋数量。</summary>
    [DataMember]
    public int HousesDestroyed { get; set; }

    /// <summary>获取或设置造船厂状态。</summary>
    [DataMember]
    public ShipyardState ShipyardState { get; set; }

    /// <summary>获取或设置战后缺省的预估剩余兵力。</summary>
    [DataMember]
    public int RemainingTroopsEstimate { get; set; }

    /// <summary>获取或设置是否占有空权。</summary>
    [DataMember]
    public bool AirSuperiority { get; set; }

    /// <summary>获取或设置星球所有权归属。</summary>
    [DataMember]
    public ColonyOwnershipState ColonyOwnershipState { get; set; }
}
