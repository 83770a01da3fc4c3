/*
 * Checks the region's object database against the data in server/rundir, with a fresh region
 * started before each test and stopped after it. Objects are made and removed by enqueueing
 * requests to the database, and each result is awaited by running simulation frames until a search
 * or lookup shows it. Tests cover containers and their contents, shared state overrides, objects
 * already present in the world, range and tag searches, the position cache's mobile set, paths
 * around a wall, backup and restart, and decay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CoreUtil;
using CoreUtil.ShardEngineMath;
using Gameplay;
using Gameplay.ObjectDatabaseSearch;
using Gameplay.PublicLua;
using Xunit;

namespace Server.Tests
{
    public class ObjectDatabaseTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this constructor and Dispose bracket every
        /// test with a region start and stop.
        /// </summary>
        public ObjectDatabaseTests() { Region.Start(true); }

        public void Dispose() { Region.Stop(); }

        /// <summary>
        /// Records the ids of objects of this template that exist before the request, because the
        /// world can already hold some; the new object is the first search hit whose id is not in
        /// that set.
        /// </summary>
        static ThreadSafeObjectHandle Spawn(string _template, Vec3 _position, ulong _containerId = 0, Dictionary<string, LuaTableItem> _sharedStateOverrides = null)
        {
            HashSet<ulong> before = new HashSet<ulong>(ObjectDatabase.Instance.Search(new TemplateSearcher(_template)).Select(h => h.ObjectId));
            ObjectDatabase.Instance.EnqueueMessage(new SpawnObjectRequest
            {
                CreateParams = new DynamicObjectCreationParams { TemplateId = _template, Position = _position, ContainerId = _containerId, SharedStateOverrides = _sharedStateOverrides }
            }, false);
            ThreadSafeObjectHandle spawned = null;
            // The assignment inside the lambda keeps the handle found on the frame where the
            // search succeeds; RunUntil fails the test after 10 s if none appears.
            Region.RunUntil(() => (spawned = ObjectDatabase.Instance.Search(new TemplateSearcher(_template)).FirstOrDefault(h => !before.Contains(h.ObjectId))) != null);
            return spawned;
        }

        [Fact]
        public void SpawnReadAndDestroyTakesContentsAlong()
        {
            ThreadSafeObjectHandle chest = Spawn("container", new Vec3(2, 0, 2));
            // Passing the chest's id as the container id puts the coin inside the chest, which the
            // next assert checks.
            ThreadSafeObjectHandle coin = Spawn("item", new Vec3(0, 0, 0), chest.ObjectId);
            Assert.Equal(chest.ObjectId, ObjectHelpers.GetContainerId(coin));

            // The listener is handed to the request as its ResponseListener; draining it each
            // frame lets the handler capture the ReadObjectResponse once it arrives.
            SubmoduleMessageListener listener = new SubmoduleMessageListener();
            ReadObjectResponse read = null;
            listener.RegisterHandler(typeof(ReadObjectResponse), m => read = (ReadObjectResponse)m);
            ObjectDatabase.Instance.EnqueueMessage(new ReadObjectRequest { ObjectId = coin.ObjectId, ResponseListener = listener }, false);
            Region.RunUntil(() => listener.ProcessMessages() > 0);
            Assert.True(read.Success);
            Assert.Equal("Coin", ObjectHelpers.GetName(read.ResultObject));

            ObjectDatabase.Instance.EnqueueMessage(new DestroyObjectRequest { ObjectId = chest.ObjectId }, false);
            // Only the chest is destroyed; the wait succeeds only when the coin inside it is gone
            // as well.
            Region.RunUntil(() => !ObjectDatabase.Instance.TryGetObjectById(chest.ObjectId, out _) && !ObjectDatabase.Instance.TryGetObjectById(coin.ObjectId, out _));
        }

        [Fact]
        public void SeedSharedStateOverrideAppliesToATemplateWithoutSharedStateEntries()
        {
            // As a seed file's <SharedStateEntry name="Weight" type="int" value="5" /> is read; item.xml has none, the tag gives Weight 1.
            Dictionary<string, LuaTableItem> overrides = new Dictionary<string, LuaTableItem> { { "Weight", LuaTableItem.CreateDynamic(ObjectProvider.GetSharedObjectEntryValue("int", "5")) } };
            // The override stored as int "5" is read back as the double 5.0.
            ThreadSafeObjectHandle coin = Spawn("item", new Vec3(3, 0, 3), 0, overrides);
            Assert.Equal(5.0, ObjectHelpers.GetSharedObjectProperty<double>(coin, "Weight"));
        }

        [Fact]
        public void SeedsAndPermanentsLoadAndSearchesFindByRangeAndTag()
        {
            // The spawned item at (25, 0, 25) is expected to be the only object tagged Coin; the
            // wait then lets the Chest-tagged object become searchable before any search is
            // checked.
            ThreadSafeObjectHandle far = Spawn("item", new Vec3(25, 0, 25));
            Region.RunUntil(() => ObjectDatabase.Instance.SearchTag("Chest").Any());

            // A radius of 2 around (-3, 0, -3) is expected to find exactly one object, made from
            // the container template.
            List<ThreadSafeObjectHandle> near = ObjectDatabase.Instance.Search(new RangeSearcher(new Vec3(-3, 0, -3), 2));
            Assert.Equal(new[] { "container" }, near.Select(ObjectHelpers.GetCreationTemplate));
            Assert.Equal(new[] { far.ObjectId }, ObjectDatabase.Instance.SearchTag("Coin").Select(h => h.ObjectId));
            Assert.Empty(ObjectDatabase.Instance.SearchTag("Nothing"));
            Assert.NotNull(ObjectDatabase.Instance.WorldDataManagerRef.GetRegion("Town"));
            // The Patrol path's points are expected in order, with X values -10, 10 and 0.
            Assert.Equal(new[] { -10f, 10f, 0f }, ObjectDatabase.Instance.WorldDataManagerRef.GetPath("Patrol").Select(p => p.X));
        }

        [Fact]
        public void DestroyedMobileOffTheCacheGridLeavesTheMobileSet()
        {
            // Nothing public exposes the position cache's mobile set, so it is read by reflection.
            object cache = typeof(ObjectDatabase).GetField("worldObjectPositionCache", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ObjectDatabase.Instance);
            // GetValue returns the set object itself, not a copy, so the later Contains checks
            // read its current contents.
            HashSet<ThreadSafeObjectHandle> mobiles = (HashSet<ThreadSafeObjectHandle>)cache.GetType().GetField("mobileRefs", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cache);

            // The 200-unit map has a 12-cell grid of 16 (192 units), so X 95 is inside the map but off the grid.
            ThreadSafeObjectHandle guard = Spawn("guard", new Vec3(95, 0, 0));
            // The guard must first show up in the mobile set; the second wait then needs it gone
            // both from the database and from that set.
            Region.RunUntil(() => mobiles.Contains(guard));
            ObjectDatabase.Instance.EnqueueMessage(new DestroyObjectRequest { ObjectId = guard.ObjectId }, false);
            Region.RunUntil(() => !ObjectDatabase.Instance.TryGetObjectById(guard.ObjectId, out _) && !mobiles.Contains(guard));
        }

        [Fact]
        public void PathGoesAroundAPermanentWall()
        {
            Vec3 start = new Vec3(5, 0, 0), end = new Vec3(15, 0, 0);
            // The point between start and end is blocked, so a straight path along Z = 0 is not
            // possible.
            Assert.False(GameplayCollision.IsPassable(new Vec3(10, 0, 0)));

            List<Vec2> path = GameplayCollision.PathTo(start, end).ToList();

            Assert.Equal(new Vec2(end), path.Last());
            // At least one point with |Z| of 5 or more shows the route bends around the wall.
            Assert.Contains(path, p => Math.Abs(p.Z) >= 5);
            // A target with no route gives null, not an empty path.
            Assert.Null(GameplayCollision.PathTo(start, new Vec3(0, 0, 20.5f)));
            Assert.False(GameplayCollision.HasLineOfSight(start, end, 1));
        }

        /// <summary>
        /// Snapshots each object within 90 units of the origin plus the direct contents of any
        /// container among them, as strings of id, template, world position and container id;
        /// sorting makes two snapshots comparable regardless of search order.
        /// </summary>
        static string[] AllObjects()
        {
            return ObjectDatabase.Instance.Search(new RangeSearcher(Vec3.Zero, 90))
                .SelectMany(h => new[] { h }.Concat(ObjectHelpers.IsContainer(h) ? h.GetObjectsInContainer() : new ThreadSafeObjectHandle[0]))
                .Select(h => h.ObjectId + " " + ObjectHelpers.GetCreationTemplate(h) + " " + ObjectHelpers.GetWorldPosition(h) + " " + ObjectHelpers.GetContainerId(h))
                .OrderBy(s => s).ToArray();
        }

        [Fact]
        public void BackupIsReadBackAfterRestart()
        {
            ThreadSafeObjectHandle chest = Spawn("container", new Vec3(4, 0, -6));
            Spawn("item", new Vec3(0, 0, 0), chest.ObjectId);
            string[] before = AllObjects();
            // The tag starts with the current Unix time in seconds.
            WorldStateManager.Instance.PendingBackupTag = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ".test";
            WorldStateManager.Instance.PendingBackupType = BackupType.Manual;
            WorldStateManager.Instance.BackupRequested.Set(true);
            // The backup counts as done once the request flag is cleared and the manager is
            // waiting again.
            Region.RunUntil(() => !WorldStateManager.Instance.BackupRequested.Get() && WorldStateManager.Instance.IsWaiting);

            // Restarts with _forceNew false, unlike the constructor's true, and the test expects
            // the same objects afterwards.
            Region.Stop();
            Region.Start(false);
            // The condition is already true, so RunUntil returns without running a frame; only the
            // frame inside Start has run.
            Region.RunUntil(() => true);

            // Three objects: the spawned chest, the coin inside it, and one object that was
            // already within range.
            Assert.Equal(3, before.Length);
            Assert.Equal(before, AllObjects());
        }

        [Fact]
        public void DecayingObjectIsRemoved()
        {
            // No request is sent; the object is expected to disappear during frames on its own.
            ThreadSafeObjectHandle ash = Spawn("decaying_object", new Vec3(1, 0, 1));
            Region.RunUntil(() => !ObjectDatabase.Instance.TryGetObjectById(ash.ObjectId, out _));
        }
    }
}
