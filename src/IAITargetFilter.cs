/*
 * IAITargetFilter decides whether a GameUnit counts as a target. IAIControllable exposes the
 * queries and commands the AI uses, with units referenced by int id.
 */
using Gameplay.Unit;
using UnityEngine;

public interface IAITargetFilter
{
    bool IsValid(GameUnit unit);
}

public interface IAIControllable
{
    bool IsIdle();
    bool IsPatrol();
    bool IsInAttackRange(int id);
    int Attack(int id);
    int GetNearestEnemyIdInSearchingRange();
    bool HasAttentionTarget();
    int GetAttentionTargetId();
    void StopMove();
    /// <summary>
    /// One overload moves to an integer position, the other toward a unit id.
    /// </summary>
    void MoveTo(Vector2Int position);
    void MoveTo(int id);
    bool HasMoveTarget();
    int GetMoveTargetId();
    Vector2Int GetMoveTargetPosition();
    bool IsMoving();
}
