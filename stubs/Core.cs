// Stand-in for the game's modding API, namespaces Mafi.Core* and Mafi.Unity*: only what the mod calls.
using System;
using Mafi.Core.Entities;
using Mafi.Core.Prototypes;
using Mafi.Unity.Entities;

namespace Mafi.Core {
  public enum RegistrationMode { AsSelf }

  public sealed class GlobalDependencyAttribute : Attribute {
    public GlobalDependencyAttribute(RegistrationMode mode, bool onlyInDebug, bool onlyInDevOnly) { }
  }
}

namespace Mafi.Core.Simulation {
  public sealed class SimEvent {
    internal Action Handlers;
    public void AddNonSaveable(object owner, Action handler) => Handlers += handler;
  }

  public interface ISimLoopEvents {
    SimEvent Update { get; }
  }

  public sealed class SimLoop : ISimLoopEvents {
    public SimEvent Update { get; } = new();
    public void RunUpdate() => Update.Handlers?.Invoke();
  }
}

namespace Mafi.Core.Prototypes {
  public class Proto(string id) {
    public string Id { get; } = id;
  }

  public interface IProtoParam {
    Type AllowedProtoType { get; }
  }
}

namespace Mafi.Core.Products {
  public class ProductProto(string id) : Proto(id);
}

namespace Mafi.Unity.Entities {
  public class EntityGfx(string iconPath) {
    public string IconPath { get; } = iconPath;
  }
}

namespace Mafi.Core.Entities {
  public interface IEntity { }

  public interface IEntityWithPosition : IEntity {
    Tile3f Position3f { get; }
    Tile2f Position2f { get; }
  }

  public class EntityProto : Proto {
    public EntityGfx Graphics { get; }

    public EntityProto(string id, EntityGfx graphics, params IProtoParam[] parameters) : base(id) {
      Graphics = graphics;
      foreach (var param in parameters)
        if (!param.AllowedProtoType.IsInstanceOfType(this)) throw new ArgumentException($"{param} is not allowed on {this}");
    }
  }

  /// <summary>The game sets the state; the entity tells when it consumes.</summary>
  public sealed class EntityMaintenance {
    public bool IsBroken { get; set; }
    public bool IsLow { get; set; }
    public bool IsConsuming { get; set; }
    public bool CanWork() => !IsBroken;
    public bool ShouldSlowDown() => IsLow;
  }
}

namespace Mafi.Core.Entities.Static.Layout {
  public abstract class LayoutEntityBase(EntityProto prototype, Tile3i centerTile) : IEntityWithPosition {
    public EntityProto Prototype { get; } = prototype;
    public Tile3i CenterTile { get; } = centerTile;
    public bool IsEnabled { get; set; } = true;
    public Tile3f Position3f => new(CenterTile.X, CenterTile.Y, CenterTile.Z);
    public Tile2f Position2f => new(CenterTile.X, CenterTile.Y);
    public virtual void Destroy() { }
  }
}

namespace Mafi.Core.Entities.Dynamic {
  public class DynamicEntityProto(string id, EntityGfx graphics) : EntityProto(id, graphics);

  public class DynamicGroundEntity(DynamicEntityProto prototype, Tile3f position) : IEntity {
    public DynamicEntityProto Prototype { get; } = prototype;
    public Tile3f Position3f { get; } = position;
    public Tile2f Position2f => new(Position3f.X, Position3f.Y);
  }
}

namespace Mafi.Core.Factory.Transports {
  public class Transport(EntityProto prototype) : IEntity {
    public EntityProto Prototype { get; } = prototype;
  }
}
