-- Walks its object once along the world data's "Patrol" path, node by node.
local function WalkTo(index)
    local path = GetPath("Patrol")
    if path and path[index] then
        this:SetObjVar("PatrolNode", index)
        this:MoveTo(path[index], 1, 0, "patrol")
    end
end

RegisterEventHandler(EventType.ModuleAttached, "patrol", function() WalkTo(1) end)

RegisterEventHandler(EventType.Arrived, "patrol", function(arrived)
    if arrived then WalkTo(this:GetObjVar("PatrolNode") + 1) end
end)
