using Mafi;
using Mafi.Core.Entities;
using Mafi.Core.Prototypes;
using Mafi.Unity.Entities;

namespace WindPower.Entity;

/// <summary>Sizes in whole tiles; braking power sets how fast the rotor speeds up and slows down.</summary>
public class WindTurbineProto(string id, int gondolaHeight, int bladeWidth, Electricity generatedPower,
    Electricity brakingPower, EntityGfx graphics, params IProtoParam[] parameters)
    : EntityProto(id, graphics, parameters)
{
    public int GondolaHeight { get; } = gondolaHeight;
    public int BladeWidth { get; } = bladeWidth;
    public Electricity GeneratedPower { get; } = generatedPower;
    public Electricity BrakingPower { get; } = brakingPower;
}
