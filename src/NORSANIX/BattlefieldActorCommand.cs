/*
 * Protobuf enum of state commands for a battlefield unit, running from Idle (1) through Escape
 * (7). Zero is the unset value, and BacMax (8) is one past the last real command.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  /// <summary>
  /// 战斗单位状态命令
  /// </summary>
  public enum BattlefieldActorCommand {
    [pbr::OriginalName("BACommand_None")] BacommandNone = 0,
    [pbr::OriginalName("Idle")] Idle = 1,
    [pbr::OriginalName("Move")] Move = 2,
    [pbr::OriginalName("Attack")] Attack = 3,
    [pbr::OriginalName("Occupy")] Occupy = 4,
    [pbr::OriginalName("Dead")] Dead = 5,
    [pbr::OriginalName("BAC_Combat")] BacCombat = 6,
    [pbr::OriginalName("Escape")] Escape = 7,
    [pbr::OriginalName("BAC_Max")] BacMax = 8,
  }

  #endregion

}
