/*
 * Lets Lua scripts build a dynamic window description out of nested element formats.
 * DynamicWindow, Subwindow and ScrollElement share WindowBase. Its AddUserAction and
 * AddHotbarAction build element formats and push them through AppendElement into the Elements
 * array, which each subclass maps onto its own format object. ScrollWindow keeps a separate array
 * of ScrollElement formats, and DynamicWindow embeds scroll windows and subwindows by appending
 * their formats as elements. The finished tree is read from DynamicWindow.WindowFormat.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;

using NLua;
using KeraLua;

using ShardsMessages;
using ShardsMessages.RegionToClient;

using CoreUtil;
using CoreUtil.Math;
using CoreUtil.LuaCustomAttributes;

namespace Gameplay
{
    /// <summary>
    /// Holds the shared element-building methods; a subclass decides where appended elements are
    /// stored by overriding Elements.
    /// </summary>
    [Obfuscation(Exclude = false, Feature = "-rename")]
    public class WindowBase
    {
        // AddUserAction with requirements
        public void AddUserAction(double _x, double _y, LuaTable _userActionData, double _width = 0, double _height = 0, String _frameType = "")
        {
            // Build the UserActionFormat from the user action info table.
            UserActionFormat userAction = new UserActionFormat() { X = _x, Y = _y, Width = _width, Height = _height, FrameType = _frameType };

            // Each table key is copied only when its value has the expected type; missing or
            // mistyped keys leave that field at its default on the format.
            object rawValue;
            {
                // Id
                rawValue = _userActionData["ID"];
                if (rawValue is string)
                {
                    userAction.Id = (string)rawValue;
                }

                // Action Type
                rawValue = _userActionData["ActionType"];
                if (rawValue is string)
                {
                    userAction.ActionType = (string)rawValue;
                }

                // Client args
                rawValue = _userActionData["ClientArgs"];
                if (rawValue is string)
                {
                    userAction.ClientArgs = (string)rawValue;
                }

                // Frame Type
                rawValue = _userActionData["FrameType"];
                // A FrameType key in the table replaces the frame type passed as an argument,
                // because it is applied afterwards.
                if (rawValue is string)
                {
                    userAction.FrameType = (string)rawValue;
                }

                // Display name
                rawValue = _userActionData["DisplayName"];
                if (rawValue is string)
                {
                    userAction.DisplayName = (string)rawValue;
                }

                // Tooltip
                rawValue = _userActionData["Tooltip"];
                if (rawValue is string)
                {
                    userAction.Tooltip = (string)rawValue;
                }

                // Display Icon
                rawValue = _userActionData["Icon"];
                if (rawValue is string)
                {
                    userAction.Icon = (string)rawValue;
                }

                // Display Icon Text
                rawValue = _userActionData["IconText"];
                if (rawValue is string)
                {
                    userAction.IconText = (string)rawValue;
                }

                // Display Icon Object
                rawValue = _userActionData["IconObject"];
                // Lua numbers can come through as double or long, so both are accepted, converted
                // through double and then truncated by the cast; 3.7 becomes 3.
                if (rawValue is double || rawValue is long)
                {
                    userAction.IconObject = (uint)Convert.ToDouble(rawValue);
                }

                // Display Icon Count
                rawValue = _userActionData["IconCount"];
                if (rawValue is double || rawValue is long)
                {
                    userAction.IconCount = (int)Convert.ToDouble(rawValue);
                }

                // Display Icon Color
                rawValue = _userActionData["IconColor"];
                if (rawValue is string)
                {
                    userAction.IconObjectColor = (string)rawValue;
                }

                // Display Icon Hue
                rawValue = _userActionData["IconHue"];
                if (rawValue is double || rawValue is long)
                {
                    userAction.IconObjectHue = (int)Convert.ToDouble(rawValue);
                }

                // Whether not it's enabled
                rawValue = _userActionData["Enabled"];
                if (rawValue is bool)
                {
                    userAction.Enabled = (bool)rawValue;
                }

                // Whether not it's locked (not available to use)
                rawValue = _userActionData["Locked"];
                if (rawValue is bool)
                {
                    userAction.Locked = (bool)rawValue;
                }

                // Server command, corresponds to Lua function in ScriptCommands object
                rawValue = _userActionData["ServerCommand"];
                if (rawValue is string)
                {
                    userAction.Command = (string)rawValue;
                }

                // Target Object
                rawValue = _userActionData["TargetObject"];
                // Only the object's Id is stored, not the object itself.
                if (rawValue is LuaGameObj)
                {
                    userAction.TargetObj = ((LuaGameObj)rawValue).Id;
                }

                // Required Skills
                rawValue = _userActionData["Requirements"];
                // Requirements is a list of pairs such as { {"Strength", 50} }, read through the
                // table iterator.
                if (rawValue is LuaTable)
                {
                    LuaTable skillRequirements = (LuaTable)rawValue;

                    var requirements = new List<KeyValuePair<String, String>>();
                    foreach (var item in skillRequirements.Iterator())
                    {
                        if (item.Value is LuaTable)
                        {
                            LuaTable requirement = (LuaTable)item.Value;
                            // Lua tables are 1-based, so indices 1 and 2 are the stat name and its
                            // value.
                            var statName = requirement[1];
                            var statValue = requirement[2];

                            // Pairs without a string name and a numeric value are skipped without
                            // any error.
                            if (statName is String && (statValue is double || statValue is long))
                            {
                                // The value is stored as text: a long 50 becomes "50", and 12.5
                                // becomes "12.5" under the current culture's formatting.
                                requirements.Add(new KeyValuePair<String, String>((String)statName, Convert.ToDouble(statValue).ToString()));
                            }
                        }
                    }

                    // Any Requirements table sets the array, even when no pair was valid and the
                    // array is empty.
                    userAction.Requirements = requirements.Select(item => new RequirementFormat() { StatName = item.Key, StatValue = item.Value }).ToArray();
                }
            }
            
            AppendElement(userAction);
            
            // The LuaTable reference is released only after every field has been copied out, so
            // callers must not use it from C# afterwards.
            _userActionData.Dispose();
        }

        // Legacy AddHotbarAction
        public void AddHotbarAction(double _x, double _y, double _slotIndex, double _width = 0, double _height = 0, String _frameType = "", bool _draggable = false)
        {
            // The slot index arrives as a Lua number and is truncated to uint.
            HotbarActionFormat hotbarAction = new HotbarActionFormat() { X = _x, Y = _y, HotbarSlot = (uint)_slotIndex, FrameType = _frameType, Width = _width, Height = _height, Draggable = _draggable };
            AppendElement(hotbarAction);
        }

        // Window elements

        protected virtual WindowElementFormat[] Elements
        {
            // The base class stores nothing: the getter returns null and the setter discards the
            // value, so AppendElement only works through a subclass override.
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Grows the array by one slot per call, copying it each time; with two elements,
        /// targetIndex is 2 and the new length is 3.
        /// </summary>
        protected void AppendElement(WindowElementFormat element)
        {
            int targetIndex = 0;
            if(Elements == null)
            {
                Elements = new WindowElementFormat[1];
            }
            else
            {
                WindowElementFormat[] elements = Elements;
                targetIndex = elements.Length;
                Array.Resize(ref elements, elements.Length + 1);
                // Array.Resize makes a new array, so it must be written back through the setter
                // before the slot is filled.
                Elements = elements;
            }

            // Indexes the array returned by the getter, which is the one just stored.
            Elements[targetIndex] = element;
        }

    }

    /// <summary>
    /// The top-level window that scripts fill with elements and nested containers.
    /// </summary>
    [Obfuscation(Exclude = false, Feature = "-rename")]
    [LuaClass(Name = "DynamicWindow")]
    public class DynamicWindow : WindowBase
    {

        //
        //  Internal Members
        //

        String windowId;
        /// <summary>
        /// The id is kept beside the format, not inside it, and ToString shows it.
        /// </summary>
        public string WindowId { get { return windowId; } }

        DynamicWindowFormat windowElement;
        /// <summary>
        /// The root format; every element appended to this window ends up in its WindowElements.
        /// </summary>
        public DynamicWindowFormat WindowFormat { get { return windowElement; } }

        public DynamicWindow(String _windowId, String _title, double _width, double _height, double _startX = 0, double _startY = 0, String _windowType = "", String _windowAnchor = "", int _forceDepth = -1, String _visibility = "", double _scale = 1.0d)
        {
            // Defaults: start at 0,0, ForceDepth -1, empty type, anchor and visibility, and scale
            // 1.0.
            windowElement = new DynamicWindowFormat() { Title = _title, Width = _width, Height = _height, StartX = _startX, StartY = _startY, WindowType = _windowType, WindowAnchor = _windowAnchor, ForceDepth = _forceDepth, Visibility = _visibility, Scale = _scale };

            windowId = _windowId;
        }

        //
        // Lua Methods
        //

        protected override WindowElementFormat[] Elements 
        { 
            get
            {
                // Maps the shared element list onto the format's WindowElements array.
                return windowElement.WindowElements;
            }
            set
            {
                windowElement.WindowElements = value;
            }
        }

        /// <summary>
        /// Appends the scroll window's current format as one element of this window.
        /// </summary>
        public void AddScrollWindow(ScrollWindow _scrollWindow)
        {
            // Add to list of commands
            AppendElement(_scrollWindow.WindowElement);
        }

        /// <summary>
        /// Appends the subwindow's format as one element of this window.
        /// </summary>
        public void AddSubwindow(Subwindow _subWindow)
        {
            // Add to list of commands
            AppendElement(_subWindow.WindowElement);
        }

        /// <summary>
        /// Only the object's Id is kept, so the game object must not be null.
        /// </summary>
        public void AddContainerScene(double _x, double _y, double _width, double _height, LuaGameObj _gameObj)
        {
            // Add to list of commands
            AppendElement(new ContainerSceneFormat() { X = _x, Y = _y, Width = _width, Height = _height, TargetObject = _gameObj.Id });
        }

        public override string ToString()
        {
            return "{DynamicWindow Id:" + windowId + "}";
        }
    }

    /// <summary>
    /// Not a WindowBase: it holds ScrollElement formats in its own array instead of general
    /// elements.
    /// </summary>
    [Obfuscation(Exclude = false, Feature = "-rename")]
    [LuaClass(Name = "ScrollWindow")]
    public class ScrollWindow
    {
        ScrollWindowFormat windowElement;
        public ScrollWindowFormat WindowElement { get { return windowElement; } }

        public ScrollWindow(double _x, double _y, double _width, double _height, double _elementHeight)
        {
            // ElementHeight is stored with the scroll window's own position and size.
            windowElement = new ScrollWindowFormat() { Height = _height, Width = _width, X = _x, Y = _y, ElementHeight = _elementHeight };
        }

        public void Add(ScrollElement _element)
        {
            // Create array as necessary
            int targetIndex = 0;
            // Same grow-by-one pattern as AppendElement, applied to ScrollElements.
            if (windowElement.ScrollElements == null)
            {
                windowElement.ScrollElements = new ScrollElementFormat[1];
            }
            else
            {
                ScrollElementFormat[] elements = windowElement.ScrollElements;
                targetIndex = elements.Length;
                Array.Resize(ref elements, elements.Length + 1);
                // The resized array must be stored back before the new slot is written.
                windowElement.ScrollElements = elements;
            }

            // Insert into array
            windowElement.ScrollElements[targetIndex] = _element.WindowElement;
        }
    }

    /// <summary>
    /// A positioned group of elements that a DynamicWindow can embed through AddSubwindow.
    /// </summary>
    [Obfuscation(Exclude = false, Feature = "-rename")]
    [LuaClass(Name = "Subwindow")]
    public class Subwindow : WindowBase
    {
        public SubwindowFormat windowElement;
        /// <summary>
        /// The public field and the property expose the same format object.
        /// </summary>
        public SubwindowFormat WindowElement { get { return windowElement; } }

        public Subwindow(double _x, double _y)
        {
            windowElement = new SubwindowFormat() { X = _x, Y = _y };
        }

        protected override WindowElementFormat[] Elements
        {
            get
            {
                // Elements appended to a subwindow land in its format's Elements array.
                return windowElement.Elements;
            }
            set
            {
                windowElement.Elements = value;
            }
        }
    }

    /// <summary>
    /// One row of a ScrollWindow; its own elements are appended through the WindowBase methods.
    /// </summary>
    [Obfuscation(Exclude = false, Feature = "-rename")]
    [LuaClass(Name = "ScrollElement")]
    public class ScrollElement : WindowBase
    {
        public ScrollElementFormat windowElement;
        public ScrollElementFormat WindowElement { get { return windowElement; } }

        public ScrollElement()
        {
            windowElement = new ScrollElementFormat();
        }

        protected override WindowElementFormat[] Elements
        {
            get
            {
                // Elements appended to a scroll element land in its format's Elements array.
                return windowElement.Elements;
            }
            set
            {
                windowElement.Elements = value;
            }
        }
    }
}
