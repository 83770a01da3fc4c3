/*
 * Holds an object's named Lua values, filled first from template components and then from
 * per-object overrides. Two requests change one entry each: delete and set. DataSize is a cached
 * value: SetDataSize stores it and clears the dirty flag, and changes to the entries set the flag
 * again.
 */
#region USINGS
using CoreUtil;
using Gameplay.PublicLua;
using ProtoBuf;
using ServerSaveData.Gameplay;
using ServerShared;
using CoreUtil.ShardEngineMath;
using ShardsMessages;
using ShardsMessages.ClientToRegion;
using ShardsMessages.RegionToClient;
using static CoreUtil.ShardShared;
using ShardsXML.ObjectTemplate;
using System;
using System.Collections.Generic;
using System.Linq;
#endregion

//! \addtogroup Gameplay
//! @{
namespace Gameplay
{
/// <summary>
/// See Also
/// <seealso cref="ShardsXML.ObjectTemplate.ObjectTemplateObjectVariableComponent"/>
/// </summary>
[ProtoContract]
public class ObjectVariableComponentModel : ObjectComponentModel
{
	/// <summary>
	/// Keyed by variable name, with each value wrapped as a LuaTableItem.
	/// </summary>
	[ProtoMember(10)]
	public Dictionary<string, LuaTableItem> ObjectVariables = new Dictionary<string, LuaTableItem>();

	[NonSerialized]
	private int m_DataSize;

	/// <summary>
	/// Starts true, so the size counts as unknown until SetDataSize stores one.
	/// </summary>
	[NonSerialized]
	private bool m_DataSizeDirty = true;

	public override Category ModelCategory
	{
		get { return Category.ObjectVariable; }
	}

	public override int DataSize() { return m_DataSize; }
	public override void SetDataSize(int value) { m_DataSize = value; m_DataSizeDirty = false; }
	public override bool IsDataSizeDirty() { return m_DataSizeDirty; }
	public override void SetDataSizeDirty() { m_DataSizeDirty = true; }


    public ObjectVariableComponentModel() { }

    /// <summary>
    /// Names repeated in template components throw, since each is checked against everything read
    /// so far. Overrides are applied afterwards and replace template values of the same name
    /// without error.
    /// </summary>
    public ObjectVariableComponentModel(ObjectTemplateObjectVariableComponent[] _initialVars, Dictionary<string, LuaTableItem> _objVarOverrides)
	{
		if (_initialVars != null)
		{
			foreach (var _variable in _initialVars)
			{
				ReadObjectVariable(_variable);
			}
		}
		if (_objVarOverrides != null)
		{
			foreach (var _variable in _objVarOverrides)
			{
				ObjectVariables[_variable.Key] = _variable.Value;
			}
		}
	}

    /// <summary>
    /// Values are converted with Convert, so text that cannot be parsed as a double or bool throws.
    /// </summary>
    private void ReadObjectVariable(ObjectTemplateObjectVariableComponent _xmlElement)
    {
        if (_xmlElement.DoubleVariable != null)
        {
            foreach (var _variable in _xmlElement.DoubleVariable)
            {
                if (ObjectVariables.Keys.Contains(_variable.Name))
                {
                    throw new Exception("Duplicate ObjectVariable name in template");
                }
                ObjectVariables[_variable.Name] = LuaTableItem.Create(Convert.ToDouble(_variable.Value));
            }
        }
        if (_xmlElement.StringVariable != null)
        {
            foreach (var _variable in _xmlElement.StringVariable)
            {
                if (ObjectVariables.Keys.Contains(_variable.Name))
                {
                    throw new Exception("Duplicate ObjectVariable name in template");
                }
                ObjectVariables[_variable.Name] = LuaTableItem.Create(_variable.Value);
            }
        }
        if (_xmlElement.BoolVariable != null)
        {
            foreach (var _variable in _xmlElement.BoolVariable)
            {
                if (ObjectVariables.Keys.Contains(_variable.Name))
                {
                    throw new Exception("Duplicate ObjectVariable name in template");
                }
                ObjectVariables[_variable.Name] = LuaTableItem.Create(Convert.ToBoolean(_variable.Value));
            }
        }
        if (_xmlElement.LocVariable != null)
        {
            foreach (var _variable in _xmlElement.LocVariable)
            {
                if (ObjectVariables.Keys.Contains(_variable.Name))
                {
                    throw new Exception("Duplicate ObjectVariable name in template");
                }
                // A loc must be exactly three comma-separated numbers. For example, "1,2.5,3"
                // gives Vec3(1, 2.5, 3), while "1,2" throws.
                var _split = _variable.Value.Split(',');
                if (_split.Length != 3)
                {
                    throw new Exception("Malformed loc in LocVariable");
                }
                var _loc = _split.Select(comp => (float)Convert.ToDouble(comp)).ToArray();
                ObjectVariables[_variable.Name] = LuaTableItem.Create(new Vec3(_loc[0], _loc[1], _loc[2]));
            }
        }

    }


}

/// <summary>
/// Subclasses act on the single variable named by ObjVarName.
/// </summary>
internal abstract class ObjectVariableAction : ComponentModelUpdateRequest
{
	public string ObjVarName;

	/// <summary>
	/// gets the type of model structs that this action handles
	/// </summary>
	public override System.Type ComponentType { get { return typeof(ObjectVariableComponentModel); } }
}

internal class ObjectVariableDeleteRequest : ObjectVariableAction
{
	protected override void ExecuteComponentUpdate(ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response)
	{
		var _model = _componentModel as ObjectVariableComponentModel;

		var _deleted = false;
		if (_model.ObjectVariables.Keys.Contains(this.ObjVarName))
		{
			_model.ObjectVariables.Remove(this.ObjVarName);
			_deleted = true;
			_model.SetDataSizeDirty();
		}
		// The update is committed even when the name was absent. ExecutionSuccess reports whether
		// an entry was actually removed.
		CommitUpdate(_objectHandle, _componentModel);
		_response.ExecutionSuccess = _deleted;
	}
}

internal class ObjectVariableSetRequest : ObjectVariableAction
{
	public LuaTableItem NewValue;

	protected override void ExecuteComponentUpdate(ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response)
	{
		var _model = _componentModel as ObjectVariableComponentModel;

		var _success = true;
		try
		{
			// Adds the entry or replaces an existing one.
			_model.ObjectVariables[this.ObjVarName] = this.NewValue;
		}
		catch (IllegalObjvarValueException)
		{
			_success = false;
		}

		// A failed set leaves the size flag alone but is still committed, and it reports
		// ExecutionSuccess as false.
		if (_success)
		{
			_model.SetDataSizeDirty();
		}
		CommitUpdate(_objectHandle, _componentModel);
		_response.ExecutionSuccess = _success;
	}
}
} // namespace Gameplay
//! @} addtogroup
