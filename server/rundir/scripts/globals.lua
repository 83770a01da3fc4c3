-- Loaded into every Lua VM: the functions the region calls, and the types scripts use.
Loc = luanet.import_type('CoreUtil.ShardEngineMath.Vec3')
TimeSpan = luanet.import_type('System.TimeSpan')

-- A TimeSpan of the given (fractional) seconds; FromTicks has a single overload, so Lua numbers
-- cannot be bound to a whole-second overload by mistake.
function Seconds(s) return TimeSpan.FromTicks(math.floor(s * 10000000)) end

function GetLoadingInfo() return { "Loading the test world", "loading.png" } end
function GetSpawnPosition(player) return Loc(0, 0, 0), 90 end
function GetInitialSeedGroups() return { "Start" } end
function GetInitialUserUpdateRange() return 60 end
function ShouldSeeCloakedObject(viewer, target) return false end
function GetObjectInteractionList(player, target) return { "Use", "Examine" } end
