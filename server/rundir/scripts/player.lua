-- The player's module: welcomes the user, answers the "status" (and its window), "remind",
-- "rename", "delete" and the world commands, repeats what the player says to the player, and on
-- logout has the character saved at once.

RegisterEventHandler(EventType.UserLogin, "", function(reason)
    this:SetObjVar("Logins", (this:GetObjVar("Logins") or 0) + 1)
    this:SystemMessage("Welcome, " .. tostring(this:GetName()) .. "!")
end)

RegisterEventHandler(EventType.ClientUserCommand, "status", function()
    local window = DynamicWindow("status", "Status", 300, 200)
    window:AddUserAction(10, 10, { ID = "close", DisplayName = "Logins: " .. tostring(this:GetObjVar("Logins")), IconObject = 3 })
    this:OpenDynamicWindow(window)
end)

RegisterEventHandler(EventType.DynamicWindowResponse, "status", function(user, button)
    this:SystemMessage("Status window answered: " .. tostring(button))
end)

RegisterEventHandler(EventType.ClientUserCommand, "remind", function(seconds, text)
    this:ScheduleTimerDelay(Seconds(tonumber(seconds) or 1), "remind", text)
end)

RegisterEventHandler(EventType.Timer, "remind", function(text)
    this:SetObjVar("Reminded", text)
    this:SystemMessage("Reminder: " .. tostring(text))
end)

RegisterEventHandler(EventType.ClientUserCommand, "rename", function(name)
    this:SetName(name)
    this:SystemMessage("You are now " .. tostring(name) .. ".")
end)

RegisterEventHandler(EventType.ClientUserCommand, "delete", function()
    this:DeleteCharacter()
end)

-- World commands: camp | spawn <template> | wall open|close | setvar <text> | getvar | patrol |
-- store <objectId> (to the char DB) | chars (the user's characters, from the char DB)
local function Ahead()
    local loc = this:GetLoc()
    return Loc(loc.X + 2, 0, loc.Z + 2)
end

RegisterEventHandler(EventType.ClientUserCommand, "camp", function()
    CreatePrefab("Camp", Ahead(), Loc(0, 0, 0), "created")
end)

RegisterEventHandler(EventType.ClientUserCommand, "spawn", function(template)
    CreateObject(template, Ahead(), "created")
end)

RegisterEventHandler(EventType.ClientUserCommand, "patrol", function()
    CreateObject("guard", Ahead(), "created")
end)

RegisterEventHandler(EventType.CreatedObject, "created", function(success, object)
    if success then this:SystemMessage("Created " .. object:GetName() .. " " .. string.format("%d", object.Id)) end
end)

RegisterEventHandler(EventType.ClientUserCommand, "wall", function(state)
    PermanentObj(1):SetVisualState(state == "open" and "Open" or "Default")
end)

RegisterEventHandler(EventType.ClientUserCommand, "setvar", function(...)
    local text = table.concat({ ... }, " ")
    WriteGlobalVar("Motd", function(record)
        record.Text = text
        return true
    end)
end)

RegisterEventHandler(EventType.GlobalVarUpdateResult, "Motd", function(success)
    this:SystemMessage("Motd written: " .. tostring(success))
end)

RegisterEventHandler(EventType.ClientUserCommand, "getvar", function()
    local record = GetGlobalVar("Motd")
    this:SystemMessage("Motd: " .. tostring(record and record.Text))
end)

RegisterEventHandler(EventType.ClientUserCommand, "store", function(objectId)
    local object = ReadObject(tonumber(objectId) or 0)
    if object then SendItemToStorage(object, "stash", nil, "stored") end
end)

RegisterEventHandler(EventType.SendItemToStorageResult, "stored", function(success)
    this:SystemMessage("Stored: " .. tostring(success))
end)

RegisterEventHandler(EventType.ClientUserCommand, "chars", function()
    RequestCharactersForUserID(this:GetAttachedUserId(), "chars")
end)

RegisterEventHandler(EventType.CharacterListRequestResult, "chars", function(list)
    for name, id in pairs(list) do this:SystemMessage("Character " .. name .. " " .. id) end
end)

RegisterEventHandler(EventType.ClientUserCommand, "say", function(text)
    this:SystemMessage("You say: " .. tostring(text))
end)

RegisterEventHandler(EventType.UserLogout, "", function(reason)
    this:CompleteLogout()
end)
