/*
 * The mod entry point loads translations from the manifest when it is constructed, then registers
 * all products, the Entities data and the research node data when asked for prototypes.
 */
using Mafi;
using Mafi.Base;
using Mafi.Core.Mods;

namespace WindPower {
  public sealed class ModDefinition : DataOnlyMod {
    public ModDefinition(ModManifest manifest) : base(manifest) {
      ModTranslations.Load(manifest);
      Log.Info("WindPower: constructed");
    }

    public override void RegisterPrototypes(ProtoRegistrator registrator) {
      Log.Info("WindPower: registering prototypes");
      registrator.RegisterAllProducts(null);
      registrator.RegisterData<Entities>(null);
      registrator.RegisterDataWithInterface<IResearchNodesData>();
    }
  }
}
