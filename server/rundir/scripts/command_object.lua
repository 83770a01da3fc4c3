-- Carries out one admin command (objvar CommandStr), then removes itself.
--   tell <text>   sends <text> to the nearest player as a system message

RegisterEventHandler(EventType.ModuleAttached, "command_object", function()
    local command = this:GetObjVar("CommandStr") or ""
    local name, arg = string.match(command, "^(%S+)%s*(.*)$")
    if name == "tell" then
        local player = this:FindNearestObject(SearchUser())
        if player then player:SystemMessage(arg) end
    end
    this:Destroy()
end)
