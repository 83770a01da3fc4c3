/*
 * Routes log lines per thread. A DebugLogScope pushes a module name onto that thread's stack,
 * DebugLog writes to the TraceModule registered under the top name with AddTraceModule, and
 * disposing the scope pops the name. A TraceModule wraps a TraceSource whose listeners each filter
 * by their own level. FrameTimeScope stands apart and records how long a using block took.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;

namespace CoreUtil
{
    /// <summary>A named log: a TraceSource with console and file listeners.</summary>
    public class TraceModule
    {
        public readonly TraceSource Source;

        public TraceModule(string _name)
        {
            Source = new TraceSource(_name, SourceLevels.All);
            // Drops the default listener a TraceSource starts with, so only the console and file
            // listeners added here receive events.
            Source.Listeners.Clear();
        }

        public TraceModule AddDebugConsoleListener(SourceLevels _level)
        {
            return AddListener(new ConsoleTraceListener(), _level);
        }

        public TraceModule AddDebugLogFileListener(string _path, SourceLevels _level)
        {
            string dir = System.IO.Path.GetDirectoryName(_path);
            if (!string.IsNullOrEmpty(dir))
                System.IO.Directory.CreateDirectory(dir);
            return AddListener(new TextWriterTraceListener(_path), _level);
        }

        private TraceModule AddListener(TraceListener _listener, SourceLevels _level)
        {
            _listener.Filter = new EventTypeFilter(_level);
            Source.Listeners.Add(_listener);
            return this;
        }
    }

    /// <summary>Logging to the trace module of the current thread's scope (DebugLogScope); console when there is none.</summary>
    public static class ShardEngineDebug
    {
        private static readonly ConcurrentDictionary<string, TraceModule> modules = new ConcurrentDictionary<string, TraceModule>();

        /// <summary>
        /// Each thread gets its own stack, created lazily by Scopes because a ThreadStatic field
        /// initializer would run on only one thread.
        /// </summary>
        [ThreadStatic] private static Stack<string> scopes;

        internal static Stack<string> Scopes { get { return scopes ?? (scopes = new Stack<string>()); } }

        public static void AddTraceModule(string _name, TraceModule _module)
        {
            modules[_name] = _module;
        }

        public static string GetCurrentScope()
        {
            return Scopes.Count > 0 ? Scopes.Peek() : null;
        }

        public static void DebugLog(TraceEventType _type, string _message)
        {
            string scope = GetCurrentScope();
            // With no scope, or a scope that no module was registered under, only Critical, Error,
            // Warning and Information reach the console; Verbose and activity events are dropped,
            // because their enum values are larger.
            if (scope != null && modules.TryGetValue(scope, out TraceModule module))
            {
                // Each line carries a UTC time stamp and is flushed at once, so the file holds
                // every line as soon as it is logged.
                module.Source.TraceEvent(_type, 0, DateTime.UtcNow.ToString("HH:mm:ss.fff ") + _message);
                module.Source.Flush();
            }
            else if (_type <= TraceEventType.Information)
                Console.WriteLine(_type + ": " + _message);
        }

        public static void LogException(Exception _exception)
        {
            DebugLog(TraceEventType.Error, _exception.ToString());
        }
    }

    /// <summary>Makes the named trace module the current thread's log until disposed.</summary>
    public sealed class DebugLogScope : IDisposable
    {
        public DebugLogScope(string _name) { ShardEngineDebug.Scopes.Push(_name); }

        /// <summary>
        /// Scopes must be disposed on the thread that made them and in reverse order, as a using
        /// block does, or the wrong name is popped.
        /// </summary>
        public void Dispose() { ShardEngineDebug.Scopes.Pop(); }
    }

    /// <summary>Times a named piece of a frame; the last time of each name is kept in LastTimesMS.</summary>
    public sealed class FrameTimeScope : IDisposable
    {
        public static readonly ConcurrentDictionary<string, double> LastTimesMS = new ConcurrentDictionary<string, double>();

        private readonly string name;
        private readonly Stopwatch watch = Stopwatch.StartNew();

        public FrameTimeScope(string _name) { name = _name; }

        /// <summary>
        /// Each dispose overwrites the previous time for that name; the stopwatch starts at
        /// construction.
        /// </summary>
        public void Dispose() { LastTimesMS[name] = watch.Elapsed.TotalMilliseconds; }
    }
}
