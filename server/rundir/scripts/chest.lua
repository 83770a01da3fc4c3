-- A chest's context-menu entries (see GetObjectInteractionList): "Use" tells the player what it
-- holds, "Examine" whose it is.
RegisterEventHandler(EventType.ClientObjectCommand, "Use", function(user)
    user:SystemMessage("The chest holds " .. string.format("%d", this:GetItemCount()) .. " items.")
end)

RegisterEventHandler(EventType.ClientObjectCommand, "Examine", function(user)
    user:SystemMessage("A chest of " .. tostring(this:GetObjVar("Owner") or "nobody") .. ".")
end)
