/*
 * Describes one timed action in a skill's logic. actionType selects the behaviour using the codes
 * in ESkillActionTypeString, and triggerTime says when the action fires. The generic float, int
 * and string slots carry parameters whose meaning depends on the type. GetActionName turns a type
 * code into a display label, and Clone makes a field-by-field copy.
 */
namespace Gameplay.Skill
{
    [System.Serializable]
    public class SkillLogicActionData
    {
        public int id; // cfg id

        public int subId; // 一个cfg id对应多个sub id

        public float floatParam1;

        public float floatParam2;

        public float floatParam3;

        public float floatParam4;

        public int intParam1;
        
        public int intParam2;
        
        public int intParam3;
        
        public int intParam4;

        public string stringParam1;

        public float triggerTime;

        public int actionType;

        public static string GetActionName(int actionType)
        {
            if (ESkillActionTypeString.DATA_MAP.TryGetValue(actionType, out var actionTypeName))
            {
                return actionTypeName;
            }

            // Codes that are not in the map get the prefix text followed by the number, for
            // example 99 gives a label ending in ":99". The lookup therefore never throws.
            return "暂未处理的类型:" + actionType;
        }

        /// <summary>
        /// Clone copies all 13 fields. Every field is a value type or an immutable string, so the
        /// copy shares no mutable state with the original. Any new field must be added here as
        /// well, or clones will silently lose it.
        /// </summary>
        public SkillLogicActionData Clone()
        {
            var newData = new SkillLogicActionData()
            {
                id = id,
                subId = subId,
                floatParam1 = floatParam1,
                floatParam2 = floatParam2,
                floatParam3 = floatParam3,
                floatParam4 = floatParam4,
                intParam1 = intParam1,
                intParam2 = intParam2,
                intParam3 = intParam3,
                intParam4 = intParam4,
                triggerTime = triggerTime,
                actionType = actionType,
                stringParam1 = stringParam1
            };

            return newData;
        }
    }
}
