/*
 * Checks the script engine on a spawned player object: a client user command handled by the player
 * module, the timer it schedules, and attaching modules when one named module has no script. Each
 * test starts a fresh region, spawns a player and waits until the object exists and has its player
 * module before acting.
 */
using System;
using System.Linq;
using CoreUtil.ShardEngineMath;
using Gameplay;
using Gameplay.ObjectDatabaseSearch;
using Gameplay.PublicLua;
using Xunit;

namespace Server.Tests
{
    public class ScriptEngineTests : IDisposable
    {
        public ScriptEngineTests() { Region.Start(true); }

        public void Dispose() { Region.Stop(); }

        /// <summary>
        /// Sends a client user command to the object as a scheduled event, wrapping each string
        /// argument as a Lua table item; ("remind", "0.3", "feed the cat") gives two arguments.
        /// </summary>
        static void Command(ThreadSafeObjectHandle _target, string _name, params string[] _args)
        {
            _target.EnqueueInstanceMessage(new AddScheduledEventRequest
            {
                Event = new ScriptEngineScheduledEvent
                {
                    EventType = LuaEventType.ClientUserCommand,
                    EventIdentifier = _name,
                    HandlerArgs = new LuaArgs(_args.Select(a => LuaTableItem.Create(a)).ToArray())
                }
            });
        }

        [Fact]
        public void ModuleHandlesACommandAndItsTimerFires()
        {
            ObjectDatabase.Instance.EnqueueMessage(new SpawnObjectRequest
            {
                CreateParams = new DynamicObjectCreationParams { TemplateId = "player", Position = new Vec3(1, 0, 1) }
            }, false);
            ThreadSafeObjectHandle player = null;
            // The new player is found as the first object tagged AttachedUser.
            Region.RunUntil(() => (player = ObjectDatabase.Instance.SearchTag("AttachedUser").FirstOrDefault()) != null);
            Region.RunUntil(() => new LuaGameObj(player.ObjectId).HasModule("player"));

            Command(player, "remind", "0.3", "feed the cat");
            // The timer is expected to exist as soon as the command is enqueued, before any frame
            // runs, and the Reminded variable is still unset.
            Assert.True(new LuaGameObj(player.ObjectId).HasTimer("remind"));
            Assert.Null(player.GetObjVar("Reminded"));

            // Once the timer fires, Reminded holds the message text, Level is 1.0 and the timer is
            // no longer present.
            Region.RunUntil(() => player.GetObjVar("Reminded") != null);
            Assert.Equal("feed the cat", player.GetObjVar("Reminded").UntypedValue);
            Assert.Equal(1.0, player.GetObjVar("Level").UntypedValue);
            Assert.False(new LuaGameObj(player.ObjectId).HasTimer("remind"));
        }

        [Fact]
        public void MissingModuleScriptIsNotAttached()
        {
            ObjectDatabase.Instance.EnqueueMessage(new SpawnObjectRequest
            {
                CreateParams = new DynamicObjectCreationParams { TemplateId = "player", Position = new Vec3(1, 0, 1) }
            }, false);
            ThreadSafeObjectHandle player = null;
            Region.RunUntil(() => (player = ObjectDatabase.Instance.SearchTag("AttachedUser").FirstOrDefault()) != null);
            LuaGameObj script = new LuaGameObj(player.ObjectId);
            Region.RunUntil(() => script.HasModule("player"));

            // Both requests are enqueued; the wait is only for "decay", and then the module with
            // no script is expected not to be attached.
            player.EnqueueInstanceMessage(new AttachModuleRequest { ModuleName = "decay" });
            player.EnqueueInstanceMessage(new AttachModuleRequest { ModuleName = "no_such_module" });
            Region.RunUntil(() => script.HasModule("decay"));

            Assert.False(script.HasModule("no_such_module"));
        }
    }
}
