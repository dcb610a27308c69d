/*
 * Adds a research node that unlocks the first registered WindTurbineProto, so it must run after
 * the turbine registers; if none is registered, First throws InvalidOperationException.
 */
using System.Linq;
using Mafi;
using Mafi.Base;
using Mafi.Core.Mods;
using Mafi.Core.Prototypes;
using WindPower.Entity;

namespace WindPower {
  /// <summary>Unlocks the wind turbine, whose proto registers before this.</summary>
  public sealed class Research : IResearchNodesData {
    public void RegisterData(ProtoRegistrator registrator) {
      Option<Proto> windTurbine = registrator.Protos.OfType<WindTurbineProto>().First();
      registrator.Protos.Add(new ResearchNodeProto("WindPower_WindTurbineResearch", windTurbine.ToImmutableArray()));
    }
  }
}
