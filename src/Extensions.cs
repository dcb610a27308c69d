/*
 * Static helpers let other code treat game entities alike: they turn an optional value into an
 * array, pick an icon path, and read a 3D or 2D tile position. Each entity helper tests known
 * entity types in turn, takes the first match and otherwise falls back to a default.
 */
using Mafi;
using Mafi.Collections;
using Mafi.Collections.ImmutableCollections;
using Mafi.Core.Entities;
using Mafi.Unity.Entities;
using Mafi.Core.Entities.Dynamic;
using Mafi.Core.Entities.Static.Layout;
using Mafi.Core.Factory.Transports;

namespace WindPower {
  public static class MyExtensions {
    /// <summary>
    /// The result is empty when the option holds no value, and holds that single value otherwise.
    /// </summary>
    public static ImmutableArray<T> ToImmutableArray<T>(this Option<T> option) where T : class {
      Lyst<T> list = new Lyst<T>();
      if (option.ValueOrNull is T value) list.Add(value);
      return list.ToImmutableArray();
    }

    public static string GetIcon(this IEntity entity) {
      if (entity is LayoutEntityBase layoutEntity) return layoutEntity.Prototype.Graphics.IconPath;
      if (entity is DynamicGroundEntity dynamicEntity) return dynamicEntity.Prototype.Graphics.IconPath;
      if (entity is Transport transport) return transport.Prototype.Graphics.IconPath;
      // Any other entity type gets this fixed path, so callers always receive a string.
      return "Assets/Unity/UserInterface/General/Empty128.png";
    }
    
    /// <summary>
    /// Returns false with Tile3f.Zero when neither type matches, so callers should check the result
    /// before using the position.
    /// </summary>
    public static bool HasPosition(this IEntity entity, out Tile3f position) {
      if (entity is IEntityWithPosition withPosition) { position = withPosition.Position3f; return true; }
      if (entity is DynamicGroundEntity dynamicEntity) { position = dynamicEntity.Position3f; return true; }
      position = Tile3f.Zero;
      return false;
    }
    /// <summary>
    /// Same checks as the 3D overload, in the same order.
    /// </summary>
    public static bool HasPosition(this IEntity entity, out Tile2f position) {
      if (entity is IEntityWithPosition withPosition) { position = withPosition.Position2f; return true; }
      if (entity is DynamicGroundEntity dynamicEntity) { position = dynamicEntity.Position2f; return true; }
      position = Tile2f.Zero;
      return false;
    }
  }
}
