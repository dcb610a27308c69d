/*
 * Prototype parameter whose allowed prototype type is the wind turbine prototype.
 */
using System;
using Mafi.Core.Prototypes;

namespace WindPower.Entity;

public class AnotherTowerInRange : IProtoParam
{
    public Type AllowedProtoType { get; } = typeof(WindTurbineProto);
}
