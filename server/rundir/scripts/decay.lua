-- Removes its object after the number of seconds given as the module's initializer.
RegisterEventHandler(EventType.ModuleAttached, "decay", function(seconds)
    this:ScheduleDecay(Seconds(tonumber(seconds) or 1))
end)
