/*
 * xUnit tests, each run on a fresh instance with its own registrator holding the mod's prototypes,
 * sim loop, wind map and turbine manager. Turbines are built at chosen heights and the loop is
 * stepped, with Run checking an optional invariant after every update. They cover translations,
 * registration order, generation by height, how stored power follows maintenance, Destroy, entity
 * helpers and the proto parameter check.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Mafi;
using Mafi.Base;
using Mafi.Core.Entities;
using Mafi.Core.Entities.Dynamic;
using Mafi.Core.Factory.Transports;
using Mafi.Core.Mods;
using Mafi.Core.Simulation;
using Mafi.Localization;
using Mafi.Unity.Entities;
using WindPower;
using WindPower.Entity;
using WindPower.Simulation;
using Xunit;

public class WindPowerTests {
  readonly ProtoRegistrator m_registrator = new(typeof(ModDefinition).Assembly);
  readonly SimLoop m_loop = new();
  readonly WindMap m_windMap = new();
  readonly WindTurbineManager m_manager;

  public WindPowerTests() {
    new ModDefinition(new ModManifest(".")).RegisterPrototypes(m_registrator);
    m_manager = new WindTurbineManager(m_loop, m_windMap);
  }

  WindTurbine Build(int z) => new((WindTurbineProto)m_registrator.Protos[0], new Tile3i(0, 0, z), m_manager);

  /// <summary>
  /// Checking after every single update catches a value that overshoots only briefly; a null check
  /// always passes.
  /// </summary>
  void Run(int updates, Func<bool> holds = null) {
    for (var i = 0; i < updates; i++) { m_loop.RunUpdate(); Assert.True(holds?.Invoke() ?? true); }
  }

  [Fact]
  public void LoadingTheModLoadsItsTranslations() {
    var folder = Directory.CreateTempSubdirectory().CreateSubdirectory("Translations");
    // ModTranslations.Load reads Translations/<two-letter UI language>.txt, splits each line at
    // its first '=' and trims both sides, so this line maps WindPower_Test to Translated.
    File.WriteAllText($"{folder}/{CultureInfo.CurrentUICulture.TwoLetterISOLanguageName}.txt", "WindPower_Test = Translated");
    new ModDefinition(new ModManifest(folder.Parent.FullName));
    Assert.Equal("Translated", Loc.Str("WindPower_Test", "English", "").TranslatedString);
    // Overheating has no line in the file, so it keeps its English text; Loc.Translations is
    // static, so the test entry stays for later tests.
    Assert.Equal("Overheating", Trs.Overheating.TranslatedString);
  }

  [Fact]
  public void RegistersTheWindTurbineAndTheResearchThatUnlocksIt() {
    var research = Assert.IsType<ResearchNodeProto>(m_registrator.Protos.Last());
    // The turbine must register first and its research last.
    Assert.Equal([m_registrator.Protos[0]], research.Unlocks);
  }

  [Fact]
  public void HigherTurbinesGenerateMoreWhileTheWindTurns() {
    var low = Build(0);
    var high = Build(10);
    var disabled = Build(20);
    disabled.IsEnabled = false;
    Run(400, () => !(m_windMap.GetWindDirection() < 0 || m_windMap.GetWindDirection() > 360));
    Assert.InRange(low.Generation.Value, 1, high.Generation.Value);
    Assert.Equal(0, disabled.Generation.Value);
    Assert.True(high.Maintenance.IsConsuming && !disabled.Maintenance.IsConsuming);
  }

  [Fact]
  public void StoredPowerRampsToTheTargetThatMaintenanceAllowsAndStopsThere() {
    // For the registered sizes, WindMap.GetWindPower gives (10 + 8) × 4 / 100 = 72% at this
    // height, which is above the 50% that low maintenance is expected to cap stored power at.
    var turbine = Build(10);
    turbine.Maintenance.IsLow = true;
    Run(1);
    // One update must move stored power without reaching the cap, so it ramps up rather than
    // jumping.
    Assert.InRange(turbine.StoredPower.ToFloat(), 0.01f, 0.49f);
    Run(400, () => !(turbine.StoredPower > Percent.Fifty));
    Assert.Equal(Percent.Fifty, turbine.StoredPower);
    turbine.Maintenance.IsLow = false;
    Run(400);
    Assert.Equal(turbine.WindPower, turbine.StoredPower);
    turbine.Maintenance.IsLow = true;
    // Coming down from full wind, stored power must stop at 50% without dipping below it.
    Run(400, () => !(turbine.StoredPower < Percent.Fifty));
    turbine.Maintenance.IsBroken = true;
    Run(400);
    Assert.Equal(0, turbine.Generation.Value);
  }

  [Fact]
  public void DestroyedTurbineIsNoLongerUpdated() {
    var turbine = Build(0);
    turbine.Destroy();
    Run(16);
    Assert.Equal(Percent.Zero, turbine.WindPower);
  }

  [Fact]
  public void EntityHelpersFindIconsAndPositions() {
    var turbine = Build(3);
    var blank = "Assets/Unity/UserInterface/General/Empty128.png";
    var truck = new DynamicGroundEntity(new DynamicEntityProto("truck", new EntityGfx("truck.png")), new Tile3f(1, 2, 3));
    var belt = new Transport(new EntityProto("belt", new EntityGfx("belt.png")));
    Assert.Equal([blank, "truck.png", "belt.png", blank], new IEntity[] { turbine, truck, belt, new OtherEntity() }.Select(e => e.GetIcon()));
    // The non-short-circuit & runs both calls, so both out variables are definitely assigned for
    // the next line.
    Assert.True(turbine.HasPosition(out Tile3f position3f) & truck.HasPosition(out Tile2f position2f));
    Assert.Equal((new Tile3f(0, 0, 3), new Tile2f(1, 2)), (position3f, position2f));
    Assert.False(belt.HasPosition(out position3f));
    Assert.Equal(Tile3f.Zero, position3f);
    Assert.Empty(new Option<string>().ToImmutableArray());
  }

  [Fact]
  public void AnotherTowerInRangeIsRefusedOnOtherProtos() =>
    Assert.Throws<ArgumentException>(() => new EntityProto("belt", null, new AnotherTowerInRange()));

  class OtherEntity : IEntity { }
}
