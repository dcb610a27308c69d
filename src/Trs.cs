/*
 * Holds localized strings, each with a key, an English default and a note for translators.
 */
using Mafi.Collections;
using Mafi.Core.Prototypes;
using Mafi.Core.Products;
using Mafi.Localization;

namespace WindPower {
  public static class Trs {
    public static readonly LocStr Overheating = Loc.Str("WindPower_Overheating", "Overheating", "status of a wind turbine that spins above its safe speed");
  }
}
