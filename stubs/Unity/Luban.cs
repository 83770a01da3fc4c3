// Protocal.cs has `using Luban;`. A namespace with no types is not emitted to metadata, so the
// referencing Game assembly could not see an empty one; this internal type keeps it visible.
namespace Luban { internal static class LubanStandIn { } }
