/*
 * Declares an empty class whose base is the singleton type built on AIGroupManager, with no
 * members or behavior of its own.
 */
using Cysharp.Threading.Tasks;
using Framework;
using Gameplay;
using Gameplay.Area;
using Gameplay.Building;
using Gameplay.CommanderSkill;
using Gameplay.Level;
using Gameplay.Unit;
using PhxhSDK;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using WhaleGameCore;
using EventManager = Framework.EventManager;

public class AIMoveManager : Singlenton<AIGroupManager>
{
}
