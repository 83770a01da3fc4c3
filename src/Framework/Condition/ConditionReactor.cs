using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Framework.EventManager;

namespace Framework.Condition
{
    /// <summary>A rule the game checks on the player's state; SignalNames are the events after which it may have changed.</summary>
    public interface ICondition
    {
        EventName[] SignalNames { get; }
        bool Check(List<float> args);
        string[] GetArgLocalizations(List<float> args);
        float GetProgress(List<float> args);
    }

    /// <summary>A condition was given arguments it cannot use.</summary>
    public class ConditionException : Exception
    {
        public ConditionException(string message) : base(message) { }
    }

    /// <summary>
    /// Watches conditions for their callers. A reaction is a condition string, "Name:arg,arg" parts
    /// joined by ';' (Name is the condition class without its "Condition" prefix), all of which
    /// must hold. The callback gets the result at once and again after each signal of its conditions.
    /// </summary>
    public class ConditionReactor : Singlenton<ConditionReactor>
    {
        static readonly Dictionary<string, ICondition> Conditions = typeof(ICondition).Assembly.GetTypes()
            .Where(t => typeof(ICondition).IsAssignableFrom(t) && !t.IsAbstract && t.Name.StartsWith("Condition"))
            .ToDictionary(t => t.Name.Substring("Condition".Length), t => (ICondition)Activator.CreateInstance(t));

        readonly Dictionary<int, (Action react, EventName[] signals)> _reactions = new Dictionary<int, (Action, EventName[])>();
        int _lastId;

        public static List<(ICondition condition, List<float> args)> Parse(string conditions) =>
            conditions.Split(';', StringSplitOptions.RemoveEmptyEntries).Select(part =>
            {
                var nameAndArgs = part.Split(':');
                if (!Conditions.TryGetValue(nameAndArgs[0].Trim(), out var condition)) throw new ConditionException("unknown condition " + nameAndArgs[0]);
                var args = nameAndArgs.Length < 2 ? new List<float>() : nameAndArgs[1].Split(',').Select(a => float.Parse(a, CultureInfo.InvariantCulture)).ToList();
                return (condition, args);
            }).ToList();

        public int AddReaction(string conditions, Action<bool, object, int> callback, object callBackParam = null)
        {
            var parts = Parse(conditions);
            int id = ++_lastId;
            Action react = () => callback(parts.All(p => p.condition.Check(p.args)), callBackParam, id);
            var signals = parts.SelectMany(p => p.condition.SignalNames).Distinct().ToArray();
            _reactions[id] = (react, signals);
            foreach (var signal in signals) global::EventManager.Instance.Register(signal, react);
            react();
            return id;
        }

        public void RemoveReaction(int reactionId)
        {
            if (!_reactions.Remove(reactionId, out var reaction)) return;
            foreach (var signal in reaction.signals) global::EventManager.Instance.Unregister(signal, reaction.react);
        }
    }
}
