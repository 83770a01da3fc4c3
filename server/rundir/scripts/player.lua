-- The player's module: welcomes the user, answers the "status" (and its window), "remind",
-- "rename" and "delete" commands, repeats what the player says to the player, and on logout has
-- the character saved at once.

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

RegisterEventHandler(EventType.ClientUserCommand, "say", function(text)
    this:SystemMessage("You say: " .. tostring(text))
end)

RegisterEventHandler(EventType.UserLogout, "", function(reason)
    this:CompleteLogout()
end)
