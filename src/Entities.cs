using Mafi;
using Mafi.Core.Mods;
using Mafi.Unity.Entities;
using WindPower.Entity;

namespace WindPower {
  /// <summary>The wind turbine, with no art of its own: its icon is the blank placeholder.</summary>
  public sealed class Entities : IModData {
    public void RegisterData(ProtoRegistrator registrator) {
      registrator.Protos.Add(new WindTurbineProto("WindPower_WindTurbine", 8, 4, Electricity.FromKw(200), Electricity.FromKw(20),
        new EntityGfx("Assets/Unity/UserInterface/General/Empty128.png"), new AnotherTowerInRange()));
    }
  }
}
