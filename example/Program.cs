/*
 * Runs the mod outside the game. It registers the mod's prototypes and prints their ids, then
 * places turbines at heights 0, 10 and 20 with the highest one disabled. It steps the sim loop 300
 * times and reports the wind and every turbine after each 100th update.
 */
using System;
using System.Linq;
using Mafi;
using Mafi.Core.Mods;
using Mafi.Core.Simulation;
using WindPower;
using WindPower.Entity;
using WindPower.Simulation;

var mod = new ModDefinition(new ModManifest(args.FirstOrDefault() ?? "."));
var registrator = new ProtoRegistrator(mod.GetType().Assembly);
mod.RegisterPrototypes(registrator);
registrator.Protos.ForEach(proto => Console.WriteLine($"registered {proto.Id}"));

var simLoop = new SimLoop();
var windMap = new WindMap();
var manager = new WindTurbineManager(simLoop, windMap);
var turbines = new[] { 0, 10, 20 }.Select(z => new WindTurbine((WindTurbineProto)registrator.Protos[0], new Tile3i(z, 0, z), manager)).ToArray();
turbines[2].IsEnabled = false;
for (var update = 1; update <= 300; update++) {
  simLoop.RunUpdate();
  if (update % 100 > 0) continue;
  Console.WriteLine($"update {update}: wind direction {windMap.GetWindDirection()}");
  // With gondola height 8 and blade width 4, WindMap.GetWindPower gives (0 + 8) × 4 / 100 = 32%,
  // 72% and 112% at these three heights.
  foreach (var t in turbines) Console.WriteLine($"  height {t.CenterTile.Z}: wind {t.WindPower}, stored {t.StoredPower}, {t.Generation.Value} kW");
}
Console.WriteLine(Trs.Overheating.TranslatedString);
