// Stand-in for the game's modding API, namespaces Mafi.Localization, Mafi.Core.Mods, Mafi.Base: only
// what the mod calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Mafi.Collections;
using Mafi.Collections.ImmutableCollections;
using Mafi.Core.Mods;
using Mafi.Core.Prototypes;
using Mafi.Core.Products;

namespace Mafi.Localization {
  public readonly record struct LocStr(string TranslatedString);

  public static class Loc {
    internal static readonly Dictionary<string, string> Translations = new();

    public static LocStr Str(string id, string englishText, string comment) =>
      new(Translations.GetValueOrDefault(id, englishText));
  }
}

namespace Mafi.Core.Mods {
  public sealed record ModManifest(string RootDirPath);

  public interface IModData {
    void RegisterData(ProtoRegistrator registrator);
  }

  public sealed class ProtoRegistrator(Assembly modAssembly) {
    public Lyst<Proto> Protos { get; } = new();

    public void RegisterAllProducts(Assembly assembly) {
      foreach (var type in (assembly ?? modAssembly).GetTypes())
        foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
          if (field.FieldType.IsAssignableTo(typeof(ProductProto)) && field.GetValue(null) is ProductProto product)
            Protos.Add(product);
    }

    public void RegisterData<T>(T data) where T : class, IModData, new() => (data ?? new T()).RegisterData(this);

    public void RegisterDataWithInterface<T>() where T : IModData {
      foreach (var type in modAssembly.GetTypes().Where(t => !t.IsAbstract && typeof(T).IsAssignableFrom(t)))
        ((T)Activator.CreateInstance(type)).RegisterData(this);
    }
  }

  public static class ModTranslations {
    public static void Load(ModManifest manifest) {
      var path = Path.Combine(manifest.RootDirPath, "Translations", CultureInfo.CurrentUICulture.TwoLetterISOLanguageName + ".txt");
      if (!File.Exists(path)) return;
      foreach (var parts in File.ReadLines(path).Select(line => line.Split('=', 2)).Where(parts => parts.Length == 2))
        Localization.Loc.Translations[parts[0].Trim()] = parts[1].Trim();
    }
  }
}

namespace Mafi.Base {
  public abstract class DataOnlyMod {
    protected DataOnlyMod(ModManifest manifest) { }
    public abstract void RegisterPrototypes(ProtoRegistrator registrator);
  }

  public interface IResearchNodesData : IModData { }

  public class ResearchNodeProto(string id, ImmutableArray<Proto> unlocks) : Proto(id) {
    public ImmutableArray<Proto> Unlocks { get; } = unlocks;
  }
}
