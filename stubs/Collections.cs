// Stand-in for the game's modding API, namespaces Mafi.Collections*: only what the mod calls.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Mafi.Collections.ImmutableCollections;

namespace Mafi.Collections {
  public class Lyst<T> : List<T> {
    public ImmutableArray<T> ToImmutableArray() => new(ToArray());
  }
}

namespace Mafi.Collections.ImmutableCollections {
  public sealed class ImmutableArray<T>(T[] items) : ReadOnlyCollection<T>(items);
}
