// Namespaces that the given files import but nothing in them uses.
namespace ServerSaveData.Gameplay { }
namespace GameplayProfiler { }
namespace ItemStateServer { }
namespace CoreUtil.Math { }
namespace ShardsMessages.Physics2D { }
namespace ShardsXml { }
namespace ShardXML { }
namespace Shards { }
namespace Logging { }
namespace CoreMessage { }
namespace Interoperability { }
namespace ObjectDatabase { }
